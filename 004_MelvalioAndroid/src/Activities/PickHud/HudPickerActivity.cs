/*
 * Shows the saved HUDs as a horizontal pager, one page per HUD, where the user can create, select
 * or remove them. The "IsStandard" extra picks which list in LocalSettings every operation uses:
 * the BC HUDs or the FourDof HUDs. GetData reloads the names from that list into the adapter and
 * refreshes the "HUD n of m" title. It runs at start-up and after each add or remove. Tapping a
 * page saves its index as the selected HUD, applies its values and finishes with Result.Ok.
 * CustomScrollListener keeps the title in step with the page in view.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Widget;
using AndroidSwipeLayout;
using Melvalio.Android.ViewHolders;
using Melvalio.Shared;
using System.Collections.Generic;
using Melvalio.Shared.Models;
using System.Linq;

namespace Melvalio.Android.Activities.PickHud
{
    [Activity(Label = "PickHudActivity", Theme = "@style/Theme.MyTheme", WindowSoftInputMode = SoftInput.AdjustNothing, ScreenOrientation = ScreenOrientation.Portrait)]
    public class HudPickerActivity : BaseActivity
    {
        /// <summary>
        /// Created on the first GetData call and reused afterwards, with only its Items replaced.
        /// </summary>
        private GenericRecylerViewAdapter<string> _adapter; 
        private ImageButton btnBack { get; set; }
        private ImageButton btnAdd { get; set; }
        private TextView lblTitle { get; set; }
        private bool _isStandard = false; 
        private RecyclerView rvHuds { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PickHudActivity);
            this.PopulateViewProperties(); 
            // Read before SetViewBindings, because GetData, the initial scroll and every handler
            // branch on it.
            _isStandard = Intent.GetBooleanExtra("IsStandard", false); 
            SetViewBindings();
        }

        private void SetViewBindings()
        {
            AddBackClickEvent(); 
            AddAddClickEvent();
            SetupRecyclerView(); 
            ShowFirstTimeModalIfNecessary(); 
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) => { Finish(); };
        }

        private void AddAddClickEvent()
        {
            btnAdd.Click += (sender, e) =>
            {
                var inputManager = (global::Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
                var view = LayoutInflater.Inflate(Resource.Layout.LabelledToggleEditText, null);
                view.FindViewById<TextView>(Resource.Id.lblText).Text = "New HUD Name";
                // The hint proposes the next number, for example "HUD 4" when three HUDs exist. It
                // becomes the name if the field is left empty.
                view.FindViewById<TextView>(Resource.Id.lblInput).Hint = "HUD " + (_adapter.Items.Count + 1);
                // Shared by the Create button and the keyboard's editor action. It builds a HUD of
                // the active kind from the new name and the currently selected HUD, adds it,
                // reloads the list and scrolls toward the end.
                Action addHud = () => {
                var settings = LocalSettings.GetHudState(); 
                var input = view.FindViewById<EditText>(Resource.Id.lblInput);
                var hudName = input.Text; 
                if (string.IsNullOrEmpty(hudName))
                {
                    hudName = input.Hint;
                }

                if (_isStandard)
                {   
                    // The selected index comes from the stored HUD state, so the new HUD is
                    // constructed from whichever HUD is currently selected.
                    var currentHud = LocalSettings.GetBcHud(settings.BcHudSelectedIndex);
                    var newHud = new SavedBcHud(hudName, currentHud);
                    LocalSettings.AddBcHud(newHud);
                }
                else
                {
                    var currentHud = LocalSettings.GetFourDofHud(settings.FourDofHudSelectedIndex); 
                    var newHud = new SavedFourDofHud(hudName, currentHud); 
                    LocalSettings.AddFourDofHud(newHud);
                }

                GetData();
                rvHuds.SmoothScrollToPosition(_adapter.Items.Count);
            }; 
                var dialog = new global::Android.App.AlertDialog.Builder(this)
                    .SetView(view)
                    .SetCancelable(false)
                    .SetNegativeButton("Cancel", (o, eventArgs) => { })
                    .SetPositiveButton("Create", (o, eventArgs) => { addHud(); })
                    .Create();
                 
                // The keyboard's action key creates the HUD and closes the dialog itself. The
                // Create button gets the same effect as a standard dialog button.
                view.FindViewById<TextView>(Resource.Id.lblInput).EditorAction += (sender2, e2) =>
                {
                    addHud();
                    dialog.Dismiss(); 
                };

                // The keyboard is hidden on every dismissal, whether by Create, Cancel or the
                // editor action. It is shown when the dialog opens so the user can type straight
                // away.
                dialog.DismissEvent += (sender2, e2) =>
                {
                    inputManager.HideSoftInputFromWindow(lblTitle.WindowToken, 0);
                }; 
                dialog.ShowEvent += (sender2, e2) =>
                {
                    inputManager.ShowSoftInput(view.FindViewById<TextView>(Resource.Id.lblInput), global::Android.Views.InputMethods.ShowFlags.Implicit);
                };
                dialog.Show();

            };
        }

        private void SetupRecyclerView()
        {
            // A horizontal layout with a PagerSnapHelper makes each item settle as a single page.
            var layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);
            rvHuds.SetLayoutManager(layoutManager);
            var snapHelper = new PagerSnapHelper(); 
            snapHelper.AttachToRecyclerView(rvHuds); 
            GetData();
            var state = LocalSettings.GetHudState(); 
            // The listener is attached after the first GetData, so the adapter that UpdateTitle
            // reads already exists.
            rvHuds.AddOnScrollListener(new CustomScrollListener(() => { UpdateTitle(); })); 
            // Opens on the HUD stored as selected for the active kind.
            rvHuds.ScrollToPosition(_isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
        }

        private void GetData()
        {
            List<string> HudValues; 
            if (_isStandard)
            {
                HudValues = LocalSettings.GetBcHuds().Select(m => m.Name).ToList();
            }
            else
            {
                HudValues = LocalSettings.GetFourDofHuds().Select(m => m.Name).ToList();
            }

            if (_adapter == null)
            {
                // The view-type callback returns 0 for every item, so all HUDs share one row
                // layout.
                _adapter = new GenericRecylerViewAdapter<string>(HudValues, BindViewHolder, CreateViewHolder, (item, position) => 0);
                rvHuds.SetAdapter(_adapter);
            }
            else
            {
                _adapter.Items = HudValues; 
            }
             
             
            // The whole data set is refreshed on both the first and later loads, and then the
            // title is updated to match.
            _adapter.NotifyDataSetChanged();
            UpdateTitle();
        }

        private void BindViewHolder(RecyclerView.ViewHolder holder, string item, int position, int viewType)
        {
            // Every holder comes from CreateViewHolder, which returns a HudViewHolder.
            var vh = holder as HudViewHolder;
            vh.lblTitle.Text = item;
        }

        private RecyclerView.ViewHolder CreateViewHolder(ViewGroup parent, int viewType, Action<int> onClick)
        {
            View itemView = LayoutInflater.Inflate(Resource.Layout.HudPickerItemLayout, null);
            // Items fill the RecyclerView in both directions. Together with the snap helper, this
            // gives one HUD per page.
            itemView.LayoutParameters = new RecyclerView.LayoutParams(RecyclerView.LayoutParams.MatchParent, RecyclerView.LayoutParams.MatchParent);
            // The first callback handles selecting a HUD and the second handles removing one. Both
            // receive the position that HudViewHolder passes.
            var returnView = new HudViewHolder(itemView, (pos) =>
            {
                var index = pos;
                // The selected index is saved before the HUD's values are applied. The activity
                // then closes with Result.Ok so the caller can react.
                LocalSettings.UpdateSelectedHudIndex(_isStandard, index);
                if (_isStandard)
                {
                    var hud = LocalSettings.GetBcHud(index);
                    hud.ApplyValues(); 
                }
                else
                {
                    var hud = LocalSettings.GetFourDofHud(index);
                    hud.ApplyValues();
                }
                SetResult(Result.Ok);
                Finish();
                
            }, (index) => {
                // Removal asks for confirmation first. Only the Remove button deletes the HUD from
                // the active list and reloads.
                new AlertDialog.Builder(this)
                    .SetTitle("Remove HUD")
                    .SetMessage("Are you sure you want to remove this HUD?")
                    .SetPositiveButton("Remove", (s, e) =>
                    {
                        if (_isStandard)
                        {
                            LocalSettings.RemoveBcHudAt(index);
                        }
                        else
                        {
                            LocalSettings.RemoveFourDofHudAt(index);
                        }

                        GetData();
                    })
                    .SetNegativeButton("Cancel", (s, e) => { }) 
                    .Show();
                            
            });
            return returnView; 
        }

        private void UpdateTitle()
        {
            // The title uses the first visible item, so the third of five shows "HUD 3 of 5". With
            // no HUDs the title is cleared.
            if (_adapter.Items.Any())
            {
                var layoutManager = rvHuds.GetLayoutManager() as LinearLayoutManager;
                var position = layoutManager.FindFirstVisibleItemPosition();
                lblTitle.Text = $"HUD {position + 1} of {_adapter.Items.Count}";
            }
            else
            {
                lblTitle.Text = "";
            }
            
        }

        void ShowFirstTimeModalIfNecessary()
        {
            // The flag defaults to true when absent, so the hint appears on the first visit. It is
            // stored as false right after being shown.
            if (Plugin.Settings.CrossSettings.Current.GetValueOrDefault("ShowFirstTimeModal", true))
            {
                new global::Android.App.AlertDialog.Builder(this)
                    .SetTitle("Multi Hud")
                    .SetMessage("This is your first time using Multi-HUD, Click the \"+\" button to create a new HUD.")
                    .SetPositiveButton("Ok", (sender, e) => { })
                    .Show();
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("ShowFirstTimeModal", false);
            }
        }

    }

    /// <summary>
    /// Runs the same callback on scroll-state changes and on each scroll step, so the title updates
    /// during a swipe and again when it settles.
    /// </summary>
    public class CustomScrollListener : RecyclerView.OnScrollListener
    {

        private Action _scrolled; 

        public CustomScrollListener(Action scrolled)
        {
            _scrolled = scrolled; 
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            _scrolled?.Invoke(); 
        } 

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            _scrolled?.Invoke(); 
        }

    }
}

/*
 * Lists every ammunition record, lets the user narrow the list by a grouping and cartridge picked
 * in a filter dialog and by a name search, and offers two actions for a tapped row. Records load
 * asynchronously into a CustomListAdapter whose allItems holds the full set and whose items holds
 * the visible subset. Filter rebuilds items whenever the dialog callback fires or the search text
 * changes. A tapped row either opens favorite creation with the ammunition id, or stores settings
 * for that ammunition and opens the HUD activity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Helpers;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using System;
using System.Linq;

namespace Melvalio.Android.Activities
{
    [Activity(Label = "AmmoActivity", Theme = "@style/Theme.MyTheme", ConfigurationChanges = ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateHidden)]
    public class AmmoActivity : BaseActivity
    {
        #region members
        private CustomListAdapter<AmmunitionViewModel> _adapter;
        private AmmoFilterHelper _filterHelper;
        /// <summary>
        /// Filter criteria are set only by the filter dialog callback; a null or empty value means
        /// that criterion is not applied.
        /// </summary>
        private string _grouping = null;
        private string _cartridgeId = null;

        private ImageButton btnBack { get; set; }
        private ListView lvAmmo { get; set; }
        private EditText txtSearch { get; set; }
        private Button btnFilter { get; set; }
        #endregion

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // Window features must be requested before content is set, so this call comes before
            // SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Ammo);
            // Nothing else here assigns the view properties, so they must be populated before
            // SetupViewBindings subscribes to their events.
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            AddBackClickEvent();
            // The handler reads _filterHelper only at click time, so subscribing before
            // SetupFilter assigns it works.
            AddFilterClick();
            SetupTextFilter();
            // GetData is async void and returns at its first await, so SetupList and SetupFilter
            // run before the adapter exists. Filter checks for a null adapter, and rows cannot be
            // clicked before the list has an adapter.
            GetData();
            SetupList();
            SetupFilter();
        }

        private void SetupFilter()
        {
            _filterHelper = new AmmoFilterHelper(this, (grouping, cartridge) =>
            {
                _grouping = grouping;
                _cartridgeId = cartridge;
                Filter();
            });

            // The filter dialog opens as soon as the screen is created.
            _filterHelper.ShowFilter();
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }

        private void SetupTextFilter()
        {
            txtSearch.TextChanged += (sender, e) =>
            {
                Filter();
            };
        }

        private void AddFilterClick()
        {
            btnFilter.Click += (sender, e) =>
            {
                _filterHelper.ShowFilter();
            };
        }

        private void SetupList()
        {
            lvAmmo.ItemClick += (sender2, e2) =>
            {
                // Position indexes the filtered items list, not allItems, so it matches the row
                // that was tapped.
                AmmunitionViewModel model = _adapter.items[e2.Position];

                new AlertDialog.Builder(this)
                .SetTitle("Action")
                .SetMessage("Create a new favorite with this ammo, or perform a BC calculation.")
                .SetPositiveButton("New Favorite", (sender, e) =>
                {
                    NewFavorite(model.Id);
                })
                .SetNeutralButton("BC Calculation", async (sender, e) =>
                {
                    await GoToHud(model.Id);
                })
                .SetNegativeButton("Cancel", (sender, e) =>
                {
                })
                .Show();
            };
        }

        private async void GetData()
        {
            try
            {
                var ammo = await Ammunitions.ToListAsync();
                var types = await AmmunitionTypes.ToListAsync();
                // Rows are first sorted by bore diameter. Filter later sorts by weight, and
                // because OrderBy is stable, rows of equal weight keep this bore-diameter order.
                var data = ammo.OrderBy(m => m.BoreDiameter).Select(m => new AmmunitionViewModel(m, types)).ToList();

                _adapter = new CustomListAdapter<AmmunitionViewModel>(data, GetView);
                _adapter.NoContentText = "No Ammo";
                lvAmmo.Adapter = _adapter;

                // Applies any search text or criteria entered before loading finished.
                Filter();
            }
            catch (Exception)
            {
            }
        }

        private void NewFavorite(string id)
        {
            var intent = new Intent(this, typeof(AddEditFavoriteActivity));
            intent.PutExtra("AmmunitionId", id);

            CheckLoggedInStartActivity(intent);
        }

        private async System.Threading.Tasks.Task GoToHud(string id)
        {
            var ammo = await BaseActivity.Ammunitions.LookupAsync(id);
            var item = ammo;
            // Stores the chosen ammunition's muzzle velocity and id in settings before the HUD
            // starts with IsStandard set.
            LocalSettings.SetMuzzleVelocityBeforeHudInitization((float)item.MuzzleVelocity);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("BcGeneralId", id);
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("BcBulletOption", 2);
            var intent = new Intent(this, typeof(FourDofHud2Activity));
            intent.PutExtra("IsStandard", true);
            StartActivity(intent);
        }
        
        private View GetView(AmmunitionViewModel item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
                view = LayoutInflater.Inflate(Resource.Layout.AmmoListItem, null);
            view.FindViewById<TextView>(Resource.Id.tvSubName).Visibility = ViewStates.Visible;
            view.Tag = position;
            view.FindViewById<TextView>(Resource.Id.tvName).Text = item.Name;
            view.FindViewById<TextView>(Resource.Id.tvName).Typeface = ActivityExtensions.AvenirBook;
            view.FindViewById<ImageView>(Resource.Id.imgDelete).Visibility = ViewStates.Invisible;
            // The custom pattern .000 shows 0.4567 as .457 and 1.2 as 1.200; a null product line
            // falls back to a fixed label.
            view.FindViewById<TextView>(Resource.Id.tvSubName).Text = (item.ProductLine ?? "Melvalio") + " | G1: " + item.BallisticCoefficient.ToString(".000");

            return view;
        }

        private void Filter()
        {
            if (_adapter != null)
            {
                if (string.IsNullOrEmpty(_grouping) && string.IsNullOrEmpty(_cartridgeId))
                {
                    // With no criteria set, items becomes a fresh copy of all rows, so the search
                    // below starts from the full set.
                    _adapter.items = _adapter.allItems.ToList();
                }

                if (!string.IsNullOrEmpty(_grouping))
                {
                    _adapter.items = _adapter.allItems.Where(m => m.Grouping == _grouping).ToList();
                }

                if (!string.IsNullOrEmpty(_cartridgeId))
                {
                    _adapter.items = _adapter.allItems.Where(m => m.CartridgeId == _cartridgeId).ToList();
                }


                // The search narrows whatever the criteria left, using a case-insensitive
                // substring match on the name; for example, typing "gr" matches a name containing
                // "GR".
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    string lower = txtSearch.Text.ToLower();
                    _adapter.items = _adapter.items.Where(m => m.Name.ToLower().Contains(lower)).ToList();
                }

                // The final order is always by weight, whatever order the earlier steps produced.
                _adapter.items = _adapter.items.OrderBy(m => m.Weight).ToList();

                _adapter.NotifyDataSetChanged();
            }
        }
    }
}

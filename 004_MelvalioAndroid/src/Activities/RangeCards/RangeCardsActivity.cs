/*
 * Lists the saved range cards as full-size pages in a horizontal RecyclerView that snaps one card
 * at a time. A title shows which card is in view. GetData reloads the cards from LocalSettings and
 * then updates the title. The first call creates the adapter, and later calls swap its items.
 * GetData runs again after a card is created or removed. Tapping a card opens RangeCardActivity
 * with the card's id and the FavoriteId this activity was started with. The holder's second
 * callback asks for confirmation before removing a card.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Melvalio.Android.ViewHolders;
using Melvalio.Shared;
using System;
using System.Linq;
using Android.Widget;
using Melvalio.Shared.Models;
using Android.Views;
using Melvalio.Android.Activities.PickHud;
using Android.Views.InputMethods;
using Android.Content.PM;
using Android.Content;

namespace Melvalio.Android.Activities.RangeCards
{
    [Activity(Label = "RangeCardsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RangeCardsActivity : BaseActivity
    {
        #region Binded Objects
        [BindView(Resource.Id.btnBack)]
        private ImageButton btnBack { get; set; }

        [BindView(Resource.Id.btnAdd)]
        private ImageButton btnAdd { get; set; }

        [BindView(Resource.Id.lblTitle)]
        private TextView lblTitle { get; set; }

        [BindView(Resource.Id.rvCards)]
        private AndroidX.RecyclerView.Widget.RecyclerView rvCards { get; set; }
        #endregion


        /// <summary>
        /// Created on the first GetData call, from SetupRecyclerView. Later reloads replace its
        /// Items.
        /// </summary>
        GenericRecylerViewAdapter<RangeCardViewModel> _adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.RangeCardsLayout);
            this.PopulateViewProperties();
            SetViewBindings();
        }

        private void SetViewBindings()
        {
            AddBackClickEvent();
            AddAddClickEvent();
            SetupRecyclerView();
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }
        private void AddAddClickEvent()
        {
            btnAdd.Click += (sender, e) =>
            {
                // The input manager is captured so the dialog can show the keyboard when it opens
                // and hide it when it closes.
                var inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                var view = LayoutInflater.Inflate(Resource.Layout.PromptView, null);
                view.FindViewById<TextView>(Resource.Id.lblMessage).Text = "New Range Card Name";

                var txtName = view.FindViewById<EditText>(Resource.Id.txtName);
                // The hint is also the default name. With two cards, it reads "Range Card 3".
                txtName.Hint = "Range Card " + (_adapter.Items.Count + 1).ToString();

                // Shared by the Create button and the keyboard's editor action. An empty entry
                // falls back to the hint text.
                Action addHud = () => 
                {
                    var txt = view.FindViewById<EditText>(Resource.Id.txtName);
                    var name = txt.Text;

                    if(string.IsNullOrEmpty(name))
                    {
                        name = txt.Hint;
                    }

                    LocalSettings.AddRangeCard(name);

                    GetData();

                    // Scrolls toward the end of the reloaded list.
                    rvCards.SmoothScrollToPosition(_adapter.Items.Count);
                };


                // Not cancelable, so the dialog closes only through its buttons or the editor
                // action, and each of those fires DismissEvent.
                var dialog = new global::Android.App.AlertDialog.Builder(this)
                    .SetView(view)
                    .SetCancelable(false)
                    .SetNegativeButton("Cancel", (o, eventArgs) =>
                    {
                    })
                    .SetPositiveButton("Create", (o, eventArgs) =>
                    {
                        addHud();
                    })
                    .Create();

                // The keyboard's action key creates the card without the button, so it must
                // dismiss the dialog itself.
                view.FindViewById<EditText>(Resource.Id.txtName).EditorAction += (sender3, e3) =>
                {
                    addHud();
                    dialog.Dismiss();
                };

                dialog.DismissEvent += (sender2, e2) =>
                {
                    // Hides the keyboard using the activity's window token, taken from lblTitle.
                    inputManager.HideSoftInputFromWindow(lblTitle.WindowToken, HideSoftInputFlags.None);
                };
                dialog.ShowEvent += (sender2, e2) =>
                {
                    inputManager.ShowSoftInput(view.FindViewById<EditText>(Resource.Id.txtName), global::Android.Views.InputMethods.ShowFlags.Forced);
                };
                dialog.Show();
            };
        }

        private void SetupRecyclerView()
        {
            // A horizontal, non-reversed layout paired with PagerSnapHelper makes each card settle
            // as a single page. The scroll listener keeps the title in step while swiping.
            var layoutManager = new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false);

            rvCards.SetLayoutManager(layoutManager);
            rvCards.AddOnScrollListener(new CustomScrollListener(() => { UpdateTitle(); }));
            var snapHelper = new PagerSnapHelper();
            snapHelper.AttachToRecyclerView(rvCards);

            GetData();
        }

        void GetData()
        {
            var items = LocalSettings.GetRangeCards();

            if(_adapter == null)
            {
                _adapter = new GenericRecylerViewAdapter<RangeCardViewModel>(items, BindViewHolder, CreateViewHolder, (arg1, arg2) => 0);
                rvCards.SetAdapter(_adapter);
            }
            else
            {
                _adapter.Items = items;
            }

            _adapter.NotifyDataSetChanged();
            UpdateTitle();
        }

        void BindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, RangeCardViewModel item, int position, int viewType)
        {
            // Relies on CreateViewHolder producing RangeCardViewHolder instances.
            var tempItem = holder as RangeCardViewHolder;
            tempItem.lblTitle.Text = item.Name;
        }

        AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder CreateViewHolder(ViewGroup parent, int viewType, Action<int> onClick)
        {
            var view = LayoutInflater.Inflate(Resource.Layout.RangeCardItem, null);
            // The item fills the RecyclerView in both directions, which gives one card per page
            // for the snap helper.
            view.LayoutParameters = new AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams(AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams.MatchParent, AndroidX.RecyclerView.Widget.RecyclerView.LayoutParams.MatchParent);
            var holder = new RangeCardViewHolder(view, pos => 
            {
                var index = pos;

                var item = _adapter.Items[index];

                var intent = new Intent(this, typeof(RangeCard.RangeCardActivity));
                intent.PutExtra("RangeCardId", item.Id);
                // Passes through the FavoriteId this activity received, so the card screen can
                // load the favorite and bullet.
                intent.PutExtra("FavoriteId", this.Intent.GetStringExtra("FavoriteId"));
                StartActivity(intent);
            }, index => 
            {
                new global::Android.App.AlertDialog.Builder(this)
                    .SetTitle("Remove Range Card")
                    .SetMessage("Are you sure you want to remove this range card?")
                    .SetPositiveButton("Remove", (s, e) => 
                    {
                        // The item is looked up by position only when Remove is confirmed. GetData
                        // then reloads the list and the title.
                        var item = _adapter.Items[index];
                        LocalSettings.RemoveRangeCard(item.Id);
                        GetData();
                    })
                    .SetNegativeButton("Cancel", (s, e) => { })
                    .Show();
            });

            return holder;
        }


        /// <summary>
        /// Uses the first visible position. When position 1 of three cards is in view, the title
        /// reads "Range Card 2 of 3". With no cards, the title is blank.
        /// </summary>
        void UpdateTitle()
        {
            if (_adapter.Items.Any())
            {
                var layoutManager = this.rvCards.GetLayoutManager() as LinearLayoutManager;
                var currentIndex = layoutManager.FindFirstVisibleItemPosition();
                this.lblTitle.Text = string.Format("Range Card {0} of {1}", currentIndex + 1, _adapter.Items.Count);
            }
            else
            {
                this.lblTitle.Text = "";
            }

        }
    }
}

/*
 * Lets the user pick one of their saved favorites and hands its Id back to the calling activity
 * through the result intent; the optional no-selection button returns a null Id instead. OnCreate
 * reads the launch extra and wires the handlers, then GetData loads the list: on a first load
 * while connected it awaits Favorites.PullAsync, then reads the favorites, keeps only the current
 * user's and sorts them newest first. The two radio buttons set isFourDof, and UpdateList narrows
 * the adapter's full list to the matching favorites. GetView builds each row and decodes photo
 * bytes through a bitmap cache keyed by favorite Id, which every GetData call empties.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Melvalio.Android;
using Microsoft.Maui.Storage;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared.Helpers;
using NewRelic.MAUI.Plugin;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;
using SoftInput = Android.Views.SoftInput;
using WindowFeatures = Android.Views.WindowFeatures;
using ViewStates = Android.Views.ViewStates;
using Microsoft.Datasync.Client;
using System.Threading.Tasks;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Melvalio.Android.Activities.FavoritePicker
{
    [Activity(
        Label = "Favorite Picker",
        WindowSoftInputMode = SoftInput.StateAlwaysHidden,
        Theme = "@style/Theme.MyTheme",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class FavoritePickerActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public ListView lvFavorites { get; set; }
        public RadioButton btnFourDof { get; set; }
        public RadioGroup rgToggle { get; set; }
        public RelativeLayout rlToggle { get; set; }
        public Button btnNoSelection { get; set; }
        public RadioButton btnBallisticCalculator { get; set; }
        public SwipeRefreshLayout srlRefresh { get; set; }
        /// <summary>
        /// Starts true, so the first filtered list shows favorites whose IsFourDof is true until
        /// the other radio button is clicked.
        /// </summary>
        bool isFourDof = true;
        private bool shouldShowClearButton;

        /// <summary>
        /// Maps a favorite Id to its decoded photo so scrolling does not decode the same bytes
        /// again; GetData clears it on every load.
        /// </summary>
        Dictionary<string, Bitmap> bitmapCache = new Dictionary<string, Bitmap>();

        CustomListAdapter<Melvalio.Shared.Favorite> adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Android requires window features to be requested before SetContentView installs the
            // content.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.FavoritePickerActivity);

            // Callers that omit this extra get false, which hides the no-selection button.
            shouldShowClearButton = Intent.GetBooleanExtra("ShouldShowClearButton", false);

            // The view properties must hold their widgets before SetupViewBindings attaches
            // handlers to them.
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            AddBackClick();
            AddRefreshControl();
            AddToggleClickEvents();
            AddNoSelectionClick();
            AddListClick();
            GetData();
        }

        private void AddNoSelectionClick()
        {
            btnNoSelection.Click += (sender, e) =>
            {
                Intent resultIntent = new Intent();
                // The cast picks the string overload; a null Id tells the caller that no favorite
                // was chosen.
                resultIntent.PutExtra("Id", (string)null);
                SetResult(Result.Ok, resultIntent);
                Finish();
            };

            if(!shouldShowClearButton)
            {
                btnNoSelection.Visibility = ViewStates.Gone;
            }
        }

        private void AddListClick()
        {
            lvFavorites.ItemClick += (sender, e) =>
            {
                // e.Position indexes adapter.items, the filtered list, so it matches the rows that
                // are currently shown rather than allItems.
                var item = adapter.items[e.Position];
                Intent resultIntent = new Intent();
                resultIntent.PutExtra("Id", item.Id);
                SetResult(Result.Ok, resultIntent);
                Finish();
            };
        }

        private void AddRefreshControl()
        {
            srlRefresh.Refresh += (sender, args) =>
            {
                GetData();
            };
        }

        private void AddToggleClickEvents()
        {
            btnFourDof.Click += (sender, args) =>
            {
                isFourDof = true;
                SetButtonStates();
            };

            btnBallisticCalculator.Click += (sender, args) =>
            {
                isFourDof = false;
                SetButtonStates();
            };
        }

        private void SetButtonStates()
        {
            if (isFourDof)
            {
                // The selected option gets white text and the other gets red (210, 38, 48); the
                // list is then refiltered for the new choice.
                btnFourDof.SetTextColor(Color.White);
                btnBallisticCalculator.SetTextColor(new Color(210, 38, 48));
            }
            else
            {
                btnFourDof.SetTextColor(new Color(210, 38, 48));
                btnBallisticCalculator.SetTextColor(Color.White);
            }

            UpdateList();
        }

        private async void GetData()
        {
            //Get completion time of the blocking pull call for New Relic
            Stopwatch blockingStopatch = new Stopwatch();
            //Get completion time of the background pull call for New Relic
            Stopwatch backgroundStopwatch = new Stopwatch();

            bitmapCache.Clear();
            var activity = this;
            if (CrossConnectivity.Current.IsConnected)
            {
                //If the list is not populated, show the progress dialog.
                if (lvFavorites.Adapter == null)
                {
                    activity.ShowProgressDialog (true);
                }

                // This flag is stored in Preferences and set to false after the pull, so the pull
                // runs at most once while the flag stays false; later loads, including
                // pull-to-refresh, only reread the stored favorites.
                if (Preferences.Get("IsFavoriteFirstLoad", true))
                {
                    blockingStopatch.Start();
                    await Favorites.PullAsync();
                    Preferences.Set("IsFavoriteFirstLoad", false);
                }

                // Runs whether or not a pull happened, so a dialog shown for an empty list is
                // always dismissed.
                activity.HideProgressDialog();
            }

            // Runs even when offline, so any favorites already stored still appear.
            var items = await GetFavoritesAsync();
            // The first load creates the adapter; later loads swap in the new full list and
            // refilter it for the current toggle.
            if (adapter == null)
            {
                adapter = new CustomListAdapter<Melvalio.Shared.Favorite>(items, (item, position, convertView, parent) =>
                {
                    return GetView(item, position, convertView, parent);
                });
                adapter.NoContentText = "No favorites yet";
            }
            else
            {
                adapter.allItems = items;
                UpdateList();
            }

            // The adapter is attached only once; UpdateList then narrows its items to the current
            // toggle.
            if (lvFavorites.Adapter == null)
            {
                lvFavorites.Adapter = adapter;
                UpdateList();
            }

            if (backgroundStopwatch.IsRunning)
            {
                backgroundStopwatch.Stop();
                CrossNewRelic.Current.RecordCustomEvent("Timing", "Favorites", new Dictionary<string, object>() { { "Background Favorites Timing", backgroundStopwatch.ElapsedMilliseconds.ToString() } });
            }
            else
            {
                // When no pull ran, this stopwatch was never started and the recorded value is 0.
                blockingStopatch.Stop();
                CrossNewRelic.Current.RecordCustomEvent("Timing", "Favorites", new Dictionary<string, object>() { { "Blocking Favorites Timing", blockingStopatch.ElapsedMilliseconds.ToString() } });
            }

            // Stops the swipe spinner after every load, including the initial one that no swipe
            // started.
            srlRefresh.Refreshing = false;
        }

        private async Task<List<Melvalio.Shared.Favorite>> GetFavoritesAsync()
        {
            // The user Id comes from the JSON stored under "SsoUser"; only favorites whose UserId
            // matches it are kept, ordered by DateUpdatedUtc descending.
            var userId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "").Id;
            return (await Favorites.ToListAsync()).OrderByDescending(m => m.DateUpdatedUtc).Where(m => m.UserId == userId).ToList();
        }

        private void UpdateList()
        {
            if (adapter != null)
            {
                // For example, with isFourDof false only favorites whose IsFourDof is false are
                // copied into items.
                adapter.items = adapter.allItems.Where(m => m.IsFourDof == isFourDof).ToList();
                // Ensures the list view is notified on the UI thread, because this can run after
                // an await.
                RunOnUiThread(() =>
                {
                    adapter.NotifyDataSetChanged();
                });
            }
        }

        private View GetView(Melvalio.Shared.Favorite item, int position, View convertView, ViewGroup parent)
        {
            // A recycled row keeps its one-time setup, but the fields below are always set because
            // the row may still show an earlier favorite.
            View view = convertView;
            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.FavoritePickerItemLayout, null);
                view.FindViewById<ImageButton>(Resource.Id.csradClickerButton).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.favoriteLayoutNameText).Typeface = ActivityExtensions.AvenirBlack;
            }

            view.FindViewById<LinearLayout>(Resource.Id.favoriteShootingOptionLayout).Visibility = ViewStates.Gone;
            view.Tag = position;

            if(item.Photo == null)
            {
                // Favorites with no photo show the drawable named "rifle0", which is looked up by
                // name at run time.
                view.FindViewById<ImageView>(Resource.Id.favoriteLayoutGunImage).SetImageResource(Resources.GetIdentifier("rifle0", "drawable", PackageName));
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.favoriteLayoutGunImage).SetImageBitmap(GetBitmap(item));
            }

            view.FindViewById<TextView>(Resource.Id.favoriteLayoutNameText).Text = item.Title;
            view.FindViewById<TextView>(Resource.Id.favoriteLayoutCartridgeText).Text = item.Gun;
            view.FindViewById<TextView>(Resource.Id.favoriteLayoutScopeText).Text = item.Optics;

            return view;
        }

        private Bitmap GetBitmap(Melvalio.Shared.Favorite item)
        {
            if (bitmapCache.ContainsKey(item.Id))
            {
                return bitmapCache[item.Id];
            }
            try
            {
                // A favorite is decoded once until the cache is next cleared; later rows with the
                // same Id reuse the stored bitmap.
                var bitmap = BitmapFactory.DecodeByteArray(item.Photo, 0, item.Photo.Length);
                bitmapCache[item.Id] = bitmap;
                
                return bitmap;
            }
            catch (OutOfMemoryException)
            {
                // Recycle all bitmaps in the cache
                foreach (var cachedBitmap in bitmapCache.Values)
                {
                    cachedBitmap.Recycle();
                }

                bitmapCache.Clear();

                // After freeing the cache the decode is tried once more; if it runs out of memory
                // again, the exception is not caught here.
                var placeholderBitmap = BitmapFactory.DecodeByteArray(item.Photo, 0, item.Photo.Length);
                bitmapCache[item.Id] = placeholderBitmap;
                
                return placeholderBitmap;
            }
        }

        private void AddBackClick()
        {
            // Finishing without SetResult leaves the activity's default canceled result, so the
            // caller receives no Id.
            btnBack.Click += (sender, e) => { Finish(); };
        }
    }
}

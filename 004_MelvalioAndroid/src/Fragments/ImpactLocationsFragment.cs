/*
 * Shows the user's group analyses as a searchable, pull-to-refresh list with thumbnails, backed by
 * offline sync tables held on BaseActivity. GetData pulls from the server when online, then reads
 * the local tables. It builds the adapter on the first call and, on later calls, swaps in the
 * items and reapplies the search filter. Thumbnails load on a background task into the shared
 * images field and are drawn by GetView on the next adapter refresh. Each row offers an options
 * panel with delete, and tapping the row opens ImpactLocationActivity for that analysis.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.ViewPager.Widget;
using Melvalio.Android.Activities.ImpactLocation;
using Melvalio.Android.Fragments;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Microsoft.Datasync.Client;
using Microsoft.Datasync.Client.Offline;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using UnitsNet;

namespace Melvalio.Android.Fragments
{
    public class ImpactLocationsFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.impactlocations, null);
            this.PopulateViewProperties(view);
            return view;
        }

        public ImageButton btnMenu { get; set; }
        public ImageButton btnAdd { get; set; }
        public EditText txtSearch { get; set; }
        public ListView lvAnalyses { get; set; }
        public AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout srlRefreshGroupAnalyses { get; set; }
        /// <summary>
        /// allItems holds the full sorted list, and items holds the filtered subset the ListView
        /// shows. Row positions in Tag index into items.
        /// </summary>
        public CustomListAdapter<GroupAnalysis> adapter;
        /// <summary>
        /// Set from a background task and read in GetView on the UI thread. It stays null until the
        /// first load completes, and rows show a spinner meanwhile.
        /// </summary>
        public List<GroupAnalysisImage> images;

        public override void OnViewCreated(View view, global::Android.OS.Bundle savedInstanceState)
        {
            AddBackClick();
            AddAddClick();
            AddSearch();
            srlRefreshGroupAnalyses.Refresh += async (sender, args) => await GetData();
        }

        /// <summary>
        /// Reloads each time the fragment returns to the foreground, so changes made in
        /// ImpactLocationActivity appear when the user comes back.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            await GetData();
        }

        private void AddSearch()
        {
            txtSearch.TextChanged += (sender, e) => FilterList();
        }

        private void FilterList()
        {
            if (adapter == null)
                return;
            // Case-insensitive substring match on Title or FavoriteName. For example, "rif" keeps
            // an item titled "Rifle Group". An empty search keeps every item with a non-null Title
            // or FavoriteName.
            adapter.items = adapter?.allItems?.Where(m => m.Title?.ToLower().Contains(txtSearch?.Text?.ToLower()) == true || m.FavoriteName?.ToLower().Contains(txtSearch?.Text?.ToLower()) == true)?.ToList() ?? new();
            adapter.NotifyDataSetChanged();
        }

        private async Task GetData()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The progress dialog appears only while no adapter exists yet. Later refreshes
                // rely on the swipe indicator instead.
                if (lvAnalyses.Adapter == null)
                    ParentActivity.ShowProgressDialog(true);

                // On the first load ever, analyses and markers are pulled before the local read,
                // so a fresh install shows data at once. The flag is stored afterwards so later
                // loads take the background path.
                if (Preferences.Get("IsGroupAnalysisFirstLoad", true))
                {
                    await BaseActivity.GroupAnalyses.PullAsync(false, null, false);

                    await BaseActivity.GroupAnalysisMarkers.PullAsync(false, null, false);

                    // The image pull runs inside an async lambda on the UI thread that nobody
                    // awaits, so the list can draw before images arrive. The adapter is notified
                    // once the pull ends.
                    ParentActivity.RunOnUiThread(async () =>
                    {
                        await BaseActivity.GroupAnalysisImages.PullAsync(false, null, false);

                        adapter?.NotifyDataSetChanged();
                    });

                    Preferences.Set("IsGroupAnalysisFirstLoad", false);
                }
                else
                {
                    // Later loads pull in the background without waiting, so the list shows what
                    // is already stored locally. Newer server rows appear on a later GetData.
                    _ = Task.Run(async () =>
                    {
                        await BaseActivity.GroupAnalyses.PullAsync(false, null, true);

                        await BaseActivity.GroupAnalysisMarkers.PullAsync(false, null, true);

                        await BaseActivity.GroupAnalysisImages.PullAsync(false, null, true);
                    });
                }

                ParentActivity.HideProgressDialog();
            }

            // Reached whether or not the device is online, so the swipe spinner always stops.
            srlRefreshGroupAnalyses.Refreshing = false;

            // Reads only the local store, newest first by DateCreatedUtc.
            List<GroupAnalysis> groupAnalyses = (await BaseActivity.GroupAnalyses.ToListAsync()).OrderByDescending(m => m.DateCreatedUtc).ToList();

            _ = Task.Run(async () =>
            {
                List<GroupAnalysisImage> allImages = await BaseActivity.GroupAnalysisImages.ToListAsync();

                images = allImages;

                this.Activity.RunOnUiThread(() =>
                {
                    adapter?.NotifyDataSetChanged();
                });
            });

            // The adapter is created once. Later calls replace allItems and go through FilterList
            // so the current search text still applies.
            if (lvAnalyses.Adapter == null)
            {
                adapter = new CustomListAdapter<GroupAnalysis>(groupAnalyses, GetView);

                adapter.NoContentText = "No Group Analyses";

                lvAnalyses.Adapter = adapter;
            }
            else
            {
                adapter.allItems = groupAnalyses;

                FilterList();

                adapter.NotifyDataSetChanged();
            }
        }

        private void AddAddClick()
        {
            btnAdd.Click += (sender, e) =>
            {
                Intent intent = new Intent(MainActivity.Instance, typeof(ImpactLocationActivity));

                // Uses 0.256 as the bore diameter when no value has been saved under the diameter
                // key.
                float boreDiameter = Preferences.Get(GroupAnalysisHelper.DiameterValueKey, 0.256f);

                intent.PutExtra("BoreDiameter", boreDiameter);

                StartActivityForResult(intent, 3);
            };
        }

        private void AddBackClick()
        {
            btnMenu.Click += (sender, e) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
            };
        }

        /// <summary>
        /// Rows are recycled, so click handlers are attached only when a row is first inflated.
        /// They read view.Tag when clicked to find the current item, because Tag is reset to the
        /// row's position on every bind.
        /// </summary>
        private View GetView(GroupAnalysis item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            LinearLayout options;

            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.impactlocations_item, null);

                options = view.FindViewById<LinearLayout>(Resource.Id.impactlocationsitem_llOptions);

                view.FindViewById<Button>(Resource.Id.impactlocationsitem_btnDelete).Click += (sender, e) =>
                {
                    new AlertDialog.Builder(this.Activity)
                    .SetTitle("Delete")
                    .SetMessage("Are you sure you want to delete this group analysis?")
                    .SetPositiveButton("Delete", async (sender, e) =>
                    {
                        ParentActivity.ShowProgressDialog(false);

                        await Task.Run(async () =>
                        {
                            try
                            {
                                // Tag is read when Delete is confirmed, so it refers to the item
                                // the row showed at that moment.
                                GroupAnalysis groupAnalysis = adapter.items[(int)view.Tag];

                                // Deletes from the local table and then pushes pending changes.
                                // Any failure is swallowed, and the list is reloaded either way.
                                await BaseActivity.GroupAnalyses.DeleteItemAsync(groupAnalysis);

                                await MainActivity.Instance.SyncChanges();
                            }
                            catch (Exception ex)
                            {
                            }
                        });

                        // Not awaited, so the progress dialog closes before the reload finishes.
                        GetData();

                        options.Visibility = ViewStates.Gone;

                        ParentActivity.HideProgressDialog();
                    })
                    .SetNegativeButton("Cancel", (sender, e) => { })
                    .Show();
                };

                view.FindViewById<ImageButton>(Resource.Id.impactlocationsitem_ibOptions).Click += (sender, args) =>
                {
                    if (options.Visibility == ViewStates.Gone)
                    {
                        options.Visibility = ViewStates.Visible;

                        // On the last row, the newly shown panel may fall below the visible area.
                        // Selecting the row after layout scrolls it into view.
                        if ((int)view.Tag == (adapter.items.Count - 1))
                            lvAnalyses.Post(() => lvAnalyses.SetSelection((int)view.Tag));
                    }
                    else
                        options.Visibility = ViewStates.Gone;
                };

                view.FindViewById<LinearLayout>(Resource.Id.impactlocationsitem_llContent).Click += (sender, args) =>
                {
                    GroupAnalysis groupAnalysis = adapter.items[(int)view.Tag];

                    Intent intent = new Intent(ParentActivity, typeof(ImpactLocationActivity));

                    intent.PutExtra("GroupAnalysisId", groupAnalysis.Id);

                    StartActivity(intent);
                };
            }

            // Hides the options panel on every bind, so a recycled row does not keep another row's
            // open panel.
            view.FindViewById<LinearLayout>(Resource.Id.impactlocationsitem_llOptions).Visibility = ViewStates.Gone;

            view.Tag = position;

            // Uses the first image whose GroupAnalysisId matches this item. A null or unmatched
            // images list shows the loading spinner instead.
            byte[] image = images?.FirstOrDefault(m => m.GroupAnalysisId == item.Id)?.Photo;

            if (image != null)
            {
                view.FindViewById<ImageView>(Resource.Id.impactlocationsitem_imgAnalyzed).SetImageBitmap(BitmapFactory.DecodeByteArray(image, 0, image.Length));

                view.FindViewById<ProgressBar>(Resource.Id.impactlocationsitem_pbLoading).Visibility = ViewStates.Invisible;
            }
            else
            {
                view.FindViewById<ImageView>(Resource.Id.impactlocationsitem_imgAnalyzed).SetImageBitmap(null);

                view.FindViewById<ProgressBar>(Resource.Id.impactlocationsitem_pbLoading).Visibility = ViewStates.Visible;
            }

            view.FindViewById<TextView>(Resource.Id.impactlocationsitem_tvTitle).Text = item.Title;
            // Marks the stored value as UTC before converting, so ToLocalTime shifts it to the
            // device's zone whatever Kind it was read with.
            view.FindViewById<TextView>(Resource.Id.impactlocationsitem_tvDate).Text = DateTime.SpecifyKind(item.DateCreatedUtc, DateTimeKind.Utc).ToLocalTime().ToShortDateString();
            view.FindViewById<TextView>(Resource.Id.impactlocationsitem_tvFavorite).Text = item.FavoriteName;

            return view;
        }
    }
}

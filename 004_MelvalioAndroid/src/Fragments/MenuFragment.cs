/*
 * Builds the side-drawer menu and reports which row was tapped. Seven fixed entries are shown
 * through a CustomListAdapter that draws each row with GetView, and a tap passes the row's
 * position to the MenuItemClick delegate that the host sets. The close button shuts the drawer,
 * and the sign-out button logs out, asking for confirmation first when a session is active.
 * GetNotifcationsBadgeAmount counts unread pushed notifications and shows that number on the
 * Notifications row. The static SkipDataPull flag lets a caller skip the remote pull for the next
 * badge refresh only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Adapters;
using Melvalio.Android.Extensions;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Android.Content;

namespace Melvalio.Android.Fragments
{
    public class MenuFragment : BaseFragment
    {
        /// <summary>
        /// When true, the next GetNotifcationsBadgeAmount call counts only locally stored data
        /// without pulling first. That call then clears the flag, so it affects one refresh at a
        /// time.
        /// </summary>
        public static bool SkipDataPull = false;
        public ListView lvMenu { get; set; }
        public ImageButton btnClose { get; set; }
        public Button btnSignOut { get; set; }
        public CustomListAdapter<MenuItem> adapter;
        /// <summary>
        /// Receives the zero-based row position, which follows the order of mainMenu below: 0 is
        /// Home and 4 is Notifications.
        /// </summary>
        public Action<int> MenuItemClick { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentMenu, null);
            this.PopulateViewProperties(view);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // The order of these entries matters, because row positions go to MenuItemClick and
            // position 4 is opened below for Notifications.
            List<MenuItem> mainMenu = new List<MenuItem>();
            mainMenu.Add(new MenuItem("Home", Resource.Drawable.ic_home__white));
            mainMenu.Add(new MenuItem("Favorites", Resource.Drawable.ic_grade__white));
            mainMenu.Add(new MenuItem("Results", Resource.Drawable.ic_book_open__white));
            mainMenu.Add(new MenuItem("Profile", Resource.Drawable.ic_account__white));
            mainMenu.Add(new MenuItem("Notifications", Resource.Drawable.ic_bell__white));
            mainMenu.Add(new MenuItem("Help and Support", Resource.Drawable.help_support__white));
            mainMenu.Add(new MenuItem("Settings", Resource.Drawable.ic_settings__white));

            adapter = new CustomListAdapter<MenuItem>(mainMenu, GetView);
            lvMenu.Adapter = adapter;
            lvMenu.ItemClick += (sender, args) =>
            {
                MenuItemClick(args.Position);
            };
            btnClose.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.CloseDrawer(MainActivity.Instance.flMenuContainer);
            };

            // The label is chosen once, when the view is created, and is not updated if the login
            // state changes later.
            if (!ServiceApi.IsLoggedIn())
            {
                btnSignOut.Text = "RETURN TO LOGIN";
            }
            // Login state is checked again when the button is clicked. With a session, a
            // confirmation dialog appears; without one, Logout runs at once and returns the user
            // to login.
            btnSignOut.Click += async (sender, args) =>
            {
                if (ServiceApi.IsLoggedIn())
                {
                    // The Cancel handler is empty, so choosing it only closes the dialog.
                    new global::Android.App.AlertDialog.Builder(Activity)
                        .SetTitle("Logout")
                        .SetMessage("Are you sure you want to logout? Any unsynced changes will be lost.")
                        .SetPositiveButton("Logout", async (sender2, e2) =>
                      {
                          await MainActivity.Instance.Logout();
                      })
                        .SetNegativeButton("Cancel", (sender2, e2) =>
                      {

                      }).Show();
                }
                else
                {
                    await MainActivity.Instance.Logout();
                }
            };

            // Selects Home at start-up, and does nothing if no handler is set. When
            // GoToNotifications is set, the Notifications row is opened afterwards, so it replaces
            // Home.
            MenuItemClick?.Invoke(0);
            if (BaseActivity.GoToNotifications)
            {
                MenuItemClick(4);
            }
        }

        /// <summary>
        /// The badge is the number of pushed notification ids that have no matching user record.
        /// For example, pushed ids 1, 2 and 3 with a user record for 2 give a badge of 2. Except
        /// also removes duplicate ids.
        /// </summary>
        public async void GetNotifcationsBadgeAmount()
        {
            if (!SkipDataPull)
            {
                await BaseActivity.PushNotifications.PullAsync(true);
                await BaseActivity.UserPushNotifications.PullAsync(true);
            }

            // The flag is reset whether or not the pull was skipped.
            MenuFragment.SkipDataPull = false;

            // Notifications without a DatePushedUtc value are left out of the count.
            var pushNotifications = (await BaseActivity.PushNotifications.ToListAsync()).Where(m => m.DatePushedUtc.HasValue).ToList();
            var userPushNotifications = await BaseActivity.UserPushNotifications.ToListAsync();

            var ids = pushNotifications.Select(m => m.Id).Except(userPushNotifications.Select(m => m.PushNotificationId));
            // The row is found by its title, which must match the "Notifications" entry in
            // mainMenu.
            adapter.items.FirstOrDefault(m => m.Title == "Notifications").Badge = ids.Count();
            // The change redraws the rows, so GetView shows the new badge value.
            this.adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Reuses convertView when the list supplies one. CellMenu is inflated, and the font
        /// applied, only for a new view.
        /// </summary>
        private View GetView(MenuItem item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if(view == null)
            {
                view = Activity.LayoutInflater.Inflate(Resource.Layout.CellMenu, null);
                (view as ViewGroup).SetViewFont();
            }

            view.FindViewById<TextView>(Resource.Id.lblTitle).Text = item.Title;
            view.FindViewById<ImageView>(Resource.Id.imgViewIcon).SetImageResource(item.AndroidIcon);
            view.FindViewById<TextView>(Resource.Id.lblNewItemCount).Text = item.Badge.ToString();
            // The badge is hidden for zero and shown only for positive counts.
            if (item.Badge > 0)
            {
                view.FindViewById<TextView>(Resource.Id.lblNewItemCount).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.lblNewItemCount).Visibility = ViewStates.Gone;
            }
            // The background is cleared only for unselected items. A selected item keeps the
            // background its view already has.
            if (!item.IsSelected)
            {
                view.Background = null;
            }

            return view;
        }
    }
}

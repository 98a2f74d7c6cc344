/*
 * Shows the user's push notifications in a list, newest first, and marks which ones are read. When
 * the view is created, the adapter is reset and a load starts. Each load may pull the notification
 * tables from the server, then reads the local tables and builds view models. It creates the
 * adapter or refreshes the existing one, and opens a pending notification if one was requested. It
 * then links the user to any notification still missing a user record, pushes local changes and
 * refreshes the main activity's badge. GoToNotification only stores an id, which the next load
 * acts on.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Threading.Tasks;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared.Models;
using Plugin.Settings;
using Melvalio.Shared;

namespace Melvalio.Android
{
    public class NotificationsFragment : Melvalio.Android.Fragments.BaseFragment
    {
        public ImageButton btnMenu { get; set; }
        public ListView lvNotifications { get; set; }

        /// <summary>
        /// Built on the first load after each view creation; later loads only swap its items.
        /// </summary>
        CustomListAdapter<PushNotificationViewModel> _adapter;
        /// <summary>
        /// While set, a load waits for the pull and then opens this notification. It is cleared
        /// only when the notification is found in the list, so an id that is not found is kept for
        /// the next load.
        /// </summary>
        string goToNotificationId;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_notifications, null);

            this.PopulateViewProperties(view);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            this.btnMenu.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
            };

            // A recreated view has a new ListView, so dropping the old adapter makes the load
            // attach a fresh adapter and click handler to it.
            _adapter = null;
            GetNotifcations();
        }

        public void GoToNotification(string notificaitonId)
        {
            this.goToNotificationId = notificaitonId;
        }

        /// <summary>
        /// forceGet makes the load wait for the pull before building the list, the same as the
        /// first load does.
        /// </summary>
        public async void GetNotifcations(bool forceGet = false)
        {
            ParentActivity.ShowProgressDialog(true);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                // The flag defaults to true, so the first load on a device waits for the pull and
                // then stores false. After that, a load waits only when forced or when a
                // notification is pending.
                if ((CrossSettings.Current.TryGetValueOrDefault("IsNotificationFirstLoad", true) || forceGet) || !string.IsNullOrEmpty(goToNotificationId))
                {
                    await BaseActivity.PushNotifications.PullAsync(true, null, true);
                    await BaseActivity.UserPushNotifications.PullAsync(true, null, true);
                    CrossSettings.Current.AddOrUpdateValue("IsNotificationFirstLoad", false);
                }
                else //load UI now and sync later
                {
                    // This task is not awaited. The list below is built from current local data,
                    // so the pulled results appear only on a later load.
                    Task.Run(async () =>
                    {
                        await BaseActivity.PushNotifications.PullAsync(true, null, true);
                        await BaseActivity.UserPushNotifications.PullAsync(true, null, true);
                    });
                }
            }

            // Notifications without DatePushedUtc are left out of the list and out of the
            // user-link step below.
            var notifications = (await BaseActivity.PushNotifications.ToListAsync()).Where(m => m.DatePushedUtc != null).ToList();
            var userNotifications = await BaseActivity.UserPushNotifications.ToListAsync();

            var list = notifications.Select(m => new PushNotificationViewModel(m, userNotifications)).OrderByDescending(m => m.DateCreatedUtc).ToList();

            if (_adapter == null)
            {
                _adapter = new CustomListAdapter<PushNotificationViewModel>(list, GetView);
                _adapter.NoContentText = "No notifications yet";

                lvNotifications.Adapter = _adapter;
                // Read _adapter.items when the click happens, so positions still match after a
                // later load replaces the items.
                lvNotifications.ItemClick += (sender, e) =>
                {
                    var item = _adapter.items[e.Position];
                    var id = item.Id;

                    var intent = new Intent(Activity, typeof(NotificationsDetailsActivity));
                    intent.PutExtra("NotificationId", id);

                    StartActivity(intent);
                };
            }
            else
                _adapter.items = list;

            _adapter.NotifyDataSetChanged();

            if (!string.IsNullOrEmpty(this.goToNotificationId))
            {
                if (_adapter.items.Any(m => m.Id == goToNotificationId))
                {
                    var intent = new Intent(Activity, typeof(NotificationsDetailsActivity));
                    intent.PutExtra("NotificationId", goToNotificationId);
                    goToNotificationId = null;

                    StartActivity(intent);
                }
            }

            // Uses a null check here because the activity may be gone once the awaits finish.
            ParentActivity?.HideProgressDialog();

            //Make sure the user is linked to the push notification
            var missingUserNotification = notifications.Select(m => m.Id).Except(userNotifications.Select(m => m.PushNotificationId));
            // Example: shown notifications 1, 2 and 3 with user records only for 2 give 1 and 3,
            // and a record for each is inserted locally. The user id comes from the SsoUser JSON
            // stored in settings.
            var userId = CrossSettings.Current.GetValueOrDefaultJson<MyInfoViewModel>("SsoUser", "").Id;
            var newList = missingUserNotification.Select(m => new UserPushNotification()
            {
                PushNotificationId = m,
                UserId = userId,
            });

            foreach (var item in newList)
                await BaseActivity.UserPushNotifications.InsertAsync(item);

            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                try
                {
                    // Sends local changes to the server, including the records inserted above.
                    await BaseActivity.AlwaysSyncClient.SyncContext.PushAsync();
                }
                catch (Exception)
                {
                    //do nothing as user data will be synced eventually
                }
            }

            (Activity as MainActivity)?.UpdateNotificationsBadge();
        }

        /// <summary>
        /// Builds or reuses a row for CustomListAdapter. The typeface is set only when a row is
        /// inflated, because reused rows keep it. Text, colour and icon are set on every call
        /// because a reused row still shows the previous item.
        /// </summary>
        private View GetView(PushNotificationViewModel item, int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            //no reusable list item, create one
            if (view == null)
            {
                view = Activity.LayoutInflater.Inflate(Resource.Layout.inc_list_item_notifications, null);

                var lblContent = view.FindViewById<TextView>(Resource.Id.lblContent);
                lblContent.SetTypeface(ActivityExtensions.AvenirBlack, global::Android.Graphics.TypefaceStyle.Normal);
            }

            view.FindViewById<TextView>(Resource.Id.lblContent).Text = item.Title.ToUpper();
            view.FindViewById<TextView>(Resource.Id.lblBody).Text = item.Body;
            // Two lines: day, short month and two-digit year after a backtick, then 12-hour time
            // with AM/PM, in local time.
            view.FindViewById<TextView>(Resource.Id.lblDate).Text = item.DateCreatedUtc.ToLocalTime().ToString("d MMM `yy\nh:mm tt");

            // Both branches set the colour and the icon, so a reused row never keeps the read or
            // unread look of its previous item.
            if (item.IsRead)
            {
                view.FindViewById<TextView>(Resource.Id.lblContent).SetTextColor(new global::Android.Graphics.Color(187, 187, 189));
                view.FindViewById<ImageView>(Resource.Id.imgIcon).SetImageResource(Resource.Drawable.ic_notification);
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.lblContent).SetTextColor(global::Android.Graphics.Color.Black);
                view.FindViewById<ImageView>(Resource.Id.imgIcon).SetImageResource(Resource.Drawable.ic_notification_unread);
            }

            return view;
        }
    }
}

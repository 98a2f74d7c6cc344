/*
 * Shows a single push notification, looked up by the string id in the starting intent's
 * "NotificationId" extra. OnCreate sets up the layout and calls SetupViewBindings. That method
 * hides the content and shows a progress dialog, then awaits PushNotifications.LookupAsync. It
 * either shows an alert that closes the activity, or fills in the title, body, optional image and
 * optional link button before revealing the content.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Melvalio.Shared;
using Square.Picasso;
using Android.Views;
using Android.Content;
using Android.Net;

namespace Melvalio.Android
{
    [Activity(Label = "NotificationsDetailsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class NotificationsDetailsActivity : BaseActivity
    {
        private string NotificationId;
        public ScrollView svContainer { get; set; }
        public ImageButton btnBack { get; set; }
        public TextView lblTitle { get; set; }
        public TextView lblBody { get; set; }

        ImageView imgImage { get; set; }
        Button btnMoreInfo { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.activity_notification_details);
            this.PopulateViewProperties();
            NotificationId = this.Intent.GetStringExtra("NotificationId");
            SetupViewBindings();
        }

        // Use this method to setup bindings to views and any event handlers
        private async void SetupViewBindings()
        {
            svContainer.Visibility = ViewStates.Gone;
            ShowProgressDialog(true);

            // The back button is wired before the await, so it already closes the activity while
            // the lookup is still running.
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };

            var notification = await PushNotifications.LookupAsync(NotificationId);

            // Each exit path hides the progress dialog before it shows anything else.
            if (notification == null)
            {
                HideProgressDialog();
                new AlertDialog.Builder(this)
                       .SetTitle("No data")
                       .SetMessage("No notification data")
                       .SetPositiveButton("Ok", (sender, e) => {
                           Finish();
                       }).Show();

                return;
            }

            // Makes the image a square whose sides equal the screen width in pixels, for example
            // 1080 by 1080.
            imgImage.LayoutParameters = new LinearLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels, Resources.DisplayMetrics.WidthPixels);
            lblTitle.Text = notification.Title.ToUpper();
            lblBody.Text = notification.Body;


            // Only values that start with "http", which includes "https", are loaded; anything
            // else hides the image view.
            if (string.IsNullOrEmpty(notification.ImageUrl) || !notification.ImageUrl.StartsWith("http"))
            {
                imgImage.Visibility = ViewStates.Gone;
            }
            else
            {
                Picasso.With(this).Load(notification.ImageUrl).Into(imgImage);
            }

            // With no link, the button's parent container is hidden, so the layout around the
            // button disappears too.
            if (string.IsNullOrEmpty(notification.Link))
            {
                (btnMoreInfo.Parent as View).Visibility = ViewStates.Gone;
            }
            else
            {
                btnMoreInfo.Click += (sender, e) =>
                {
                    // Any exception from building or starting the intent is caught and ignored, so
                    // a click never crashes the activity.
                    try
                    {
                        // Just in case.
                        if (!notification.Link.StartsWith("http"))
                        {
                            notification.Link = "http://" + notification.Link;
                        }
                        Intent i = new Intent(Intent.ActionView);
                        i.SetData(global::Android.Net.Uri.Parse(notification.Link));
                        StartActivity(i);
                    }
                    catch { }
                };

            }
            svContainer.Visibility = ViewStates.Visible;
         
            HideProgressDialog();
        }
    }
}

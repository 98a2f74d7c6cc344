/*
 * Shows one notification's title, body, optional image and optional link, taken entirely from the
 * extras of the intent that opened it. Each field prefers its own extra and falls back to a second
 * extra name. The image and link also fall back to keys in a JSON MetaData extra. The image view
 * is hidden unless the URL starts with http. The more-info row is hidden when no link is found;
 * otherwise its button opens the link in a viewer.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Square.Picasso;

namespace Melvalio.Android
{
    /// <summary>
    /// A push notification's details from the intent that opened it (no lookup): NotificationTitle/NotificationContent/
    /// NotificationImageUrl/NotificationUrl, or Title/Message with pictureUrl and url in the MetaData JSON.
    /// </summary>
    [Activity(Label = "NotificationsDetailsActivity_Offline", Theme = "@style/Theme.MyTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class NotificationsDetailsActivity_Offline : BaseActivity
    {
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

            // A missing MetaData extra is parsed as an empty object, so the fallback lookups give
            // null instead of throwing.
            var metaData = JsonConvert.DeserializeObject<Dictionary<string, string>>(Intent.GetStringExtra("MetaData") ?? "{}");
            var imageUrl = Intent.GetStringExtra("NotificationImageUrl") ?? metaData.GetValueOrDefault("pictureUrl");
            var link = Intent.GetStringExtra("NotificationUrl") ?? metaData.GetValueOrDefault("url");

            btnBack.Click += (sender, e) => { Finish(); };
            // The empty-string fallback keeps ToUpper from being called on null when neither title
            // extra exists.
            lblTitle.Text = (Intent.GetStringExtra("NotificationTitle") ?? Intent.GetStringExtra("Title") ?? "").ToUpper();
            lblBody.Text = Intent.GetStringExtra("NotificationContent") ?? Intent.GetStringExtra("Message");

            if (string.IsNullOrEmpty(imageUrl) || !imageUrl.StartsWith("http"))
                imgImage.Visibility = ViewStates.Gone;
            else
                Picasso.With(this).Load(imageUrl).Into(imgImage);

            if (string.IsNullOrEmpty(link))
            {
                (btnMoreInfo.Parent as View).Visibility = ViewStates.Gone;
                return;
            }
            btnMoreInfo.Click += (sender, e) =>
            {
                var intent = new Intent(Intent.ActionView);
                intent.SetData(global::Android.Net.Uri.Parse(link.StartsWith("http") ? link : "http://" + link));
                StartActivity(intent);
            };
        }
    }
}

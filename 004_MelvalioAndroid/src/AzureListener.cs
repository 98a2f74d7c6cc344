/*
 * Turns an incoming Azure Notification Hubs push into a local Android notification and handles the
 * tap on it. OnPushNotificationReceived reads Title, Message and the JSON MetaData, and builds a
 * notification whose tap sends a broadcast carrying those three values. When MetaData has a
 * pictureUrl, the image is fetched on a background task before FinishNotification posts the
 * notification. PushNotificationBroadcastReceiver receives that broadcast and opens the
 * notification details activity with the title, text and any picture or link URLs.
 */
using System;
using System.Collections.Generic;
using WindowsAzure.Messaging.NotificationHubs;
using Android.Runtime;
using Android.Content;
using Android.Graphics;
using Android.App;
using Android.OS;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Android.Net;
using Melvalio.Android.Fragments;
using Java.Net;
using Java.Nio.Channels;
using Obnolia;

namespace Melvalio.Android
{
    /// <summary>
    /// Implements the Notification Hubs listener; the channel constants are used only on API 26 and
    /// later.
    /// </summary>
    public class AzureListener : Java.Lang.Object, INotificationListener
    {
        private const string ChannelId = "MelvalioId";
        private const string ChannelName = "Melvalio4Dof";

        public void OnPushNotificationReceived(Context context, INotificationMessage message)
        {
            
            message.Data.TryGetValue("Title", out var title);
            message.Data.TryGetValue("Message", out var messageString);
            message.Data.TryGetValue("MetaData", out var metadata);

            // Missing MetaData becomes an empty object, so both lookups below yield null and no
            // picture or link is used.
            var meta = JsonConvert.DeserializeObject<JObject>(metadata ?? "{}");
            var pictureUrl = meta["pictureUrl"]?.Value<string>();
            var includesPictureUrl = !string.IsNullOrEmpty(pictureUrl);
            var httpUrl = meta["url"]?.Value<string>();
            // The seed is reduced modulo int.MaxValue so the 64-bit tick count fits in an int.
            var random = new System.Random((int)(System.DateTime.Now.Ticks % int.MaxValue));

            var notification = new Notification();
            var builder = new Notification.Builder(context);
            var intent = new Intent(Application.Context, typeof(PushNotificationBroadcastReceiver));
            intent.PutExtra("Title", title);
            intent.PutExtra("Message", messageString);
            intent.PutExtra("MetaData", metadata);
			// A random request code keeps each notification's PendingIntent, and its extras, from
			// matching and reusing another's. OneShot lets the broadcast be sent only once.
			builder.SetContentIntent(PendingIntent.GetBroadcast(context, random.Next(int.MaxValue), intent, PendingIntentFlags.OneShot | PendingIntentFlags.Immutable));
            builder.SetContentTitle(title);
            builder.SetContentText(messageString);
            builder.SetSmallIcon(Resource.Drawable.ic_notification);

            if (includesPictureUrl)
            {
                var url = new URL(pictureUrl);
                // Runs off the calling thread because Android forbids network access on the main
                // thread.
                Task.Run(() =>
                {
                    try
                    {
                        Bitmap bm = BitmapFactory.DecodeStream(url.OpenConnection()?.InputStream);
                        if (bm != null)
                        {
                            builder.SetLargeIcon(bm);
                        }
                    }
                    catch (System.Exception) { }

                    FinishNotification(builder, notification, messageString, httpUrl, context, random);
                });
            }
            else
            {
                FinishNotification(builder, notification, messageString, httpUrl, context, random);
            }
        }

        /// <summary>
        /// Runs either on the caller's thread or on the download task, and it is the step that
        /// posts the notification.
        /// </summary>
        private void FinishNotification(Notification.Builder b, Notification notification, string message, string url, Context context, System.Random random)
        {
            b.SetAutoCancel(true);
            b.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
            b.SetTicker(message);
            b.SetStyle(new Notification.BigTextStyle(b).BigText(message));

            if (!string.IsNullOrEmpty(url))
            {
                Intent browserIntent = new Intent(Intent.ActionView);
                var uri = global::Android.Net.Uri.Parse(url);
                browserIntent.SetData(uri);
                // Replaces the broadcast intent set earlier, so a notification with a url opens
                // the link instead of going through the receiver.
                var pending = PendingIntent.GetActivity(context, 0, browserIntent, PendingIntentFlags.Immutable);
                b.SetContentIntent(pending);
            }

            NotificationManager nm = context.GetSystemService(Context.NotificationService) as NotificationManager;
            // API 26 (Oreo) and later require a channel. Creating a channel whose id already
            // exists does not add a second one.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                b.SetChannelId(ChannelId);
                NotificationChannel nc = new NotificationChannel(ChannelId, ChannelName, NotificationImportance.Default);
                nm.CreateNotificationChannel(nc);
            }

            notification = b.Build();
            // A random id makes each push appear as a separate notification rather than replacing
            // the previous one.
            nm.Notify(random.Next(int.MaxValue), notification);
        }
    }

    /// <summary>
    /// Fixed message whose MetaData parses to an empty object, giving a notification without a
    /// picture or link.
    /// </summary>
    public class TestNote : Java.Lang.Object, INotificationMessage
    {
        public string Body => "T";

        public IDictionary<string, string> Data => new Dictionary<string, string>() { { "Title", "T" }, { "Message", "T" }, { "MetaData", "{ }" } };

        public string Title => "T";
    }

    [BroadcastReceiver]
    public class PushNotificationBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent2)
		{
            // The static SkipDataPull flags are set on all three classes before the details screen
            // is started.
            BaseActivity.SkipDataPull = true;
            MainActivity.SkipDataPull = true;
            MenuFragment.SkipDataPull = true;

            var message = intent2.GetStringExtra("Message");
            var title = intent2.GetStringExtra("Title");
            var metadata = intent2.GetStringExtra("MetaData");
            var meta = JsonConvert.DeserializeObject<JObject>(metadata ?? "{}");
            var pictureUrl = meta["pictureUrl"]?.Value<string>();
            var httpUrl = meta["url"]?.Value<string>();

            Intent intent = new Intent(context, typeof(NotificationsDetailsActivity_Offline));
            intent.PutExtra("NotificationTitle", title);
            intent.PutExtra("NotificationContent", message);
            if (!string.IsNullOrEmpty(pictureUrl))
            {
                intent.PutExtra("NotificationImageUrl", pictureUrl);
            }
            if (!string.IsNullOrEmpty(httpUrl))
            {
                intent.PutExtra("NotificationUrl", httpUrl);
            }
            // Starting an activity from a receiver's context requires NewTask.
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}

/*
 * Turns incoming Firebase messages into system notifications that open
 * NotificationsDetailsActivity_Offline. Data-only messages go through BuildAndShowNotification
 * with their data serialized as metadata. Messages with a notification payload set the intent
 * extras directly and may first download a picture on a background thread, posting back to the
 * main looper. Both paths end in FinishNotification, which applies shared styling, creates the
 * channel on Android O and later, and posts the notification. A Random seeded per message supplies
 * the PendingIntent request codes and notification ids.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.Res;
using Firebase.Messaging;
using Android.Graphics;
using Java.Net;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using System;
using Microsoft.Maui.Storage;
using Plugin.CurrentActivity;
using AndroidApp = global::Android.App.Application;

namespace Melvalio.Android
{
    [Service (Exported = false), IntentFilter (new [] {"com.google.firebase.MESSAGING_EVENT"})]
    public class PushNotificationFirebaseMessagingService : FirebaseMessagingService
    {
        // Channel id and name used by FinishNotification when creating the channel on Android O
        // and later.
        public const string ChannelId = "MelvalioId";
        public const string ChannelName = "Melvalio4Dof";

        // Replaces the base handling: only intents carrying google.message_id are turned into a
        // RemoteMessage from their extras and passed to OnMessageReceived. Any other intent is
        // ignored.
        public override void HandleIntent(Intent intent)
        {
            if (intent != null && intent.HasExtra("google.message_id"))
            {
                var message = new RemoteMessage(intent.Extras);
                this.OnMessageReceived(message);
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var context = global::Android.App.Application.Context;

                // Random values become PendingIntent request codes and notification ids. Distinct
                // request codes keep Android from matching an earlier PendingIntent and reusing
                // its extras, and distinct ids make each notification appear separately.
                Random random = new Random((int)(DateTime.Now.Ticks % int.MaxValue));
                var notificationData = message.GetNotification();
                if (notificationData == null)
                {
                    // GetValue returns null for a missing key, so a data-only message with no
                    // title or body still shows "Notification" with empty text. A missing id is
                    // passed on as null.
                    string title = GetValue("title", message.Data) ?? "Notification";
                    string messageText = GetValue("body", message.Data) ?? "";
                    string key = GetValue("id", message.Data);

                    Dictionary<string, string> metadata = new Dictionary<string, string>();
                    // Copies every data entry so the whole payload can travel as JSON in the
                    // MetaData extra.
                    foreach (var dataKey in message.Data.Keys)
                    {
                        string? value;
                        message.Data.TryGetValue(dataKey, out value);
                        metadata.Add(dataKey, value);
                    }

                    BuildAndShowNotification(context, random, title, messageText, metadata, key, null);
                    return;
                }

                string id = GetValue("id", message.Data);
                string tempTitle = notificationData.Title;
                string tempText = notificationData.Body;

                Dictionary<string, string> dict = new Dictionary<string, string>();
                foreach (var dataKey in message.Data.Keys)
                {
                    string? value;
                    message.Data.TryGetValue(dataKey, out value);
                    dict.Add(dataKey, value);
                }

                // Both keys are optional. pictureUrl becomes an extra and the large icon, while
                // url is only forwarded as NotificationUrl.
                string? pictureUrl = dict.ContainsKey("pictureUrl") ? dict["pictureUrl"] : null;
                string? targetUrl = dict.ContainsKey("url") ? dict["url"] : null;

                var notification = new Notification();
                var builder = new Notification.Builder(context)
                    .SetContentTitle(tempTitle)
                    .SetContentText(tempText)
                    .SetSmallIcon(Resource.Drawable.logo);

                var resultIntent = new Intent(AndroidApp.Context, typeof(NotificationsDetailsActivity_Offline));
                resultIntent.PutExtra("NotificationTitle", tempTitle);
                resultIntent.PutExtra("NotificationContent", tempText);
                resultIntent.PutExtra("Id", id);

                if (!string.IsNullOrEmpty(pictureUrl))
                    resultIntent.PutExtra("NotificationImageUrl", pictureUrl);
                
                if (!string.IsNullOrEmpty(targetUrl))
                    resultIntent.PutExtra("NotificationUrl", targetUrl);

                // NewTask is required to start an activity from a service context. ClearTop brings
                // an existing instance of the details activity forward by closing activities above
                // it.
                resultIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);

                // FLAG_IMMUTABLE was added in Android M, so older versions fall back to OneShot.
                PendingIntentFlags flags = Build.VERSION.SdkInt >= BuildVersionCodes.M ? PendingIntentFlags.Immutable : PendingIntentFlags.OneShot;
                builder.SetContentIntent(PendingIntent.GetActivity(context, random.Next(int.MaxValue), resultIntent, flags));

                if (!string.IsNullOrEmpty(pictureUrl))
                {
                    URL url = new URL(pictureUrl);
                    // Downloading on a worker thread keeps network access off the main thread. A
                    // failed download leaves image null, and the notification is still finished
                    // without a large icon.
                    Task.Run(() =>
                    {
                        Bitmap image = null;
                        try
                        {
                            image = BitmapFactory.DecodeStream(url.OpenConnection()?.InputStream);
                        }
                        catch { }

                        // Builder updates and the final notify are posted back to the main looper.
                        new Handler(Looper.MainLooper).Post(() =>
                        {
                            if (image != null)
                                builder.SetLargeIcon(image);
                            FinishNotification(builder, notification, tempText, dict, context, random);
                        });
                    });
                }
                else
                {
                    FinishNotification(builder, notification, tempText, dict, context, random);
                }
            }
            catch (Exception)
            {
            }
        }

        // Builds the notification for data-only messages. Unlike the payload path, it sends
        // Message, Title and MetaData extras instead of NotificationTitle and NotificationContent.
        private void BuildAndShowNotification(Context context, Random random, string title, string messageText, Dictionary<string, string> metaData, string id, Bitmap largeIcon)
        {
            try
            {
                Notification notification = new Notification();
                Notification.Builder builder = new Notification.Builder(context);

                Intent resultIntent = new Intent(AndroidApp.Context, typeof(NotificationsDetailsActivity_Offline));
                resultIntent.PutExtra("Id", id);
                resultIntent.PutExtra("Message", messageText);
                resultIntent.PutExtra("Title", title);
                resultIntent.PutExtra("MetaData", JsonConvert.SerializeObject(metaData));

                PendingIntentFlags flags = Build.VERSION.SdkInt >= BuildVersionCodes.M ? PendingIntentFlags.Immutable : PendingIntentFlags.OneShot;

                builder.SetContentTitle(title);
                builder.SetContentText(messageText);
                builder.SetSmallIcon(Resource.Drawable.logo);
                if (largeIcon != null)
                    builder.SetLargeIcon(largeIcon);
                builder.SetContentIntent(PendingIntent.GetActivity(context, random.Next(int.MaxValue), resultIntent, flags));

                FinishNotification(builder, notification, messageText, metaData, context, random);
            }
            catch (Exception) { }
        }

        // TryGetValue leaves value null when the key is absent, so callers get null instead of an
        // exception.
        string GetValue(string key, IDictionary<string, string> dictionary)
        {
            string? value;
            dictionary.TryGetValue(key, out value);
            return value;
        }

        private void FinishNotification(Notification.Builder b, Notification notification, string message, Dictionary<string, string> metaData, Context context, Random random)
        {
            // Auto-cancel removes the notification once tapped. BigTextStyle shows the full
            // message when expanded instead of one truncated line.
            b.SetAutoCancel(true);
            b.SetDefaults(NotificationDefaults.Sound | NotificationDefaults.Vibrate);
            b.SetTicker(message);
            b.SetStyle(new Notification.BigTextStyle(b).BigText(message));
            // The fetched image is set on the builder from the main looper whenever its download
            // completes.
            if (metaData != null && metaData.ContainsKey("pictureUrl"))
            {
                string? pictureUrlString = metaData.ContainsKey("pictureUrl") ? metaData["pictureUrl"] : null;
                URL url = new URL(pictureUrlString);
                Task.Run(() =>
                {
                    Bitmap image = null;
                    try
                    {
                        image = BitmapFactory.DecodeStream(url.OpenConnection()?.InputStream);
                    }
                    catch { }

                    new Handler(Looper.MainLooper).Post(() =>
                    {
                        if (image != null)
                            b.SetLargeIcon(image);
                    });
                });
            }

            NotificationManager? manager = context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Channels exist only from Android O. Creating one with an existing id leaves that
            // channel in place, so calling this for every notification adds no duplicates.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                b.SetChannelId(ChannelId);
                NotificationChannel notificationChannel = new NotificationChannel(ChannelId, ChannelName, NotificationImportance.Default);
                manager.CreateNotificationChannel(notificationChannel);
            }

            notification = b.Build();
            // A random id per notification adds each new one alongside older ones rather than
            // updating them.
            manager.Notify(random.Next(int.MaxValue), notification);
        }
    }
}

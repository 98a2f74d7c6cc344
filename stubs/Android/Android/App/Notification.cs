// Stand-in for Android.App notifications (Notification, its Builder and BigTextStyle, NotificationChannel,
// NotificationManager, PendingIntent): a notification keeps what it was built with; the manager keeps what was posted.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public string ChannelId { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        public class Style : Java.Lang.Object { }

        public class BigTextStyle : Style
        {
            public BigTextStyle(Builder builder) { }

            public string BigTextValue { get; private set; }

            public BigTextStyle BigText(string cs)
            {
                BigTextValue = cs;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) => Set(() => notification.Title = title);
            public Builder SetContentText(string text) => Set(() => notification.Text = text);
            /// <summary>
            /// SetSmallIcon, SetLargeIcon, SetAutoCancel, SetDefaults, SetTicker and SetStyle
            /// ignore their arguments in this stub, unlike Android's builder, which records them on
            /// the notification it builds.
            /// </summary>
            public virtual Builder SetSmallIcon(int icon) => this;
            public virtual Builder SetContentIntent(PendingIntent intent) => Set(() => notification.ContentIntent = intent);
            public virtual Builder SetLargeIcon(Bitmap b) => this;
            public virtual Builder SetAutoCancel(bool autoCancel) => this;
            public virtual Builder SetDefaults(NotificationDefaults defaults) => this;
            public Builder SetTicker(string tickerText) => this;
            public virtual Builder SetStyle(Style style) => this;
            public virtual Builder SetChannelId(string channelId) => Set(() => notification.ChannelId = channelId);
            public virtual Notification Build() => notification;

            Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }

        public string Id { get; }
    }

    [System.Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2 }

    public enum NotificationImportance { Default = 3 }

    public class NotificationManager : Java.Lang.Object
    {
        public List<NotificationChannel> Channels { get; } = new List<NotificationChannel>();

        /// <summary>Notifications posted, by id (stand-in state: the status bar).</summary>
        public Dictionary<int, Notification> Posted { get; } = new Dictionary<int, Notification>();

        public virtual void CreateNotificationChannel(NotificationChannel channel) => Channels.Add(channel);

        public virtual void Notify(int id, Notification notification) => Posted[id] = notification;
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }

        public Intent Intent { get; }

        /// <summary>
        /// The context, request code and flags are ignored here, as in GetBroadcast, while on
        /// Android the request code and flags decide whether an existing PendingIntent is reused or
        /// updated.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }

    [System.Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, Immutable = 0x4000000 }
}

// Stand-in for Android.Widget.Toast: a shown toast's text is listed by the host (StandIn.Toasts).
using Android.App;
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// Unlike Android, duration is ignored.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public virtual void Show()
        {
            lock (StandIn.Toasts)
                StandIn.Toasts.Add(text);
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }
}

// Stand-in for Android.Webkit.WebView: remembers the URL it was asked to load (no page is fetched or shown).
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual WebSettings Settings { get; } = new WebSettings();
        public virtual string Url { get; private set; }

        public virtual void LoadUrl(string url) => Url = url;
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
    }
}

// Stand-in for AndroidX.Core: NestedScrollView (a scroll view), HtmlCompat (as Html), FileProvider (a file's URI),
// window insets (none on this display), and the namespace of its app helpers, which the app imports without using.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace AndroidX.Core.App
{
    /// <summary>
    /// HtmlCompat ignores its flags. FileProvider returns Uri.FromFile and ignores the authority,
    /// unlike Android's content URI. Every inset is zero.
    /// </summary>
    internal static class NamespaceOnly { }
}

namespace AndroidX.Core.Widget
{
    public class NestedScrollView : Android.Widget.FrameLayout
    {
        public NestedScrollView(Context c) : base(c) { }

        public NestedScrollView(Context c, IAttributeSet a) : base(c, a) { }

        public NestedScrollView(Context c, IAttributeSet a, int d) : base(c, a) { }

        protected NestedScrollView(IntPtr h, JniHandleOwnership t) : base(h, t) { }
    }
}

namespace AndroidX.Core.Text
{
    public class HtmlCompat : Java.Lang.Object
    {
        public const int FromHtmlModeLegacy = 0;

        public static Android.Text.ISpanned FromHtml(string source, int flags) => Android.Text.Html.FromHtml(source);
    }
}

namespace AndroidX.Core.Content
{
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context c, string authority, Java.IO.File file) => Android.Net.Uri.FromFile(file);
    }
}

namespace AndroidX.Core.Graphics
{
    public sealed class Insets : Java.Lang.Object
    {
        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}

namespace AndroidX.Core.View
{
    public interface IOnApplyWindowInsetsListener
    {
        WindowInsetsCompat OnApplyWindowInsets(Android.Views.View v, WindowInsetsCompat insets);
    }

    public class WindowInsetsCompat : Java.Lang.Object
    {
        public Graphics.Insets GetInsets(int typeMask) => new Graphics.Insets();

        public sealed class Type : Java.Lang.Object
        {
            public static int SystemBars() => 7;

            public static int DisplayCutout() => 128;
        }
    }
}

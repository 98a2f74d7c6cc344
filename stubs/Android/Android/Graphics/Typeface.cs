// Stand-in for Android.Graphics.Typeface: a font, named by the asset it was made from (nothing is drawn).
using Android.Content.Res;

namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
        Typeface(string asset) { Asset = asset; }

        public string Asset { get; }
        /// <summary>
        /// Always false here, whatever the font.
        /// </summary>
        public bool IsBold => false;

        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path);
    }
}

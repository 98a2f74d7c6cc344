// Stand-in for Android.Widget.ImageView and ImageButton: remembers the image (resource or bitmap) it shows and how.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>The drawable or mipmap resource shown (stand-in state), 0 if none.</summary>
        public int ImageResource { get; private set; }

        /// <summary>The bitmap shown (stand-in state), null if none.</summary>
        public Bitmap ImageBitmap { get; private set; }
        public virtual Matrix ImageMatrix { get; set; }
        public virtual int ImageAlpha { get; set; } = 255;
        public ScaleType ImageScaleType { get; private set; }
        public ColorFilter ColorFilter { get; private set; }

        public virtual void SetImageResource(int resId)
        {
            ImageResource = resId;
            ImageBitmap = null;
        }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            ImageResource = 0;
        }

        public virtual void SetScaleType(ScaleType scaleType) => ImageScaleType = scaleType;

        public virtual void SetColorFilter(ColorFilter cf) => ColorFilter = cf;

        public sealed class ScaleType : Java.Lang.Object
        {
            public static ScaleType FitStart { get; } = new ScaleType();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

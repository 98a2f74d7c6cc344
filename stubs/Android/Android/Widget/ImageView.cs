// Stand-in for Android.Widget.ImageView and ImageButton: remembers the image resource it shows.
using Android.Content;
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

        public virtual void SetImageResource(int resId) => ImageResource = resId;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

// Stand-in for the AutofitTextView binding (ME.Grantland.Widget): a TextView that would shrink its text to fit (nothing is drawn).
using Android.Content;
using Android.Util;
using Android.Widget;

namespace ME.Grantland.Widget
{
    public class AutofitTextView : TextView
    {
        public AutofitTextView(Context context) : base(context) { }

        public AutofitTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public float MinTextSize { get; private set; }

        public virtual void SetMinTextSize(int minSize) => MinTextSize = minSize;
    }
}

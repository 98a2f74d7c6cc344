// Stand-in for Android.Widget.ProgressBar and SeekBar: a progress value kept within 0..Max.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        int max = 100, progress;

        public ProgressBar(Context context) : base(context) { }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual int Max
        {
            get => max;
            set
            {
                max = Math.Max(0, value);
                Progress = progress;
            }
        }

        public virtual int Progress
        {
            get => progress;
            set => progress = Math.Clamp(value, 0, max);
        }

        public virtual Drawable ProgressDrawable { get; } = new Drawable();
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }

        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SeekBar : AbsSeekBar
    {
        public SeekBar(Context context) : base(context) { }

        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

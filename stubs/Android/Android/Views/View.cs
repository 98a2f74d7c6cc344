// Stand-in for Android.Views.View: a view keeps its state (id, visibility, enabled, alpha, background, layout
// parameters) and raises Click when clicked. Nothing is drawn; sizes come from the layout parameters alone.
using System;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }

        public View(Context context, IAttributeSet attrs) : this(context) { }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public virtual int Id { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; } = true;
        public virtual float Alpha { get; set; } = 1f;
        public virtual float TranslationY { get; set; }
        public virtual Drawable Background { get; set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual Resources Resources => Context?.Resources;
        public virtual ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public int Width => Size(LayoutParameters?.Width, parent => parent.Width, Resources.DisplayMetrics.WidthPixels);
        public int Height => Size(LayoutParameters?.Height, parent => parent.Height, Resources.DisplayMetrics.HeightPixels);

        /// <summary>Whether this view and all its ancestors are visible.</summary>
        public bool IsShown => Visibility == ViewStates.Visible && (!(Parent is View parent) || parent.IsShown);

        public virtual float Rotation { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual ColorStateList BackgroundTintList { get; set; }
        public virtual bool NestedScrollingEnabled { get; set; }
        public bool Focusable { get; set; } = true;
        public bool IsFocused { get; private set; }
        public virtual OS.IBinder WindowToken => OS.Binder.WindowToken;
        public int Left { get; private set; }
        public int Top => (int)TranslationY;
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;

        IOnTouchListener touchListener;

        // No layout pass runs: a fixed size is itself, match_parent takes the parent's (the window's: the display), wrap_content 0.
        int Size(int? size, Func<View, int> parentSize, int display) => size >= 0 ? size.Value
            : size != ViewGroup.LayoutParams.MatchParent ? 0 : Parent is View parent ? parentSize(parent) : display;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public View FindViewById(int id) => id == 0 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        float x;

        public virtual float GetX() => x;

        /// <summary>
        /// SetX moves Left itself, and GetY/SetY use TranslationY as the position. In Android, X is
        /// Left + TranslationX and Y is Top + TranslationY, and Left and Top come only from layout.
        /// </summary>
        public virtual void SetX(float x) => Left = (int)(this.x = x);

        public virtual float GetY() => TranslationY;

        public virtual void SetY(float y) => TranslationY = y;

        public virtual ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => StandIn.Post(action));
            return true;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            return LongClick != null && args.Handled;
        }

        /// <summary>A touch reaches the view: its touch listener, then Touch handlers, then OnTouchEvent.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // Enabled is not checked, though Android skips the touch listener of a disabled view.
            // Both the listener and the Touch handlers are kept and tried in turn, while Xamarin's
            // Touch event uses the single listener slot, so setting one replaces the other.
            if (touchListener != null && touchListener.OnTouch(this, e))
                return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public bool RequestFocus()
        {
            // Only Focusable is checked, so a hidden or disabled view takes focus here, where
            // Android refuses it. Focusable also starts true for every view, while a plain Android
            // View is not focusable by default.
            if (!Focusable || IsFocused)
                return IsFocused;
            var previous = focused;
            focused = this;
            if (previous != null)
            {
                previous.IsFocused = false;
                previous.FocusChange?.Invoke(previous, new FocusChangeEventArgs(false));
            }
            IsFocused = true;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        // One view on the screen has the focus: taking it takes it from the one that had it.
        static View focused;

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetBackgroundResource(int resid) => Background = Resources.GetDrawable(resid);

        public virtual void Draw(Canvas canvas) { }

        public virtual void BringToFront() { }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }

        public bool Post(Action action)
        {
            StandIn.Post(action);
            return true;
        }
    }

    public partial class View
    {
        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }

            public bool HasFocus { get; }
        }

        public class LayoutChangeEventArgs : EventArgs { }
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
    }
}

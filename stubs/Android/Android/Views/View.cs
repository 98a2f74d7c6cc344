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
    public class View : Java.Lang.Object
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

        public event EventHandler Click;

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

        public virtual float GetY() => TranslationY;

        public virtual void SetY(float y) => TranslationY = y;

        public virtual ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public bool Post(Action action)
        {
            StandIn.Post(action);
            return true;
        }
    }

    public interface IViewParent { }
}

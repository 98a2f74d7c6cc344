// Stand-in for small parts of Android.Views: the context a view is made in, the animator (it jumps to the end
// values and posts the end action: nothing is drawn), the tree observer, and enums.
using System;
using Android.App;
using Android.Content;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper { }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;

        internal ViewPropertyAnimator(View view) { this.view = view; }

        public virtual ViewPropertyAnimator Alpha(float value)
        {
            view.Alpha = value;
            return this;
        }

        public virtual ViewPropertyAnimator TranslationYBy(float value)
        {
            view.TranslationY += value;
            return this;
        }

        public virtual ViewPropertyAnimator SetDuration(long duration) => this;

        public virtual ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            StandIn.Post(runnable.Run);
            return this;
        }
    }

    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum WindowFeatures { NoTitle = 1 }

    [Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, StateAlwaysVisible = 5, AdjustResize = 0x10, AdjustPan = 0x20, AdjustNothing = 0x30 }

    public enum FocusSearchDirection { Up = 33, Down = 130 }

    [Flags]
    public enum GravityFlags { Center = 17 }
}

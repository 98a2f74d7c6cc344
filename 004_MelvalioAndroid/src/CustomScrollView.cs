/*
 * A NestedScrollView that remembers whether a child has asked it not to intercept touches. While
 * that request stands, it never takes the gesture away from the child.
 */
using Android.Content;
using Android.Views;
using AndroidX.Core.Widget;
using System;

namespace Melvalio.Android
{
    public class CustomScrollView : NestedScrollView
    {
        private bool isDisallowed = false;

        public CustomScrollView(Context context) : base(context)
        {
        }

        public CustomScrollView(Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomScrollView(Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected CustomScrollView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Returning false lets the event go on to the child. The flag changes only when a child
        /// calls RequestDisallowInterceptTouchEvent again, so the view intercepts normally again
        /// only after a call with false.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (isDisallowed)
                return false;
            else
                return base.OnInterceptTouchEvent(ev);
        }

        public override void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            isDisallowed = disallowIntercept;
            base.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }
    }
}

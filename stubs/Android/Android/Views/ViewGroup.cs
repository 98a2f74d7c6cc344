// Stand-in for Android.Views.ViewGroup: a view holding child views in order, searched by FindViewById.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual int ChildCount => children.Count;

        public virtual View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child, -1);
        }

        public virtual void AddView(View child, int index)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // Android throws IndexOutOfBoundsException for an index past the end, not
            // ArgumentOutOfRangeException.
            if (index > children.Count)
                throw new ArgumentOutOfRangeException(nameof(index));
            children.Insert(index < 0 ? children.Count : index, child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        /// <summary>
        /// Nothing here calls this, and DispatchTouchEvent is View's own, so a touch given to a
        /// group never reaches its children. Android asks OnInterceptTouchEvent first and then
        /// passes the touch to the child under it.
        /// </summary>
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>A child asks its ancestors not to take its touches (passed up the tree).</summary>
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => (Parent as ViewGroup)?.RequestDisallowInterceptTouchEvent(disallowIntercept);

        internal override View FindViewTraversal(int id)
        {
            var found = base.FindViewTraversal(id);
            for (int i = 0; found == null && i < children.Count; i++)
                found = children[i].FindViewTraversal(id);
            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int RightMargin { get; set; }
        }
    }
}

// Stand-in for AndroidX.RecyclerView: the list holds one bound view holder per adapter item as its children, in order
// (all of them: nothing is recycled), rebuilt when the adapter's data changes. Scrolling moves the layout manager's first
// visible position (child 0 is that item) and tells the scroll listeners; a smooth scroll lands at once.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>
    /// Every adapter notification, NotifyItemChanged included, recreates and rebinds a holder for
    /// every item, unlike Android, which recycles holders and rebinds only what changed. The layout
    /// manager's FirstPosition offsets ChildCount and GetChildAt.
    /// </summary>
    public class RecyclerView : ViewGroup
    {
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        readonly List<ViewHolder> holders = new List<ViewHolder>();
        Adapter adapter;
        LayoutManager layout;

        public RecyclerView(Context context) : base(context) { }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs) { }

        protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual bool HasFixedSize { get; set; }

        public virtual Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter a)
        {
            if (adapter != null)
                adapter.Changed -= Populate;
            adapter = a;
            if (adapter != null)
                adapter.Changed += Populate;
            Populate();
        }

        public virtual LayoutManager GetLayoutManager() => layout;

        /// <summary>
        /// The manager is linked back to this list so that ScrollTo can read the item count and
        /// tell the listeners. With no manager set, ScrollToPosition and SmoothScrollToPosition do
        /// nothing.
        /// </summary>
        public virtual void SetLayoutManager(LayoutManager l)
        {
            layout = l;
            if (l != null)
                l.RecyclerView = this;
        }

        public virtual void AddOnScrollListener(OnScrollListener l) => scrollListeners.Add(l);

        public virtual void ScrollToPosition(int p) => layout?.ScrollTo(p);

        public virtual void SmoothScrollToPosition(int p) => layout?.SmoothScrollToPosition(this, new State(), p);

        internal void Scrolled(int dx, int dy)
        {
            foreach (var l in scrollListeners.ToArray())
                l.OnScrolled(this, dx, dy);
        }

        /// <summary>Tells the scroll listeners the scroll state changed (0 idle, 1 dragging, 2 settling): a user's drag.</summary>
        public void DispatchScrollState(int state)
        {
            foreach (var l in scrollListeners.ToArray())
                l.OnScrollStateChanged(this, state);
        }

        internal int PositionOf(View child) => IndexOfChild(child);

        // Like Android's, the list's children start at the first visible item (the ones scrolled past are detached).
        public override int ChildCount => Math.Max(0, base.ChildCount - (layout?.FirstPosition ?? 0));

        public override View GetChildAt(int index) => index < 0 ? null : base.GetChildAt(index + (layout?.FirstPosition ?? 0));

        void Populate()
        {
            RemoveAllViews();
            holders.Clear();
            for (int i = 0; adapter != null && i < adapter.ItemCount; i++)
            {
                int type = adapter.GetItemViewType(i);
                var holder = adapter.OnCreateViewHolder(this, type);
                holder.AdapterPosition = i;
                holder.ItemViewType = type;
                adapter.OnBindViewHolder(holder, i);
                holders.Add(holder);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal event Action Changed;

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position) => 0;

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged() => Changed?.Invoke();

            public void NotifyItemChanged(int position) => Changed?.Invoke();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = -1;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView { get; set; }

            /// <summary>The first item shown (stand-in state).</summary>
            internal int FirstPosition { get; private set; }

            public virtual int GetPosition(View v) => RecyclerView?.PositionOf(v) ?? -1;

            public virtual bool CanScrollHorizontally() => false;

            public virtual bool CanScrollVertically() => false;

            public virtual void SmoothScrollToPosition(RecyclerView rv, State state, int position) => ScrollTo(position);

            public virtual void StartSmoothScroll(SmoothScroller s) => ScrollTo(s.TargetPosition);

            /// <summary>
            /// The position is clamped to 0..count-1, or to 0 when there are no items, and the
            /// change is reported in items rather than pixels, unlike Android. For example,
            /// scrolling a vertical list of 6 items from position 2 to 10 lands on 5 and reports dy
            /// 3.
            /// </summary>
            internal void ScrollTo(int position)
            {
                int count = RecyclerView?.GetAdapter()?.ItemCount ?? 0;
                position = Math.Clamp(position, 0, Math.Max(0, count - 1));
                int delta = position - FirstPosition;
                FirstPosition = position;
                RecyclerView?.Scrolled(CanScrollHorizontally() ? delta : 0, CanScrollHorizontally() ? 0 : delta);
            }
        }

        public class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }

        public abstract class SmoothScroller : Java.Lang.Object
        {
            public int TargetPosition { get; set; }
        }

        public class State : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        readonly int orientation;

        public LinearLayoutManager(Context c) : this(c, Vertical, false) { }

        /// <summary>
        /// reverseLayout is ignored.
        /// </summary>
        public LinearLayoutManager(Context c, int orientation, bool reverseLayout) { this.orientation = orientation; }

        public override bool CanScrollHorizontally() => orientation == Horizontal;

        public override bool CanScrollVertically() => orientation == Vertical;

        public virtual int FindFirstVisibleItemPosition() => (RecyclerView?.GetAdapter()?.ItemCount ?? 0) == 0 ? -1 : FirstPosition;

        public virtual void ScrollToPositionWithOffset(int p, int offset) => ScrollTo(p);

        public virtual PointF ComputeScrollVectorForPosition(int targetPosition)
        {
            float direction = targetPosition < FirstPosition ? -1 : 1;
            return orientation == Horizontal ? new PointF(direction, 0) : new PointF(0, direction);
        }
    }

    public class LinearSmoothScroller : RecyclerView.SmoothScroller
    {
        public const int SnapToStart = -1;
        public const int SnapToEnd = 1;
        public const int SnapToAny = 0;

        public LinearSmoothScroller(Context c) { }

        /// <summary>
        /// This returns null here, and StartSmoothScroll reads only TargetPosition.
        /// </summary>
        public virtual PointF ComputeScrollVectorForPosition(int targetPosition) => null;

        protected virtual int VerticalSnapPreference => SnapToAny;
    }

    public abstract class SnapHelper : Java.Lang.Object
    {
        public virtual void AttachToRecyclerView(RecyclerView rv) { }
    }

    /// <summary>Snaps to one page at a time; every scroll here already lands on an item.</summary>
    public class PagerSnapHelper : SnapHelper { }
}

// Stand-in for Android.Widget.AdapterView, AbsListView and ListView: the list holds one child view per adapter item
// (all of them: nothing scrolls out of sight), rebuilt when the adapter's data changes; PerformItemClick raises ItemClick.
using System;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// ListView keeps a child for every header, every adapter item and every footer, and rebuilds
    /// them through its observer whenever the adapter, its data, or the headers change.
    /// PerformItemClick raises ItemClick and returns whether any handler is attached.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return ItemClick != null;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context) { }

        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }

        public interface IOnScrollListener
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }
    }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public class ListView : AbsListView
    {
        readonly System.Collections.Generic.List<View> headers = new System.Collections.Generic.List<View>(), footers = new System.Collections.Generic.List<View>();
        IOnScrollListener scrollListener;

        /// <summary>The first item shown (stand-in state): setting the selection scrolls it to the top.</summary>
        public int FirstVisiblePosition { get; private set; }

        IListAdapter adapter;
        readonly Observer observer;

        public ListView(Context context) : this(context, null) { }

        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }

        public virtual IListAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter?.UnregisterDataSetObserver(observer);
                adapter = value;
                adapter?.RegisterDataSetObserver(observer);
                Populate();
            }
        }

        public void SetOnScrollListener(IOnScrollListener l) => scrollListener = l;

        public virtual void AddHeaderView(View v)
        {
            headers.Add(v);
            Populate();
        }

        public virtual void AddFooterView(View v)
        {
            footers.Add(v);
            Populate();
        }

        public virtual void SetSelection(int position) => SetSelectionFromTop(position, 0);

        /// <summary>
        /// The y offset is ignored, and position is clamped only below, at 0. The listener gets
        /// ChildCount, which includes header and footer views, as the total.
        /// </summary>
        public virtual void SetSelectionFromTop(int position, int y)
        {
            FirstVisiblePosition = System.Math.Max(0, position);
            scrollListener?.OnScroll(this, FirstVisiblePosition, ChildCount - FirstVisiblePosition, ChildCount);
        }

        public void SmoothScrollToPosition(int position) => SetSelection(position);

        /// <summary>
        /// Every item gets a new view, because convertView is always null here; Android builds only
        /// the visible rows and reuses old ones.
        /// </summary>
        void Populate()
        {
            RemoveAllViews();
            headers.ForEach(AddView);
            for (int i = 0; adapter != null && i < adapter.Count; i++)
                AddView(adapter.GetView(i, null, this));
            footers.ForEach(AddView);
        }

        sealed class Observer : DataSetObserver
        {
            readonly ListView list;

            public Observer(ListView list) { this.list = list; }

            public override void OnChanged() => list.Populate();
        }
    }
}

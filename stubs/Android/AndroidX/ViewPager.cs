// Stand-in for AndroidX.ViewPager (ViewPager, PagerAdapter) and AndroidX.Legacy's FragmentStatePagerAdapter:
// the pager keeps the current page and its neighbours instantiated as children and tells its listeners
// when the current page changes (SetCurrentItem stands for the user's swipe).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        readonly Observer observer;
        PagerAdapter adapter;
        int current;

        public ViewPager(Context context) : this(context, null) { }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }

        public virtual PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                {
                    adapter.UnregisterDataSetObserver(observer);
                    foreach (var page in pages.ToList())
                        Destroy(page.Key);
                }
                adapter = value;
                current = 0;
                adapter?.RegisterDataSetObserver(observer);
                Populate();
            }
        }

        public virtual int CurrentItem
        {
            get => current;
            set => SetCurrentItem(value, true);
        }

        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// smoothScroll is ignored and the change is immediate: listeners get one OnPageScrolled at
        /// offset 0 and one OnPageSelected, and OnPageScrollStateChanged is never called, unlike
        /// AndroidX, which animates the move and reports its scroll states.
        /// </summary>
        public virtual void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0)
                return;
            item = Math.Clamp(item, 0, adapter.Count - 1);
            if (item == current)
                return;
            current = item;
            Populate();
            PageScrolled?.Invoke(this, new PageScrolledEventArgs(item, 0, 0));
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            foreach (var listener in listeners.ToList())
            {
                listener.OnPageScrolled(item, 0, 0);
                listener.OnPageSelected(item);
            }
        }

        public virtual void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        public virtual void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        void Populate()
        {
            if (adapter == null)
                return;
            adapter.StartUpdate(this);
            foreach (var position in pages.Keys.Where(p => Math.Abs(p - current) > 1 || p >= adapter.Count).ToList())
                Destroy(position);
            for (int position = Math.Max(0, current - 1); position <= Math.Min(adapter.Count - 1, current + 1); position++)
            {
                if (!pages.ContainsKey(position))
                    pages[position] = adapter.InstantiateItem(this, position);
            }
            adapter.FinishUpdate(this);
        }

        void Destroy(int position)
        {
            adapter.DestroyItem(this, position, pages[position]);
            pages.Remove(position);
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset, int positionOffsetPixels)
            {
                Position = position;
                PositionOffset = positionOffset;
                PositionOffsetPixels = positionOffsetPixels;
            }

            public int Position { get; }
            public float PositionOffset { get; }
            public int PositionOffsetPixels { get; }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }

            public int Position { get; }
        }

        sealed class Observer : DataSetObserver
        {
            readonly ViewPager pager;

            public Observer(ViewPager pager) { this.pager = pager; }

            /// <summary>
            /// Any data change here only repopulates the pages around the current one, unlike
            /// AndroidX, which asks the adapter's GetItemPosition which pages moved or went away.
            /// </summary>
            public override void OnChanged() => pager.Populate();
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            throw new NotSupportedException("Required method instantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            throw new NotSupportedException("Required method destroyItem was not overridden");

        public virtual void StartUpdate(ViewGroup container) { }

        public virtual void FinishUpdate(ViewGroup container) { }

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);

        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        public virtual void NotifyDataSetChanged() => observers.ToList().ForEach(o => o.OnChanged());
    }
}

namespace AndroidX.Legacy.App
{
    public abstract class FragmentStatePagerAdapter : ViewPager.Widget.PagerAdapter
    {
        readonly Android.App.FragmentManager manager;
        Android.App.FragmentTransaction transaction;

        protected FragmentStatePagerAdapter(Android.App.FragmentManager fm) { manager = fm; }

        public abstract Android.App.Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            // GetItem is called every time a page is instantiated and no fragment state is saved,
            // unlike AndroidX's adapter, which keeps the fragments it created and restores a
            // removed page's saved state.
            var fragment = GetItem(position);
            (transaction ??= manager.BeginTransaction()).Add(container.Id, fragment);
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            (transaction ??= manager.BeginTransaction()).Remove((Android.App.Fragment)@object);

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Android.App.Fragment)@object).View == view;

        public override void FinishUpdate(ViewGroup container)
        {
            // CommitNow is used here, whereas AndroidX's adapter commits with
            // commitNowAllowingStateLoss.
            transaction?.CommitNow();
            transaction = null;
        }
    }
}

/*
 * Draws one white round dot per adapter page in a horizontal row, with the current page's dot
 * opaque and the others at half alpha. SetViewPager builds the dots and registers a page-change
 * listener and a data-set observer that are given OnPageSelected and OnDataSetChanged as
 * callbacks. _lastPosition is their shared state: the index of the dot now drawn opaque, or -1
 * when no dot needs fading.
 */
using System;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;

namespace Me.Dordavan
{
    /// <summary>
    /// Page indicator for a ViewPager: one dot per page, the dot of the current page fully opaque.
    /// </summary>
    public class CircleIndicator : LinearLayout
    {
        const int DefaultIndicatorSizeDp = 5;
        const float UnselectedAlpha = 0.5f;

        ViewPager _viewPager;
        int _lastPosition = -1;
        MyOnPageChangeListener _pageChangeListener;
        MyDataSetObserver _dataSetObserver;

        public CircleIndicator(Context context) : base(context)
        {
            Init();
        }

        public CircleIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        public CircleIndicator(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        protected CircleIndicator(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Init();
        }

        /// <summary>
        /// Runs from every constructor, so the listener objects exist before SetViewPager registers
        /// them.
        /// </summary>
        void Init()
        {
            Orientation = Orientation.Horizontal;
            SetGravity(GravityFlags.Center);
            _pageChangeListener = new MyOnPageChangeListener(null, null, OnPageSelected);
            _dataSetObserver = new MyDataSetObserver(OnDataSetChanged, null);
        }

        public void SetViewPager(ViewPager viewPager)
        {
            _viewPager = viewPager;
            if (_viewPager?.Adapter == null)
                return;

            // The reset keeps the OnPageSelected call below from fading a dot of the old row.
            // Removing before adding keeps a repeat call from registering the listener or observer
            // twice.
            _lastPosition = -1;
            CreateIndicators();
            _viewPager.RemoveOnPageChangeListener(_pageChangeListener);
            _viewPager.AddOnPageChangeListener(_pageChangeListener);
            _viewPager.Adapter.UnregisterDataSetObserver(_dataSetObserver);
            _viewPager.Adapter.RegisterDataSetObserver(_dataSetObserver);
            OnPageSelected(_viewPager.CurrentItem);
        }

        void OnPageSelected(int position)
        {
            if (_viewPager?.Adapter == null || _viewPager.Adapter.Count <= 0)
                return;

            // Moving from page 0 to page 2 sets child 0 to 0.5, child 2 to 1 and _lastPosition to
            // 2. GetChildAt gives null for an index with no dot, so that step is skipped.
            var last = _lastPosition >= 0 ? GetChildAt(_lastPosition) : null;
            if (last != null)
                last.Alpha = UnselectedAlpha;

            var selected = GetChildAt(position);
            if (selected != null)
                selected.Alpha = 1f;

            _lastPosition = position;
        }

        void OnDataSetChanged()
        {
            if (_viewPager?.Adapter == null)
                return;

            int newCount = _viewPager.Adapter.Count;
            // Only a change in page count rebuilds the row. CreateIndicators already makes the
            // current item's dot opaque, so _lastPosition is set to that item.
            if (newCount == ChildCount)
                return;

            _lastPosition = _viewPager.CurrentItem;
            CreateIndicators();
        }

        void CreateIndicators()
        {
            RemoveAllViews();
            int count = _viewPager.Adapter.Count;
            // The dot size in pixels, rounded: at density 3, 5 * 3 + 0.5 = 15.5 gives 15 px. The
            // same size is used for each side margin.
            int size = (int)(DefaultIndicatorSizeDp * Resources.DisplayMetrics.Density + 0.5f);

            for (int i = 0; i < count; i++)
            {
                var dot = new GradientDrawable();
                dot.SetShape(ShapeType.Oval);
                dot.SetColor(Color.White);

                var indicator = new View(Context);
                indicator.Background = dot;
                indicator.Alpha = i == _viewPager.CurrentItem ? 1f : UnselectedAlpha;

                var lp = new LinearLayout.LayoutParams(size, size);
                lp.LeftMargin = size;
                lp.RightMargin = size;
                AddView(indicator, lp);
            }
        }
    }
}

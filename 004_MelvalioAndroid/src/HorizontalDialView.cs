/*
 * A horizontal dial: a RecyclerView of numeric cells, padded so that the cell nearest the middle
 * is the selected value, with a title and a tappable units label. While the list scrolls, the cell
 * whose center is closest to the list's center becomes SelectedItem, and ItemSelected is raised
 * when that value changes. Cells fade and shrink with their distance from the center, and after a
 * drag ends the list snaps the nearest cell to the center. SetValues supplies the numbers,
 * SetSelection scrolls to the nearest matching value and can suppress the event once, and
 * SetDisabled dims the view and stops scrolling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Melvalio.Android.ViewHolders;

namespace Melvalio.Android
{
    public class HorizontalDialView : RelativeLayout
    {
        private RecyclerView lvDial;
        private TextView lblTitle;
        public TextView lblUnits;
        GenericRecylerViewAdapter<float> adapter;
        LayoutInflater inflator;
        int numberOfItems = 0;
        public float SelectedItem = 0;
        public EventHandler<float> ItemSelected;
        /// <summary>
        /// Starts at -1 so the first value settled on counts as a change.
        /// </summary>
        float previousSelectedItem = -1;
        int headerFooterhHeight = 0;
        public EventHandler<EventArgs> ViewClick;
        /// <summary>
        /// SetSelection(value, false) clears this to suppress ItemSelected for one change. The
        /// scroll callback sets it back to true after any change.
        /// </summary>
        bool fireChangeEvent = true;
        public Func<float, string> CustomDisplayText;
        public bool IsOclock = false;
        public bool IsDisabled = false;
        public bool IsTargetSpeed = false;
        public Action RightLabelClicked = null;

        public HorizontalDialView(Context context) : base(context)
        {
            Initailize();
        }

        public HorizontalDialView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initailize();
        }

        public HorizontalDialView(Context context, IAttributeSet set) : base(context, set)
        {
            Initailize();
        }

        public HorizontalDialView(Context context, IAttributeSet set, int defStyleAttr) : base(context, set, defStyleAttr)
        {
            Initailize();
        }

        private void Initailize()
        {

            inflator = LayoutInflater.From(this.Context);

            View vi = inflator.Inflate(Resource.Layout.HorizontalDialView, null);
            vi.LayoutParameters = new LayoutParams
                (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            lvDial = vi.FindViewById<RecyclerView>(Resource.Id.lvDial);
            lblTitle = vi.FindViewById<TextView>(Resource.Id.lblTitle);
            lblUnits = vi.FindViewById<TextView>(Resource.Id.lblUnits);

            lvDial.NestedScrollingEnabled = true;
            lvDial.HasFixedSize = true;
            lblTitle.Text = "Distance";
            lblUnits.Text = "Yards";
            var defaultItems = Enumerable.Range(0, 10).Select(m => (float)m).ToList();
            // numberOfItems starts at 10 even though the adapter's list is empty; SetValues later
            // replaces both.
            numberOfItems = defaultItems.Count;
            adapter = new GenericRecylerViewAdapter<float>(new List<float>(), GetView, CreateViewHolder, (item, pos) => { return 0; });
            var layoutManager = new LinearLayoutManagerSmooth(Context, LinearLayoutManager.Horizontal);
            lvDial.SetLayoutManager(layoutManager);
            lvDial.SetAdapter(adapter);
            // Shared by both callbacks. It is set when the user starts dragging and is left set
            // through any fling, so the snap runs only on the idle that ends a drag.
            bool scrolling = false;
            lvDial.AddOnScrollListener(new RecyclerViewScrollListener(() =>
            {
                View closestChild = null;
                float mindiff = float.MaxValue;

                // Estimates how many children are on screen from a 20 dp cell width. A 1080 px
                // list at density 3 gives 1080 / 60 = 18, so children 0 to 18 are checked and any
                // missing ones are skipped.
                int childCount = (int)Math.Ceiling(lvDial.Width / (20 * Resources.DisplayMetrics.Density));
                for (int i = 0; i <= childCount; i++)
                {
                    View child = lvDial.GetChildAt(i);
                    if (child == null) continue;

                    float childCenter = child.Left + (child.Right - child.Left) / 2.0f;

                    float diff = Math.Abs(childCenter - (lvDial.Width / 2));
                    if (diff < mindiff)
                    {
                        mindiff = diff;
                        closestChild = child;
                    }
                }

                var pos = layoutManager.GetPosition(closestChild);
                SelectedItem = adapter.Items[pos];
                // The event is raised once per change of value, not once per scroll callback.
                if (previousSelectedItem != SelectedItem)
                {
                    if (fireChangeEvent)
                        ItemSelected?.Invoke(this, SelectedItem);

                    fireChangeEvent = true;
                }
                previousSelectedItem = SelectedItem;

                SetCellAlpha();

            }, (state) =>
            {

                switch ((ScrollState)state)
                {
                    case ScrollState.TouchScroll:
                        scrolling = true;
                        break;
                    case ScrollState.Idle:
                        if (scrolling == true)
                        {
                            scrolling = false;

                            View closestChild = null;
                            float mindiff = float.MaxValue;

                            int childCount = (int)Math.Ceiling(lvDial.Width / (20 * Resources.DisplayMetrics.Density));
                            for (int i = 0; i <= childCount; i++)
                            {
                                View child = lvDial.GetChildAt(i);
                                if (child == null) continue;

                                float childCenter = child.Left + (child.Right - child.Left) / 2.0f;

                                float diff = Math.Abs(childCenter - (lvDial.Width / 2));
                                if (diff < mindiff)
                                {
                                    mindiff = diff;
                                    closestChild = child;
                                }
                            }
                            // An offset of 0 puts the cell's left edge at the left padding, which
                            // centers a 20 dp cell because of the padding set on layout change.
                            var pos = layoutManager.GetPosition(closestChild);
                            var maxPos = Math.Min(pos, numberOfItems);
                            layoutManager.ScrollToPositionWithOffset(maxPos, 0);
                        }
                        break;
                    case ScrollState.Fling:
                        break;
                }

            }));

            // Posted so the first scroll happens after the list has been laid out.
            lvDial.Post(() =>
            {
                layoutManager.ScrollToPositionWithOffset(0, 0);
            });

            lvDial.Focusable = false;

            this.AddView(vi);

            lvDial.LayoutChange += (sender, e) =>
            {
                var viewWidth = lvDial.Width;
                // Pads each side by half the width less 10 dp, which is half of a 20 dp cell, so
                // the first and last cells can reach the center. A 1080 px list at density 3 gets
                // 540 - 30 = 510 px on each side.
                var padding = (int)((viewWidth / 2) - (10 * Resources.DisplayMetrics.Density));

                lvDial.SetPadding(padding, 0, padding, 0);
            };

            lblUnits.Click += (sender, e) =>
            {
                RightLabelClicked?.Invoke();
            };
        }



        /// <summary>
        /// Fades and narrows cells by their distance from the center. Alpha falls linearly from 1
        /// at the center to 0 at the edge and is then remapped to 0.1 + 0.9 × alpha, so an edge
        /// cell keeps 0.1 opacity, while the text's ScaleX runs from 0.8 to 1. For a 540 px half
        /// width and a cell 270 px off center, alpha is 0.5, becomes 0.55 after remapping, and
        /// gives a ScaleX of 0.91.
        /// </summary>
        private void SetCellAlpha()
        {
            int childCount = (int)Math.Ceiling(lvDial.Width / (20 * Resources.DisplayMetrics.Density));
            for (int i = 0; i <= childCount; i++)
            {
                View child = lvDial.GetChildAt(i);
                if (child == null) continue;

                float childCenter = child.Left + (child.Right - child.Left) / 2.0f;

                float diff = Math.Abs(childCenter - (lvDial.Width / 2));

                float alpha = 1 - (diff / (lvDial.Width / 2));

                alpha = ((1 - alpha) * 0.1f) + alpha;

                child.Alpha = alpha;
                child.FindViewById<TextView>(Resource.Id.lblValue).ScaleX = (0.2f) * alpha + .8f;


            }
        }

        /// <summary>
        /// Disabling stops scrolling through the layout manager and dims the title, units and list
        /// to 0.2 opacity; enabling restores both.
        /// </summary>
        public void SetDisabled(bool disabled)
        {
            IsDisabled = disabled;
            (lvDial.GetLayoutManager() as LinearLayoutManagerSmooth).SetScrollEnabled(!disabled);
            if (disabled)
            {
                lblTitle.Alpha = .2f;
                lblUnits.Alpha = .2f;
                lvDial.Alpha = .2f;
                lvDial.NestedScrollingEnabled = false;
            }
            else
            {
                lblTitle.Alpha = 1f;
                lblUnits.Alpha = 1f;
                lvDial.Alpha = 1f;
                lvDial.NestedScrollingEnabled = true;
            }
        }

        /// <summary>
        /// Finds the position to scroll to in three tries: an exact match, then the value rounded
        /// to a whole number and matched within 0.0001, then the nearest item above -1, with ties
        /// keeping the earlier item. With items 0, 25, 50 and a value of 37, neither match hits and
        /// 25 is chosen, since 12 &lt; 13.
        /// </summary>
        public void SetSelection(float value, bool fireChangeEvent = true)
        {
            this.fireChangeEvent = fireChangeEvent;
            var pos = adapter.Items.IndexOf(value);
            if (pos <= -1)
            {
                pos = adapter.Items.FindIndex((m) => { return CompareFloat(m, (float)Math.Round(value)); });
                if (pos <= -1)
                {
                    float diff = 0;
                    float mindiff = float.MaxValue;
                    foreach (var item in adapter.Items.Where(m => m > -1))
                    {
                        if (Math.Abs(item - value) < mindiff)
                        {
                            mindiff = Math.Abs(item - value);
                            diff = item;
                        }
                    }
                    pos = adapter.Items.IndexOf(diff);
                }
            }

            // Scrolling to the value already selected produces no change, so nothing would reset a
            // suppressed event. Restoring the flag here keeps the suppression from swallowing the
            // user's next change.
            if (pos > -1 && adapter.Items[pos] == previousSelectedItem)
                this.fireChangeEvent = true;

            // Both posts run after pending layout, the scroll first, so the alpha pass sees the
            // cells in their new places.
            lvDial.Post(() =>
            {
                var layoutManager = lvDial.GetLayoutManager() as LinearLayoutManager;
                layoutManager.ScrollToPositionWithOffset(pos, 0);
            });

            lvDial.Post(() => SetCellAlpha());
        }

        public void SetValues(string title, string units, List<float> values)
        {
            lblTitle.Text = title;
            lblUnits.Text = units;
            var arrFoot = values;
            // numberOfItems is kept equal to the new list's count, because the snap after a drag
            // caps its position with it.
            numberOfItems = arrFoot.Count;
            adapter.Items = arrFoot;
            adapter.NotifyDataSetChanged();

        }

        private RecyclerView.ViewHolder CreateViewHolder(ViewGroup parent, int viewType, Action<int> onClick)
        {
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.HorizontalDialCell, null);
            // Tapping any cell raises ViewClick without passing its position or value.
            HorizontalDialViewHolder holder = new HorizontalDialViewHolder(view, (pos) =>
            {
                ViewClick?.Invoke(this, EventArgs.Empty);
            });
            return holder;
        }

        private bool CompareFloat(float x, float y)
        {
            var small = 0.0001f;
            // The bounds are strict, so values exactly 0.0001 apart do not match.
            return y < x + small && y > x - small;
        }

        private void GetView(RecyclerView.ViewHolder holder, float item, int position, int viewType)
        {
            HorizontalDialViewHolder mHolder = holder as HorizontalDialViewHolder;
            // Uses CustomDisplayText when it is set, otherwise the float's default string.
            mHolder.lblValue.Text = CustomDisplayText?.Invoke(item) ?? item.ToString();
        }
    }

}

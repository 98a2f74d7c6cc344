/*
 * Builds a vertical scrolling dial out of a RecyclerView of 20dp cells, drawn as labels or tick
 * marks. The list is padded so the first and last values can reach the middle, and the cell
 * nearest the vertical centre is the selected value. Each scroll step recomputes that centre cell,
 * raises ItemSelected when it changes, and fades and narrows cells by their distance from the
 * centre. When a touch-driven scroll settles, the nearest cell is snapped into place. Callers fill
 * the dial with SetValues and move it with SetSelection, whose flag lets a programmatic move skip
 * the next change event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using ME.Grantland.Widget;

namespace Melvalio.Android
{
	public class DialView : RelativeLayout
	{
		private RecyclerView lvDial;
		private AutofitTextView lblTitle;
		private AutofitTextView lblUnits;
		private TextView lblCurrentValue;
		private ImageView imgDialIcon;
		/// <summary>
		/// Starts empty; SetValues swaps in the real values, and every index lookup in the scroll
		/// handlers and SetSelection goes through its Items.
		/// </summary>
		private GenericRecylerViewAdapter<float> adapter = null;
		LayoutInflater inflator;
		/// <summary>
		/// Count of the current values, used to clamp the snap position; SetValues keeps it in step
		/// with Items.
		/// </summary>
		int numberOfItems = 0;
		/// <summary>
		/// Value under the centre of the dial, updated on every scroll step rather than only when
		/// scrolling stops.
		/// </summary>
		public float SelectedItem = 0;
		public EventHandler<float> ItemSelected;
		/// <summary>
		/// Last value the scroll handler saw; ItemSelected fires only when SelectedItem differs
		/// from it.
		/// </summary>
		float previousSelectedItem;
		int headerFooterhHeight;
		public EventHandler<EventArgs> ViewClick;
		/// <summary>
		/// Set by SetSelection; when false, the next change the scroll handler sees is not
		/// reported, and the flag then resets to true.
		/// </summary>
		bool fireChangeEvent = true;
		/// <summary>
		/// When set, formats values for both the cells and the current-value label; otherwise
		/// float.ToString is used.
		/// </summary>
		public Func<float, string> CustomDisplayText;
		public bool IsOclock = false;
		public bool IsDisabled;

		public DialView(Context context) : base(context)
		{
			Initailize();
		}
		public DialView(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
			Initailize();
		}
		public DialView(Context context, IAttributeSet set)
			: base(context, set)
		{
			Initailize();
		}
		public DialView(Context context, IAttributeSet set, int defStyleAttr)
			: base(context, set, defStyleAttr)
		{
			Initailize();
		}
		/// <summary>
		/// All four constructors end here, so the inflated layout, adapter and listeners exist
		/// however the view is created, including inflation from XML.
		/// </summary>
		private void Initailize()
		{
			inflator = LayoutInflater.From(this.Context);
			var view = inflator.Inflate(Resource.Layout.DialView, null);
			view.LayoutParameters = new RelativeLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
			lvDial = view.FindViewById<RecyclerView>(Resource.Id.rv_dial);
			lblTitle = view.FindViewById<AutofitTextView>(Resource.Id.lbl_title);
			lblUnits = view.FindViewById<AutofitTextView>(Resource.Id.lbl_units);
			imgDialIcon = view.FindViewById<ImageView>(Resource.Id.img_icon);
			lblCurrentValue = view.FindViewById<TextView>(Resource.Id.lbl_value);
			if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
			{
				lvDial.NestedScrollingEnabled = true;//Needed for Lollipop
			}
			lvDial.HasFixedSize = true;
			lblTitle.Text = "Distance";
			lblUnits.Text = "Yards";
			var range = new List<float>(Enumerable.Range(0, 10).Select(m => (float)m).ToList());
			numberOfItems = range.Count;
			// The view-type selector always returns 0, so every cell shares the one layout built
			// by CreateViewHolder and bound by GetView.
			adapter = new GenericRecylerViewAdapter<float>(new List<float>(), GetView, CreateViewHolder, (item, pos) => 0);
			var layoutManager = new LinearLayoutManagerSmooth(this.Context, (int)Orientation.Vertical);
			lvDial.SetLayoutManager(layoutManager);
			lvDial.SetAdapter(adapter);

			// Shared by both scroll callbacks. Only a user drag sets it, so only a drag, or a
			// fling that follows one through Settling, ends in a snap.
			bool scrolling = false;

			lvDial.AddOnScrollListener(new RecyclerViewScrollListener(() =>
			{
				View closestChild = null;
				var minDistance = float.MaxValue;

				// Cells are 20dp tall, so this approximates how many fit. For example, a 400px
				// list at density 2 gives 400/40 = 10 and checks children 0 to 10; GetChildAt
				// gives null past the attached children, and the null check skips them.
				var children = (int)Math.Ceiling(lvDial.Height / (20 * Resources.DisplayMetrics.Density));
				for (int i = 0; i <= children; i++)
				{
					var child = ((ViewGroup)lvDial).GetChildAt(i);
					if (child != null)
					{
						float childCenter = child.Top + (child.Bottom - child.Top) / 2.0f;
						var childDistanceFromCenter = Math.Abs(childCenter - lvDial.Height / 2);
						if (childDistanceFromCenter < minDistance)
						{
							minDistance = childDistanceFromCenter;
							closestChild = child;
						}
					}
				}
				int pos = ((LinearLayoutManager)lvDial.GetLayoutManager()).GetPosition(closestChild);
				SelectedItem = adapter.Items[pos];
				// Fires only on a real change of value; afterwards fireChangeEvent returns to
				// true, so a silent SetSelection suppresses just one change.
				if (this.previousSelectedItem != SelectedItem)
				{
					if (fireChangeEvent)
					{
						ItemSelected?.Invoke(this, SelectedItem);
					}
					fireChangeEvent = true;
				}
				previousSelectedItem = SelectedItem;

				// Fade and label are refreshed on every step so the look tracks the finger, not
				// only the final position.
				SetCellAlpha();
				lblCurrentValue.Text = CustomDisplayText?.Invoke(SelectedItem) ?? SelectedItem.ToString();
			}, state =>
			{
				var scrollState = (ScrollState)state;
				if (scrollState == ScrollState.Idle && scrolling)
				{
					scrolling = false;
					View closestChild = null;
					var minDistance = float.MaxValue;

					var children = (int)Math.Ceiling(lvDial.Height / (20 * Resources.DisplayMetrics.Density));
					for (int i = 0; i <= children; i++)
					{
						var child = ((ViewGroup)lvDial).GetChildAt(i);
						if (child != null)
						{
							float childCenter = child.Top + (child.Bottom - child.Top) / 2.0f;
							var childDistanceFromCenter = Math.Abs(childCenter - lvDial.Height / 2);
							if (childDistanceFromCenter < minDistance)
							{
								minDistance = childDistanceFromCenter;
								closestChild = child;
							}
						}
					}
					int _pos = ((LinearLayoutManager)lvDial.GetLayoutManager()).GetPosition(closestChild);
					var position = Math.Min(_pos, numberOfItems);
					layoutManager.ScrollToPositionWithOffset(position, 0);


				}
				else if (scrollState == ScrollState.TouchScroll)
				{
					// Scrolls started from code never pass through TouchScroll, so they are not
					// re-snapped.
					scrolling = true;
				}
			}));
			// Posted so the first scroll and alpha pass run after the list has laid out children;
			// before layout GetChildAt finds none.
			lvDial.Post(() => layoutManager.ScrollToPositionWithOffset(0, 0));
			// go through all views to setup the initial alpha
			lvDial.Post(() => SetCellAlpha());

			lvDial.Focusable = false;
			AddView(view);
			// Padding of half the list height minus half a 20dp cell lets the first and last cells
			// sit centred. For example, 400px at density 2 gives 200 - 20 = 180px top and bottom.
			// It is recomputed on every layout change because it depends on the height.
			lvDial.LayoutChange += (sender, e) =>
			{
				var pages = lvDial.Height;
				var headerFooterhHeight = (int)((pages / 2) - (10 * Resources.DisplayMetrics.Density));
				lvDial.SetPadding(0, headerFooterhHeight, 0, headerFooterhHeight);
			};
		}
		/// <summary>
		/// Fades each visible cell by its distance d from the middle: a = 1 - d / (half height),
		/// remapped to 0.1 + 0.9a, so the centre cell is opaque and an edge cell sits at 0.1. The
		/// label's ScaleX becomes 0.8 + 0.2 times that alpha; with a = 0.5, alpha is 0.55 and
		/// ScaleX is 0.91. Every cell layout must contain lbl_label.
		/// </summary>
		private void SetCellAlpha()
		{
			var children = (int)Math.Ceiling(lvDial.Height / (20 * Resources.DisplayMetrics.Density));
			for (int i = 0; i <= children; i++)
			{
				var child = ((ViewGroup)lvDial).GetChildAt(i);
				if (child != null)
				{
					float childCenter = child.Top + (child.Bottom - child.Top) / 2.0f;
					var childDistanceFromCenter = Math.Abs(childCenter - lvDial.Height / 2);
					float alpha = 1.0f - childDistanceFromCenter / (lvDial.Height / 2);

					alpha = (float)(((1 - alpha) * 0.1f) + alpha);
					child.Alpha = alpha;
					child.FindViewById<TextView>(Resource.Id.lbl_label).ScaleX = (0.2f * alpha) + 0.8f;
				}
			}
		}
		/// <summary>
		/// Dims the icon, labels and list to 20% opacity and turns off nested scrolling on API 21+;
		/// passing false reverses both.
		/// </summary>
		public void SetDisabled(bool disabled)
		{
			IsDisabled = disabled;
			if (disabled)
			{
				imgDialIcon.Alpha = 0.2f;
				lblTitle.Alpha = 0.2f;
				lblUnits.Alpha = 0.2f;
				lblCurrentValue.Alpha = 0.2f;
				lvDial.Alpha = 0.2f;
				if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
				{
					lvDial.NestedScrollingEnabled = false;//Needed for Lollipop
				}
			}
			else
			{
				imgDialIcon.Alpha = 1.0f;
				lblTitle.Alpha = 1f;
				lblUnits.Alpha = 1f;
				lblCurrentValue.Alpha = 1f;
				lvDial.Alpha = 1f;
				if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
				{
					lvDial.NestedScrollingEnabled = true;//Needed for Lollipop
				}
			}


		}
		public void SetDialIconVisibility(ViewStates state)
		{
			imgDialIcon.Visibility = state;
		}
		/// <summary>
		/// Picks an index in three steps: an exact match; else an item within 0.0001 of the value
		/// rounded to a whole number; else the nearest item above -1. With items 0, 5, 10 and value
		/// 3.4 there is no exact match and 3 is absent, so 5 at index 1 is chosen. The resulting
		/// scroll events then update SelectedItem.
		/// </summary>
		public void SetSelection(float value, bool fireChangeEvent = true)
		{
			this.fireChangeEvent = fireChangeEvent;
			var pos = adapter.Items.IndexOf(value);
			if (pos <= -1) // If the value is not in the list! Find closest
			{
				pos = adapter.Items.FindIndex(m => CompareFloat(m, (float)Math.Round(value)));
				if (pos <= -1)
				{
					//If it still isn't there
					var closestdisance = 0f;
					var currentdistance = float.MaxValue;
					foreach (var test in adapter.Items.Where(m => m > -1))
					{
						if (Math.Abs(test - value) < currentdistance)
						{
							currentdistance = Math.Abs(test - value);
							closestdisance = test;
						}
					}
					pos = adapter.Items.IndexOf(closestdisance);
				}
			}
			lvDial.Post(() => (this.lvDial.GetLayoutManager() as LinearLayoutManager).ScrollToPositionWithOffset(pos, 0));
		}
		/// <summary>
		/// Replaces the values and count and redraws the cells; the scroll position and
		/// SelectedItem are not reset here.
		/// </summary>
		public void SetValues(string title, string units, List<float> values)
		{
			lblTitle.Text = title;
			lblUnits.Text = units;
			var items = values;
			numberOfItems = items.Count;
			adapter.Items = items;
			adapter.NotifyDataSetChanged();
		}
		/// <summary>
		/// Each cell is fixed at 20dp, the height the scroll, alpha and padding code assume.
		/// Tapping any cell raises ViewClick without a position.
		/// </summary>
		protected RecyclerView.ViewHolder CreateViewHolder(ViewGroup parent, int viewType, Action<int> onClick)
		{
			var itemView = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.DialViewCell, null);
			itemView.LayoutParameters = new RecyclerView.LayoutParams(LayoutParams.MatchParent, (int)(20 * Resources.DisplayMetrics.Density));
			var host = new DialCellViewHolder(itemView, pos =>
			{
				ViewClick?.Invoke(this, EventArgs.Empty);
			});
			return host;
		}
		/// <summary>
		/// Equality within ±0.0001, so SetSelection can match floats that differ only by rounding
		/// error.
		/// </summary>
		bool CompareFloat(float x, float y)
		{
			var tol = 0.0001f;
			return (y < x + tol && y > x - tol);
		}
		/// <summary>
		/// In normal mode the pattern repeats every five positions: 0 shows the label, 1 and 4 a
		/// long tick, 2 and 3 a short tick. In o'clock mode (position + 3) % 3 equals position % 3,
		/// so every third position from 0 shows the label and the rest a long tick.
		/// </summary>
		protected void GetView(RecyclerView.ViewHolder holder, float item, int position, int viewType)
		{
			var h = holder as DialCellViewHolder;
			h.lblValue.Text = CustomDisplayText?.Invoke(item) ?? item.ToString();
			if (IsOclock)
			{
				if (((position + 4 - 1) % 3) == 0)
				{
					h.lblValue.Visibility = ViewStates.Visible;
					h.rlShort.Visibility = ViewStates.Gone;
					h.rlLong.Visibility = ViewStates.Gone;
				}
				else
				{
					h.lblValue.Visibility = ViewStates.Gone;
					h.rlShort.Visibility = ViewStates.Gone;
					h.rlLong.Visibility = ViewStates.Visible;
				}
			}
			else
			{
				if (position % 5 == 0)
				{
					h.lblValue.Visibility = ViewStates.Visible;
					h.rlShort.Visibility = ViewStates.Gone;
					h.rlLong.Visibility = ViewStates.Gone;
				}
				else
				{
					h.lblValue.Visibility = ViewStates.Gone;
					h.rlShort.Visibility = ViewStates.Gone;
					h.rlLong.Visibility = ViewStates.Gone;
					if (position % 5 == 4 || position % 5 == 1)
					{
						h.rlShort.Visibility = ViewStates.Gone;
						h.rlLong.Visibility = ViewStates.Visible;
					}
					else
					{
						h.rlShort.Visibility = ViewStates.Visible;
						h.rlLong.Visibility = ViewStates.Gone;
					}
				}
			}
		}
	}
	/// <summary>
	/// Vertical layout manager whose smooth scrolls use TopSnappedSmoothScroller; SetScrollEnabled
	/// sets the flag that CanScrollHorizontally combines with the base result.
	/// </summary>
	public class LinearLayoutManagerSmooth : LinearLayoutManager
	{
		private bool _isScrollEnabled;

		public LinearLayoutManagerSmooth(Context context, int orientation) : base(context, orientation, false)
		{
			_isScrollEnabled = true;
		}

		public override void SmoothScrollToPosition(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, AndroidX.RecyclerView.Widget.RecyclerView.State state, int position)
		{
			var smoothScroller = new TopSnappedSmoothScroller(this, recyclerView.Context);
			smoothScroller.TargetPosition = position;
			StartSmoothScroll(smoothScroller);
		}

		public override bool CanScrollHorizontally()
		{
			return base.CanScrollHorizontally() && _isScrollEnabled;
		}

		public void SetScrollEnabled(bool enabled)
		{
			this._isScrollEnabled = enabled;
		}
	}

	/// <summary>
	/// Smooth scroller that stops with the target item aligned to the top edge, taking its scroll
	/// direction from the owning layout manager.
	/// </summary>
	public class TopSnappedSmoothScroller : LinearSmoothScroller
	{
		private readonly LinearLayoutManagerSmooth linearLayoutManager;

		public TopSnappedSmoothScroller(LinearLayoutManagerSmooth linearLayoutManager, Context context) : base(context)
		{
			this.linearLayoutManager = linearLayoutManager;
		}

		public override PointF ComputeScrollVectorForPosition(int targetPosition)
		{
			var value = linearLayoutManager.ComputeScrollVectorForPosition(targetPosition);
			return value;
		}

		protected override int VerticalSnapPreference
		{
			get
			{
				return SnapToStart;
			}
		}


	}
}

/*
 * Makes a RelativeLayout that is measured with its width constraint for both dimensions, so under
 * an exact width it lays out as a square.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Util;

namespace Melvalio.Android
{
	public class SquareRelativeLayout : RelativeLayout
	{
		#region Constructors
		public SquareRelativeLayout(Context context) : base(context) { }
		public SquareRelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public SquareRelativeLayout(Context context, IAttributeSet set) : base(context, set) { }
		public SquareRelativeLayout(Context context, IAttributeSet set, int defStyleAttr) : base(context, set, defStyleAttr) { }
		#endregion

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			// Passing widthMeasureSpec as the height spec makes the height follow the width's
			// constraint; the real height spec is ignored.
			base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
		}
	}
}

/*
 * Holds one dial cell's views, looked up once when created, and forwards row taps to a callback
 * with the cell's current adapter position.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace Melvalio.Android
{
    public class DialCellViewHolder : RecyclerView.ViewHolder
    {
        public View ItemView { get; set; }
        public TextView lblValue { get; set; }
        public RelativeLayout rlShort { get; set; }
        public RelativeLayout rlLong { get; set; }

        public DialCellViewHolder(View itemView, Action<int> OnClick) : base(itemView)
        {
            // The position is read at tap time, so a recycled holder reports its current row; a
            // null callback ignores taps.
            itemView.Click += (sender, e) => OnClick?.Invoke(base.AdapterPosition);


            ItemView = itemView;

            lblValue = itemView.FindViewById<TextView>(Resource.Id.lblValue);
            rlShort = itemView.FindViewById<RelativeLayout>(Resource.Id.rlShort);
            rlLong = itemView.FindViewById<RelativeLayout>(Resource.Id.rlLong);
            (itemView as ViewGroup).SetViewFont();

        }
    }
}

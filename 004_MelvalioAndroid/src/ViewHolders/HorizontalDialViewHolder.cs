/*
 * Holds one horizontal dial item and applies the app font to its layout. A click reports the
 * item's adapter position, read at click time so it stays correct after the list shifts.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android.ViewHolders
{
    public class HorizontalDialViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public View ItemView { get; set; }
        public TextView lblValue { get; set; }

        public HorizontalDialViewHolder(View itemView, Action<int> OnClick) : base(itemView)
        {
            itemView.Click += (sender, e) => OnClick?.Invoke(AdapterPosition);

            ItemView = itemView;

            lblValue = itemView.FindViewById<TextView>(Resource.Id.lblValue);

            (itemView as ViewGroup).SetViewFont();
        }
    }
}

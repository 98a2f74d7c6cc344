/*
 * Holds one range card item with the same title, image, remove button and position-reporting
 * clicks as HudViewHolder, plus a default icon.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android.ViewHolders
{
    public class RangeCardViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public View ItemView { get; set; }
        public ImageButton btnRemove { get; set; }
        public ImageView imgImage { get; set; }
        public TextView lblTitle { get; set; }

        public RangeCardViewHolder(View itemView, Action<int> OnClick, Action<int> removeClicked) : base(itemView)
        {
            itemView.Click += (sender, e) => OnClick?.Invoke(AdapterPosition);

            btnRemove = itemView.FindViewById<ImageButton>(Resource.Id.btnRemove);
            lblTitle = itemView.FindViewById<TextView>(Resource.Id.lblTitle);

            btnRemove.Click += (sender, e) => removeClicked?.Invoke(AdapterPosition);
            imgImage = itemView.FindViewById<ImageView>(Resource.Id.imgTargetImage);

            ItemView = itemView;

            // This runs once per holder, not once per bind, so a recycled holder keeps whatever
            // image was set on it later.
            imgImage.SetImageResource(Resource.Drawable.icon_target_add);

            (itemView as ViewGroup).SetViewFont();
        }
    }
}

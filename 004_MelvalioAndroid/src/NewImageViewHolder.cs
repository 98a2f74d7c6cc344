/*
 * Holds one RecyclerView row, applies the app font to its views and reports taps to an optional
 * callback with the row's current adapter position.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Graphics;
using Melvalio.Shared;
using Android.Views;
using Android.Graphics.Drawables;
using Java.Lang;

namespace Melvalio.Android
{
	public class NewImageViewHolder : RecyclerView.ViewHolder
	{
		public View ItemView { get; set; }

		public NewImageViewHolder(View itemView, Action<int> OnClick) : base(itemView)
		{
			itemView.Click += (sender, e) => OnClick?.Invoke(AdapterPosition);
		    this.ItemView = itemView;
		    (itemView as ViewGroup).SetViewFont();
		}
	}


}

/*
 * Recycler view holder for an image item: it keeps the item view and its ImageView, reports clicks
 * as the holder's adapter position to a callback, and applies the view font to the item's
 * children.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using FFImageLoading;
using Melvalio.Shared;
using SixLabors.ImageSharp.Processing;
using FFImageLoading.Drawables;
using Android.Provider;
using Melvalio.Shared.Models;

namespace Melvalio.Android
{
    public class ResultImageViewHolder : RecyclerView.ViewHolder
    {
        public View ItemView { get; set; }
        public ImageView ImgImage { get; set; }

        public ResultImageViewHolder(View itemView, Action<int> OnClick) : base(itemView)
        {
            // AdapterPosition is read at click time, so a recycled holder reports its current
            // position; a null callback ignores the click.
            itemView.Click += (sender, e) => OnClick?.Invoke(AdapterPosition);
            ImgImage = itemView.FindViewById<ImageView>(Resource.Id.imgImage);
            ItemView = itemView;
            (itemView as ViewGroup).SetViewFont();
        }
    }
}

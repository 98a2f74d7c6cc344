/*
 * Adapts a list to a RecyclerView by handing each adapter callback to a function the caller passes
 * in: view types come from the item and its position, holders are created per view type, and
 * binding gets the holder, its item, the position and the holder's view type. Items is read on
 * each call, so ItemCount and binding follow whatever list it holds at the time.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Melvalio.Android
{
	/// <summary>
	/// RecyclerView adapter over a list: the caller creates and binds the view holders.
	/// </summary>
	public class GenericRecylerViewAdapter<T> : RecyclerView.Adapter
	{
		private readonly Action<RecyclerView.ViewHolder, T, int, int> _bindViewHolder;
		private readonly Func<ViewGroup, int, Action<int>, RecyclerView.ViewHolder> _createViewHolder;
		private readonly Func<T, int, int> _getItemViewType;

		public List<T> Items { get; set; }

		public event EventHandler<int> ItemClick;

		public GenericRecylerViewAdapter(List<T> items, Action<RecyclerView.ViewHolder, T, int, int> bindViewHolder, Func<ViewGroup, int, Action<int>, RecyclerView.ViewHolder> createViewHolder, Func<T, int, int> getItemViewType)
		{
			Items = items;
			_bindViewHolder = bindViewHolder;
			_createViewHolder = createViewHolder;
			_getItemViewType = getItemViewType;
		}

		public override int ItemCount => Items.Count;

		public override int GetItemViewType(int position)
		{
			return _getItemViewType(Items[position], position);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// Each new holder gets a callback to call with a position, which raises ItemClick with
			// this adapter as the sender.
			return _createViewHolder(parent, viewType, position => ItemClick?.Invoke(this, position));
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			_bindViewHolder(holder, Items[position], position, holder.ItemViewType);
		}
	}
}

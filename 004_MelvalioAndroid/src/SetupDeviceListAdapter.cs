/*
 * A generic list adapter that hands row creation to callbacks supplied by the caller, and shows
 * one placeholder row when the list is empty. The constructor stores the same list object in both
 * items and allItems. Count, IsEnabled, GetItemViewType and GetView all branch on items.Count ==
 * 0. With NoContentEnabled set, an empty list reports one disabled row, which GetView draws as a
 * centred grey TextView.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.Runtime;
using Android.App;
using Android.Graphics;

namespace Melvalio.Android
{
	public class CustomListAdapter<T> : BaseAdapter<T>
	{
		public Func<T, int, View, ViewGroup, View> GetViewCallback;
		public Func<T, int, View, ViewGroup, View> GetDropDownViewCallback;
		/// <summary>
		/// The returned type index must be below ViewTypesCount.
		/// </summary>
		public Func<T, int, int> GetViewType;
		public List<T> allItems = new List<T>();
		public List<T> items = new List<T>();
		public string NoContentText;
		public Color NoContentColor;
		public bool NoContentEnabled;

		/// <summary>
		/// Raise this whenever GetViewType can return more than one type.
		/// </summary>
		public int ViewTypesCount = 1;

		public List<double> Times = new List<double>(); 

		public CustomListAdapter (List<T> stuff, Func<T, int, View, ViewGroup, View> getViewCallback = null, Func<T,int,int> getViewType = null, Func<T, int, View, ViewGroup, View> getDropDownViewCallback = null)
		{
			items = stuff;
			allItems = stuff;
			GetViewCallback = getViewCallback;
			GetDropDownViewCallback = getDropDownViewCallback;
			GetViewType = getViewType;
			NoContentColor = new Color (180, 180, 180);
			NoContentText = "No content here";
			NoContentEnabled = true;
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		public T GetItemAtPosition(int position)
		{
			return items [position];
		}

		public override T this[int position]
		{
			get { return items[position]; }
		}

		/// <summary>
		/// An empty list reports 1 row while the placeholder is enabled and 0 rows when it is
		/// disabled.
		/// </summary>
		public override int Count => items.Count == 0 && NoContentEnabled ? 1 : items.Count;

		public override int ViewTypeCount => ViewTypesCount;

		public override bool IsEnabled (int position)
		{
			if (items.Count == 0)
			{
				return false;
			}
			return true;
		}

		public override int GetItemViewType (int position)
		{
			if (items.Count == 0)
			{
				return 0;
			}
			else if (GetViewType != null)
			{
				return GetViewType (items [position], position);
			}
			else
			{
				return 0;
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (GetViewCallback == null)
			{
				// The check runs before the empty-list branch, so even an empty list needs a
				// callback.
				throw new Exception ("GetViewCallback cannot be null");
			}
			if (items.Count == 0)
			{
				var v = new TextView (Application.Context);
				v.SetTextColor (NoContentColor);
				v.Text = NoContentText;
				v.TextSize = 15;
				v.Gravity = GravityFlags.Center;
				v.SetBackgroundColor (new Color (0, 0, 0, 0));
				// -1 fills the parent's width. The height is 40 scaled by display density, so a
				// density of 2.0 gives 80 pixels.
				v.LayoutParameters = new AbsListView.LayoutParams (-1, (int)(40 * Application.Context.Resources.DisplayMetrics.Density));
				return v;
			}
			// A recycled TextView is discarded so the placeholder is never passed to the callback.
			// This also discards any TextView the callback itself had returned earlier.
			if (convertView is TextView)
				convertView = null;
			var view = GetViewCallback (items [position], position, convertView, parent);
			return view;
		}

		public override View GetDropDownView (int position, View convertView, ViewGroup parent)
		{
			// Without a drop-down callback, or when the list is empty, the base adapter's
			// drop-down view is used.
			if (GetDropDownViewCallback == null || items.Count == 0)
			{
				return base.GetDropDownView (position, convertView, parent);
			}
			var view = GetDropDownViewCallback (items [position], position, convertView, parent);
			return view;
		}
	}
}

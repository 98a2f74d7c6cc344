/*
 * Shows a two-level filter dialog. The first level lists the groupings from
 * BulletFilterHelper.BcGroupings. Tapping a grouping refills the same list with the cartridges
 * that have ammunition in that grouping. Tapping a cartridge passes the grouping and cartridge id
 * to the callback and closes the dialog, while the Clear button passes two nulls. One adapter is
 * reused for both levels, and _showingGroups tells the shared click handler which level is on
 * screen. ShowFilter must run first, because it assigns lblTitle, which both list methods use.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Square.Picasso;

namespace Melvalio.Android.Helpers
{
	public class AmmoFilterHelper
	{
		private string _grouping, _cartridgeId;
		private CustomListAdapter<BulletFilterItem> _filterAdapter;
		/// <summary>
		/// True while groupings are listed; the item click handler reads it to decide whether a tap
		/// drills down to cartridges or finishes the filter.
		/// </summary>
		private bool _showingGroups = false;
		private BaseActivity _context;
		private Action<string, string> _filtered;
		
		TextView lblTitle { get; set; } 
		
		public AmmoFilterHelper(BaseActivity activity, Action<string, string> filtered)
		{
			_context = activity;
			_filtered = filtered;
		}
		
		/// <summary>
		/// Row factory for the adapter. It styles a newly inflated row once: arrow, tag and
		/// selection hidden, white book typeface, no background. A recycled row only gets its title
		/// reset, so the styling carries over on reuse.
		/// </summary>
		View GetFilterView(BulletFilterItem item, int position, View convertView, ViewGroup parent)
		{
			var view = convertView;
			if (view == null)
			{
				view = _context.LayoutInflater.Inflate(Resource.Layout.cell_bullet_filter, null);
				view.FindViewById<ImageView>(Resource.Id.imgArrow).Visibility = ViewStates.Gone;
				view.FindViewById<TextView>(Resource.Id.lblTitle).Typeface = ActivityExtensions.AvenirBook;
				view.FindViewById<TextView>(Resource.Id.lblTitle).SetTextColor(global::Android.Graphics.Color.White);
				view.FindViewById<RelativeLayout>(Resource.Id.layoutSelected).Visibility = ViewStates.Gone;
				view.Background = null; //Clear background drawable
				view.FindViewById<TextView>(Resource.Id.lblTag).Visibility = ViewStates.Gone;
			}
			view.FindViewById<TextView>(Resource.Id.lblTitle).Text = item.Name;
			return view;
		}
		
		void ShowBcGroupings(ListView lvFilters) {
			lblTitle.Visibility = ViewStates.Visible; //Show title and subtitle
			_grouping = "";
			_showingGroups = true;
			
			var groupings = BulletFilterHelper.BcGroupings.Select(m => new BulletFilterItem {
				Id = m,
				Name = m
			}).ToList();
			
			// A new ListView from a later ShowFilter call has no adapter, so a new one is built;
			// otherwise the existing adapter is refilled below.
			if (_filterAdapter == null || lvFilters.Adapter == null) 
			{
				_filterAdapter = new CustomListAdapter<BulletFilterItem>(groupings, GetFilterView);
				lvFilters.Adapter = _filterAdapter;
			}
			
			_filterAdapter.items = groupings;
			_filterAdapter.NotifyDataSetChanged();
		}
		
		/// <summary>
		/// Loads all ammunition and all cartridges, then keeps only cartridges that at least one
		/// ammunition in the current grouping points to, sorted by Sort and then Name.
		/// </summary>
		async void ShowCartridges(ListView lvFilters) {
			_showingGroups = false;
			var db = BaseActivity.Ammunitions;
			var data = await db.ToListAsync();
			// For example, with _grouping set to "A", only ammunition whose Grouping equals "A" is
			// kept, and its CartridgeId values decide which cartridges appear.
			var ammo = data.Where(m => m.Grouping == _grouping).ToList();
			
			var db2 = BaseActivity.Cartridges;
			var data2 = await db2.ToListAsync();
			var items = data2.Where(m => ammo.Any(a => a.CartridgeId == m.Id))
				.OrderBy(m => m.Sort).ThenBy(m => m.Name)
				.Select(m => new BulletFilterItem {
					Id = m.Id,
					Name = m.Name
				}).ToList();
			
			if (_filterAdapter == null || lvFilters.Adapter == null) {
				_filterAdapter = new CustomListAdapter<BulletFilterItem>(items, GetFilterView);
				lvFilters.Adapter = _filterAdapter;
			}
			
			_filterAdapter.items = items;
			_filterAdapter.NotifyDataSetChanged();
			lblTitle.Visibility = ViewStates.Gone; //Hide title and subtitle
		}

		public void ShowFilter() 
		{
			View view = _context.LayoutInflater.Inflate(Resource.Layout.dialog_search_ammo, null);
			ListView lvFilters = view.FindViewById<ListView>(Resource.Id.lvFilters);
			lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
			
			ShowBcGroupings(lvFilters);
			
			var dialog = new global::Android.App.AlertDialog.Builder((_context)).SetView(view)
				.SetNegativeButton("Cancel", (s, e2) => {
					//don't do anything
				})
				.SetPositiveButton("Clear", (s, e2) => {
					_filtered(null, null);
				})
				.Create();
			
			lvFilters.ItemClick += (o, args) => 
			{
				// Position indexes whatever list the adapter holds now, either groupings or
				// cartridges, which is why _showingGroups is checked next.
				var item = _filterAdapter.items[args.Position];
				if (_showingGroups) 
				{
					//Show cartridges that have this grouping
					_grouping = item.Id;
					ShowCartridges(lvFilters);
				} 
				else
				{
					_cartridgeId = item.Id;
					// The callback receives the grouping chosen at the first level together with
					// the cartridge id chosen here.
					_filtered(_grouping, _cartridgeId);
					dialog.Dismiss();
				}
			};
			
			dialog.Show();
		}
	}
}

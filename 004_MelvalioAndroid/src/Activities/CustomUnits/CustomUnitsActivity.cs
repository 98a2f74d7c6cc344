/*
 * Lists unit settings with their current unit. Tapping a row lets the user pick another unit in
 * ListSelectionActivity. The pick goes to ConvertToNewUnit, and the list is rebuilt from GetUnits
 * so it shows the stored state after conversion. Subclasses override these two hooks to reuse the
 * screen for another set of units, as CustomImpactUnitsActivity does for impact units.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Shared.Helpers;

namespace Melvalio.Android.Activities.CustomUnits
{
	/// <summary>
	/// The user's environmental units (pressure, temperature, altitude, wind speed): tapping one picks a new unit,
	/// and the stored values are converted to it (EnvironmentalUnitsHelper). Always returns Result.Ok so callers re-read the units.
	/// </summary>
	[Activity(Label = "CustomUnitsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class CustomUnitsActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public ListView lvSelection { get; set; }
		CustomListAdapter<EnvironmentalUnit> adapter;
		EnvironmentalUnit selectedUnit;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.CustomUnitsActivity);
			this.PopulateViewProperties();
			SetResult(Result.Ok, new Intent());

			btnBack.Click += (sender, e) => Finish();
			lvSelection.ItemClick += (sender, e) =>
			{
				// This is kept so OnActivityResult knows which setting the returned option belongs
				// to.
				selectedUnit = adapter.items[e.Position];
				var intent = new Intent(this, typeof(ListSelectionActivity));
				intent.PutExtra("Option", selectedUnit.StringValue);
				intent.PutExtra("Options", selectedUnit.Values.Select(m => m.DisplayName).ToArray());
				StartActivityForResult(intent, 1);
			};
			ShowUnits();
		}

		/// <summary>
		/// This is a hook for subclasses; the base builds the environmental units anew on each
		/// call.
		/// </summary>
		protected virtual List<EnvironmentalUnit> GetUnits() => new EnvironmentalUnitsHelper().GetInupts();

		/// <summary>
		/// Here newValue is the enum value of the chosen unit, not its position in the list.
		/// </summary>
		protected virtual void ConvertToNewUnit(EnvironmentalUnit unit, int newValue) => new EnvironmentalUnitsHelper().ConvertToNewUnit(unit, newValue);

		void ShowUnits()
		{
			adapter = new CustomListAdapter<EnvironmentalUnit>(GetUnits(), GetView);
			lvSelection.Adapter = adapter;
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode == Result.Ok && requestCode == 1)
			{
				var option = data.GetStringExtra("Option");
				// The returned display name is mapped back to its value; First throws if none
				// matches.
				ConvertToNewUnit(selectedUnit, selectedUnit.Values.First(m => m.DisplayName == option).Value);
				// A new adapter is built from GetUnits, so the row shows the unit as it is after
				// conversion.
				ShowUnits();
			}
		}

		View GetView(EnvironmentalUnit item, int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.Inflate(Resource.Layout.UnitCell, null);
			view.FindViewById<TextView>(Resource.Id.lblTitle).Text = item.Title;
			view.FindViewById<TextView>(Resource.Id.lblValue).Text = item.StringValue;
			return view;
		}
	}
}

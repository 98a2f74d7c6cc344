/*
 * Edits one positive length and its unit, both kept in Preferences under keys chosen by the
 * caller. The unit is picked in ListSelectionActivity by display name and mapped back to its enum
 * value. Save writes both keys and returns Result.Ok, while Back leaves the stored values
 * unchanged.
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
using Microsoft.Maui.Storage;

namespace Melvalio.Android.Activities.CustomImpactLocationUnits
{
	/// <summary>
	/// A length of the group analysis (distance to target, reference distance): its value and unit are saved under
	/// the preference keys "ValueKey" and "UnitsKey"; "UnitEnumsToUse" limits the units (GroupAnalysisHelper).
	/// </summary>
	[Activity(Label = "CustomImpactLocationUnitsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class CustomImpactLocationUnitsActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public EditText txtValue { get; set; }
		public TextView lblUnits { get; set; }
		public Button btnSave { get; set; }
		List<EnumValue> units;
		string valueKey, unitsKey;
		int unit;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.CustomImpactLocationUnitsActivity);
			this.PopulateViewProperties();

			units = GroupAnalysisHelper.GetUnitEnumsOrDefault(Intent.GetIntArrayExtra("UnitEnumsToUse"));
			valueKey = Intent.GetStringExtra("ValueKey");
			unitsKey = Intent.GetStringExtra("UnitsKey");
			// With nothing stored, the first allowed unit is the default.
			unit = Preferences.Get(unitsKey, units[0].Value);
			// With nothing stored, the value shown is 1.
			txtValue.Text = Preferences.Get(valueKey, 1f).ToString();
			// The label is null if the stored unit is not one of the allowed units.
			lblUnits.Text = units.FirstOrDefault(m => m.Value == unit)?.DisplayName;

			btnBack.Click += (sender, e) => Finish();
			lblUnits.Click += (sender, e) =>
			{
				var intent = new Intent(this, typeof(ListSelectionActivity));
				intent.PutExtra("Option", lblUnits.Text);
				intent.PutExtra("Options", units.Select(m => m.DisplayName).ToArray());
				// Request code 1 is the one OnActivityResult checks.
				StartActivityForResult(intent, 1);
			};
			btnSave.Click += (sender, e) =>
			{
				// Input such as "0", "-2" or "abc" is ignored, and the screen stays open.
				if (!float.TryParse(txtValue.Text, out var value) || value <= 0)
					return;
				Preferences.Set(valueKey, value);
				Preferences.Set(unitsKey, unit);
				SetResult(Result.Ok, new Intent());
				Finish();
			};
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode == Result.Ok && requestCode == 1)
			{
				lblUnits.Text = data.GetStringExtra("Option");
				// The returned display name must match one of the units, or First throws.
				unit = units.First(m => m.DisplayName == lblUnits.Text).Value;
			}
		}
	}
}

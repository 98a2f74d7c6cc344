using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;

namespace Melvalio.Android.Activities.CustomImpactUnits
{
	/// <summary>
	/// The units of the impact height and windage (ImpactUnitsHelper); a change converts the stored impact at "Distance"
	/// between the "InputUnits"/"OutputUnits" the caller passes.
	/// </summary>
	[Activity(Label = "CustomImpactUnitsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class CustomImpactUnitsActivity : CustomUnits.CustomUnitsActivity
	{
		readonly ImpactUnitsHelper helper = new ImpactUnitsHelper();

		protected override List<EnvironmentalUnit> GetUnits() => helper.GetInupts()
			.Select(m => new EnvironmentalUnit(m.Key, m.Title, m.Values.First(v => v.Value == (int)m.Value).DisplayName, m.Values)).ToList();

		protected override void ConvertToNewUnit(EnvironmentalUnit unit, int newValue)
		{
			helper.ConvertToNewUnit(helper.GetInupts().First(m => m.Key == unit.Key), (ResultsIn)newValue,
				(UnitOfMeasure)Intent.GetIntExtra("InputUnits", 0), (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0), Intent.GetFloatExtra("Distance", 0));
		}
	}
}

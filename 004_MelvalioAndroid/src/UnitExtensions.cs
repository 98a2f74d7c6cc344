/*
 * Wraps shared unit helpers as extension methods so that screens can call them on the value
 * itself; each one only forwards its arguments and returns the helper's result.
 */
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;

namespace Melvalio.Android
{
	/// <summary>
	/// The extension forms the screens call of 007's unit helpers.
	/// </summary>
	public static class UnitExtensions
	{
		public static string FromDegreesToHoursMinute(this float angle) => DialAngleUnitHelper.FromDegreesToHoursMinute(angle);

		public static float ConvertInchesToMillimetersIfRequired(this float inches, UnitOfMeasure units) => ObnoliaMath.ConvertInchesToMillimetersIfRequired(inches, units);

		public static string GetDisplayName(this ResultsIn resultsIn) => ResultsInHelper.GetDisplayName(resultsIn);

		public static string GetDisplayName(this TargetSpeedUnits units) => MovingTargetUnitsHelper.GetDisplayName(units);
	}
}

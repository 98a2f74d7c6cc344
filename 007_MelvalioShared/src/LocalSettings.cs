/*
 * Reads and writes the app's persisted settings through MAUI Preferences, turns stored values into
 * calculation inputs and keeps them consistent when unit systems change. Scalar inputs live under
 * individual keys. Favorite sort dates, saved HUDs, the HUD selection state and range cards are
 * kept as JSON lists through PreferencesHelper. Get4DOFInputFromStorage and GetBallisticsInput
 * build inputs from those keys and pass wind, altitude, pressure and temperature through
 * CorrectCustomUnitVariables, which converts them from the user's chosen display units.
 * ConvertSavedValues rewrites stored values when the input or output system changes, and each
 * change to a list reads the whole list, edits it and writes it back.
 */
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Linq;
using UnitsNet;
using UnitsNet.Units;
using PressureUnit = Melvalio.Shared.Helpers.PressureUnit;

namespace Melvalio.Shared
{
	/// <summary>
	/// Nearly all members are static and share no in-memory state: every call goes back to
	/// Preferences, so two calls see each other's writes only through storage.
	/// </summary>
	public class LocalSettings
	{
		public const string OfflineMode = "OfflineMode";
		public const string OfflineModeManual = "OfflineModeManual";

		#region Restore Default Inputs

		/// <summary>
		/// Overwrites 13 stored inputs with the defaults for the current InputUnits, falling back
		/// to English when that key is unset. Humidity, wind direction, shooting angle, the
		/// earth-effect keys and the HUD lists are left untouched.
		/// </summary>
		public static void RestoreDefaultInputs()
		{
			var units = (UnitOfMeasure) Preferences.Get("InputUnits", (int) UnitOfMeasure.English);
			Preferences.Set("WindSpeed", InputNames.WindSpeedDefault(units));
			Preferences.Set("Altitude", InputNames.AltitudeDefault(units));
			Preferences.Set("Pressure", InputNames.PressureDefault(units));
			Preferences.Set("Temperature", InputNames.TemperatureDefault(units));
			Preferences.Set("MVelocity", InputNames.MVelocityDefault(units));
			Preferences.Set("MaxRange", InputNames.MaxRangeDefault(units));
			Preferences.Set("ZeroRange", InputNames.ZeroRangeDefault(units));
			Preferences.Set("SightHeight", InputNames.SightHeightDefault(units));
			Preferences.Set("Distance", InputNames.DistanceDefault(units));
			Preferences.Set("Interval", InputNames.IntervalDefault(units));
			Preferences.Set("BoreDiameter", InputNames.BoreDiameterDefault(units));
			Preferences.Set("BaselineTemperature", InputNames.BaselineTemperatureDefault(units));
			Preferences.Set("BarrelTwist", InputNames.BarrelTwistDefault(units));
		}

		#endregion

		/// <summary>
		/// Convenience overload with no bullet and no favorite, so units come from Preferences and
		/// the BulletInput tables keep their defaults.
		/// </summary>
		public static FourDofInput Get4DOFInputFromStorage()
		{
			return Get4DOFInputFromStorage(null, null);
		}

		/// <summary>
		/// Builds a complete 4DOF input from stored preferences, optionally overlaid with a
		/// bullet's aerodynamic tables and a favorite's unit choices and sensitivity factor. The
		/// order of steps matters: units are resolved first because every default depends on them,
		/// and environmental values are converted before AdjustForSensitivityFactor reads
		/// AirTemperature.
		/// </summary>
		public static FourDofInput Get4DOFInputFromStorage(Bullet bullet, Favorite favorite, UnitOfMeasure? overridenOutputUnits = null)
		{
			var fourDofInput = new FourDofInput();
			// A favorite's own InputUnits and OutputUnits take precedence over the global
			// preference keys, so a favorite computes in the units it was saved with.
			var units = (UnitOfMeasure) (favorite == null
				? Preferences.Get("InputUnits", (int) UnitOfMeasure.English)
				: favorite!.InputUnits);
			var outputUnits = overridenOutputUnits ?? (UnitOfMeasure) (favorite == null
				? Preferences.Get("OutputUnits", (int) UnitOfMeasure.English)
				: favorite!.OutputUnits);
			// The solver options are one-based, so the enum value is shifted by one.
			// Get4DOFInputFromRangeCard reads option 1 back as English and any other value as
			// Metric.
			fourDofInput.UserInput.UnitsOption = (int) units + 1;
			fourDofInput.UserInput.RangeUnitsOption = (int) outputUnits + 1;
			// Option 2 means a stored zero angle is used instead of a zero range.
			// AdjustForZeroRangeOption acts only on 2, so this must be set before it is called.
			fourDofInput.UserInput.ZeroRangeOption = Preferences.Get("UseZeroAngle", false) ? 2 : 1;

			fourDofInput = AdjustForZeroRangeOption(fourDofInput, Preferences.Get("ZeroAngle", 0f));

			// The third argument is true when there is no bullet or when the bullet is one of the
			// G1 or G7 drag models. Only ZeroRangeMin is taken from this object here.
			var inputs =
				new Inputs(
					units,
					outputUnits,
					bullet == null || (bullet?.Name == "G1" || bullet?.Name == "G7"));

			fourDofInput.UserInput.Humidity = Preferences.Get("Humidity", 50f);
			fourDofInput.UserInput.Interval = Preferences.Get("Interval", InputNames.IntervalDefault(units));
			fourDofInput.UserInput.MaximumRange = Preferences.Get("MaxRange", InputNames.MaxRangeDefault(units));
			fourDofInput.UserInput.MuzzleVelocity = Preferences.Get("MVelocity", InputNames.MVelocityDefault(units));
			fourDofInput.UserInput.ShootingAngle = Preferences.Get("ShootingAngle", 0f);
			fourDofInput.UserInput.SightHeight = Preferences.Get("SightHeight", InputNames.SightHeightDefault(units));
			// Raises a stored zero range that falls below the minimum for these units. For
			// example, a stored 0 becomes ZeroRangeMin.
			fourDofInput.UserInput.ZeroRange =
				Math.Max(inputs.ZeroRangeMin,
					Preferences.Get("ZeroRange", InputNames.ZeroRangeDefault(units)));
			// Wind speed, altitude, pressure and temperature are stored in the user's display
			// units and are converted here into the calculation system. The returned object is a
			// copy, so it is reassigned.
			fourDofInput = CorrectCustomUnitVariables(fourDofInput, units,
				Preferences.Get("WindSpeed", InputNames.WindSpeedDefault(units)),
				Preferences.Get("Altitude", InputNames.AltitudeDefault(units)),
				Preferences.Get("Pressure", InputNames.PressureDefault(units)),
				Preferences.Get("Temperature", InputNames.TemperatureDefault(units)));

			// Caps the wind angle at 359 degrees.
			fourDofInput.UserInput.WindAngle = Math.Min(359, Preferences.Get("WindDirection", 90f));
			fourDofInput.UserInput.Distance = Preferences.Get("Distance", InputNames.DistanceDefault(units));
			// Only the zero range is converted when the caller forces different output units. The
			// other range values keep the stored output system.
			if (overridenOutputUnits != null)
			{
				var outputUnitValue = favorite == null
					? Preferences.Get("OutputUnits", (int) UnitOfMeasure.English)
					: favorite!.OutputUnits;
				if (overridenOutputUnits != (UnitOfMeasure) outputUnitValue)
				{
					// For example, with stored output English and an override of Metric, a zero
					// range of 100 yards becomes 91.44 m before ConvertValue clamps it to the
					// metric ZeroRange limits.
					fourDofInput.UserInput.ZeroRange =
						ConvertValue("ZeroRange", fourDofInput.UserInput.ZeroRange, (UnitOfMeasure) overridenOutputUnits);
				}
			}

			// Makes the trajectory reach at least the target distance. With MaxRange 500 and
			// Distance 800, MaximumRange becomes 800.
			fourDofInput.UserInput.MaximumRange =
				Math.Max(fourDofInput.UserInput.MaximumRange, fourDofInput.UserInput.Distance);
			// When EarthEffects is off, latitude and azimuth are forced to 0 even if values are
			// stored, so stale settings cannot affect the result.
			fourDofInput.UserInput.CoriolisOption = Preferences.Get("EarthEffects", false) ? 1 : 0;
			fourDofInput.UserInput.EarthLatitude = Preferences.Get("EarthEffects", false)
				? Preferences.Get("Latitude", 0f)
				: 0f;
			fourDofInput.UserInput.ShootingAzimuth = Preferences.Get("EarthEffects", false)
				? Preferences.Get("AzimuthOfFire", 0f)
				: 0f;

			// Without a bullet, BulletInput and ProjectileWeight keep whatever FourDofInput
			// initialises them to.
			if (bullet != null)
			{
				fourDofInput.UserInput.ProjectileWeight = (float) bullet.Weight;
				fourDofInput.BulletInput.AxialInertia = (float) bullet.AxialInertia;
				fourDofInput.BulletInput.RefDiameter = (float) bullet.ReferenceDiameter;
				fourDofInput.BulletInput.CGPosition = (float) bullet.CgPosition;
				fourDofInput.BulletInput.GyroStableMinTwist = (float) bullet.GyroStableMinTwist;
				fourDofInput.BulletInput.TransInertia = (float) bullet.TransverseInertia;
				// Each coefficient table is a JSON float array on the bullet. ToFloatArray appends
				// a trailing 0, so all tables grow by one element.
				fourDofInput.BulletInput.MachNo = ToFloatArray(bullet.MachNumber);
				fourDofInput.BulletInput.CX0 = ToFloatArray(bullet.ZeroYawDrag);
				fourDofInput.BulletInput.CX2 = ToFloatArray(bullet.YawDrag);
				fourDofInput.BulletInput.CNa = ToFloatArray(bullet.NormalForce);
				fourDofInput.BulletInput.CYpa = ToFloatArray(bullet.MagnusForce);
				fourDofInput.BulletInput.Cma = ToFloatArray(bullet.PitchingMomemnt);
				fourDofInput.BulletInput.Cmq = ToFloatArray(bullet.PitchDampingMoment);
				fourDofInput.BulletInput.Clp = ToFloatArray(bullet.RollDampingMoment);
				fourDofInput.BulletInput.Cnp00 = ToFloatArray(bullet.MagnusMoment0);
				fourDofInput.BulletInput.Cnp01 = ToFloatArray(bullet.MagnusMoment1);
				fourDofInput.BulletInput.Cnp02 = ToFloatArray(bullet.MagnusMoment2);
				fourDofInput.BulletInput.Cnp03 = ToFloatArray(bullet.MagnusMoment3);
				fourDofInput.BulletInput.Cnp04 = ToFloatArray(bullet.MagnusMoment4);
				fourDofInput.BulletInput.Cnp05 = ToFloatArray(bullet.MagnusMoment5);
				fourDofInput.BulletInput.Cnp75 = ToFloatArray(bullet.MagnusMoment75);
				fourDofInput.BulletInput.Cnp10 = ToFloatArray(bullet.MagnusMoment10);
			}

			#region User gun find and replace if necessary

			// Left-hand twist is encoded only by sign. A stored twist of 10 is passed as -10.
			var leftHandTwist = Preferences.Get("LeftHandTwist", false);
			fourDofInput.UserInput.GunBarrelTwist =
				Preferences.Get("BarrelTwist", InputNames.BarrelTwistDefault(units));
			if (leftHandTwist)
			{
				fourDofInput.UserInput.GunBarrelTwist *= -1;
			}

			fourDofInput.UserInput.AxialForceFormFactor = Preferences.Get("AxialFormFactor", 1f);
			fourDofInput.UserInput.GunBoreDiameter =
				Preferences.Get("BoreDiameter", InputNames.BoreDiameterDefault(units));

			#endregion

			// Must run after CorrectCustomUnitVariables, because the adjustment compares
			// AirTemperature in the calculation units with the favorite's baseline temperature.
			fourDofInput = AdjustForSensitivityFactor(fourDofInput, favorite);
			// this a correction for a bug when the user wind it up to the end (359.) then back to 0. and the text should display like 0. instead of 359.
			fourDofInput.UserInput.WindAngle = fourDofInput.UserInput.WindAngle >= 359.5f ? 0f :fourDofInput.UserInput.WindAngle;
			// The moving-target settings are copied without conversion. TargetSpeedUnits travels
			// with the speed so the consumer can interpret it.
			fourDofInput.LeadInput.LeadEnabled = Preferences.Get("MovingTargetsEnabled", false);
			fourDofInput.LeadInput.TargetSpeed = Preferences.Get("TargetSpeed", 0f);
			fourDofInput.LeadInput.TargetSpeedUnits = (UnitOfMeasure)Preferences.Get("TargetSpeedUnits", (int)UnitOfMeasure.English);
			fourDofInput.LeadInput.TargetDirection = Preferences.Get("TargetDirection", 90f);
			return fourDofInput;
		}

		/// <summary>
		/// Starts from the stored inputs, then replaces distance, wind, angles and moving-target
		/// settings with those of one range card target. The card and the target must both exist,
		/// because target is dereferenced without a check.
		/// </summary>
		public static FourDofInput Get4DOFInputFromRangeCard(Bullet bullet, Favorite favorite, string rangeCardId, string targetId)
		{
			var fourDofInput = Get4DOFInputFromStorage(bullet, favorite);
			var target = GetTarget(rangeCardId, targetId);
			fourDofInput.UserInput.Distance = target.Distance;
			// MaximumRange is set equal to the target distance, so the trajectory stops at the
			// target and does not use the stored maximum.
			fourDofInput.UserInput.MaximumRange = target.Distance;

			var input = fourDofInput;
			// Only the wind speed needs unit conversion. Zeros are passed for the other three
			// values and only WindSpeed is copied back from the converted copy, so those zeros
			// never reach fourDofInput.
			var correctedInput = CorrectCustomUnitVariables(
				input,
				input.UserInput.UnitsOption == 1 ? UnitOfMeasure.English : UnitOfMeasure.Metric,
				(float) target.WindSpeed,
				0f,
				0f,
				0f);
			fourDofInput.UserInput.WindSpeed = correctedInput.UserInput.WindSpeed;
			fourDofInput.UserInput.WindAngle = target.WindDirection;
			fourDofInput.UserInput.ShootingAngle = target.ShootingAngle;
			fourDofInput.UserInput.ShootingAzimuth = target.AzimuthOfFire;
			fourDofInput.LeadInput.LeadEnabled = target.MovingTargetsEnabled;
			fourDofInput.LeadInput.TargetDirection = target.TargetDirection;
			fourDofInput.LeadInput.TargetSpeed = target.TargetSpeed;
			fourDofInput.LeadInput.TargetSpeedUnits = target.TargetSpeedUnits;
			return fourDofInput;
		}

		// we need the date stored in prefs because if it's saved at the database level it will cause a cascade of conflict and will reset favorites list
		public DateTime? GetFavoriteOrder(Favorite favorite)
		{
			// The sort dates are kept as one JSON list under FavoritesSort. A missing key yields
			// an empty list, so an unknown favorite returns null.
			var sortingList =
				PreferencesHelper.GetJson<System.Collections.Generic.List<FavoriteSort>>("FavoritesSort", "[]");
			var model = sortingList.FirstOrDefault(m => m.FavoriteId == favorite.Id);
			return model?.Date;
		}

		/// <summary>
		/// Upserts the favorite's sort entry with the current UTC time, adding a new entry if none
		/// exists, then rewrites the whole list.
		/// </summary>
		public void SaveFavoriteOrder(Favorite favorite)
		{
			var sortingList =
				PreferencesHelper.GetJson<System.Collections.Generic.List<FavoriteSort>>("FavoritesSort", "[]");
			var model = sortingList.FirstOrDefault(m => m.FavoriteId == favorite.Id);
			if (model == null)
			{
				model = new FavoriteSort {FavoriteId = favorite.Id};
				sortingList.Add(model);
			}

			model.Date = DateTime.UtcNow;
			PreferencesHelper.SetJson("FavoritesSort", sortingList);
		}

		/// <summary>
		/// Converts one named stored value into the target system and clamps it with that system's
		/// limits and precision from Inputs. A Metric target assumes the value is English, and any
		/// other target assumes it is metric. Titles not listed below come back unchanged.
		/// </summary>
		public static float ConvertValue(string title, float value, UnitOfMeasure toUnit)
		{
			Inputs? inputs;


			inputs = new Inputs(toUnit, toUnit, false);
			// Each title selects a unit pair. For example, BarrelTwist 10 inches becomes 254 mm
			// before clamping, and Temperature 59 °F becomes 15 °C.
			if (toUnit == UnitOfMeasure.Metric)
			{
				if (title == "Altitude")
				{
					return (float) Length.FromFeet(value).Meters.Clamp(inputs.AltitudeMin, inputs.AltitudeMax,
						inputs.AltitudePrecision);
				}

				if (title == "BarrelTwist")
				{
					return (float) Length.FromInches(value).Millimeters.Clamp(inputs.BarrelTwistMin, inputs.BarrelTwistMax,
						inputs.BarrelTwistPrecision);
				}

				if (title == "BoreDiameter")
				{
					return (float) Length.FromInches(value).Millimeters.Clamp(inputs.BoreDiamterMin,
						inputs.BoreDiamterMax, inputs.BoreDiamterPrecision);
				}

				if (title == "MVelocity")
				{
					return (float) Speed.FromFeetPerSecond(value).MetersPerSecond.Clamp(inputs.MuzzleVelocityMin,
						inputs.MuzzleVelocityMax, inputs.MuzzleVelocityPrecision);
				}

				if (title == "Pressure")
				{
					return (float) Length.FromInches(value).Millimeters.Clamp(inputs.PressureMin, inputs.PressureMax,
						inputs.PressurePrecision);
				}

				if (title == "SightHeight")
				{
					return (float) Length.FromInches(value).Centimeters.Clamp(inputs.SightHeightMin, inputs.SightHeightMax,
						inputs.SightHeightPrecision);
				}

				if (title == "Temperature")
				{
					return (float) Temperature.FromDegreesFahrenheit(value).DegreesCelsius.Clamp(inputs.TemperatureMin,
						inputs.TemperatureMax, inputs.TemperaturePrecision);
				}

				if (title == "WindSpeed")
				{
					return (float) Speed.FromMilesPerHour(value).KilometersPerHour.Clamp(inputs.WindSpeedMin,
						inputs.WindSpeedMax, inputs.WindSpeedPrecision);
				}

				// Distance shares the MaxRange limits and precision, so a converted distance can
				// never exceed the maximum range bounds.
				if (title == "Distance")
				{
					return (float) Length.FromYards(value).Meters.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax,
						inputs.MaxRangePrecision);
				}

				if (title == "ZeroRange")
				{
					return (float) Length.FromYards(value).Meters.Clamp(inputs.ZeroRangeMin, inputs.ZeroRangeMax,
						inputs.ZeroRangePrecision);
				}
			}
			else
			{
				// This branch is the reverse direction. For example, MVelocity 850 m/s becomes
				// about 2788.7 ft/s, then is clamped to the English muzzle-velocity limits.
				if (title == "Altitude")
				{
					return (float) Length.FromMeters(value).Feet.Clamp(inputs.AltitudeMin, inputs.AltitudeMax,
						inputs.AltitudePrecision);
				}

				if (title == "BarrelTwist")
				{
					return (float) Length.FromMillimeters(value).Inches.Clamp(inputs.BarrelTwistMin, inputs.BarrelTwistMax,
						inputs.BarrelTwistPrecision);
				}

				if (title == "BoreDiameter")
				{
					return (float) Length.FromMillimeters(value).Inches.Clamp(inputs.BoreDiamterMin, inputs.BoreDiamterMax,
						inputs.BoreDiamterPrecision);
				}

				if (title == "MVelocity")
				{
					return (float) Speed.FromMetersPerSecond(value).FeetPerSecond.Clamp(inputs.MuzzleVelocityMin,
						inputs.MuzzleVelocityMax, inputs.MuzzleVelocityPrecision);
				}

				if (title == "Pressure")
				{
					return (float) Length.FromMillimeters(value).Inches.Clamp(inputs.PressureMin, inputs.PressureMax,
						inputs.PressurePrecision);
				}

				if (title == "SightHeight")
				{
					return (float) Length.FromCentimeters(value).Inches.Clamp(inputs.SightHeightMin, inputs.SightHeightMax,
						inputs.SightHeightPrecision);
				}

				if (title == "Temperature")
				{
					return (float) Temperature.FromDegreesCelsius(value).DegreesFahrenheit.Clamp(inputs.TemperatureMin,
						inputs.TemperatureMax, inputs.TemperaturePrecision);
				}

				if (title == "WindSpeed")
				{
					return (float) Speed.FromKilometersPerHour(value).MilesPerHour.Clamp(inputs.WindSpeedMin,
						inputs.WindSpeedMax, inputs.WindSpeedPrecision);
				}

				if (title == "Distance")
				{
					return (float) Length.FromMeters(value).Yards.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax,
						inputs.MaxRangePrecision);
				}

				if (title == "ZeroRange")
				{
					return (float) Length.FromMeters(value).Yards.Clamp(inputs.ZeroRangeMin, inputs.ZeroRangeMax,
						inputs.ZeroRangePrecision);
				}
			}


			return value;
		}

		/// <summary>
		/// Returns a deep copy made by a JSON round trip, so the caller's object is never mutated.
		/// The copy's wind, altitude, pressure and temperature come from the user's display units
		/// (the User*Unit preferences) in the calculation system: km/h, m, mmHg and °C for Metric,
		/// or mph, ft, inHg and °F otherwise.
		/// </summary>
		public static FourDofInput CorrectCustomUnitVariables(FourDofInput fourDofInput, UnitOfMeasure units,
			float windSpeed,
			float altitude, float pressure, float temperature)
		{
			var input = JsonConvert.DeserializeObject<FourDofInput>(JsonConvert.SerializeObject(fourDofInput));
			// An unset preference means mph. For example, a Metric calculation receiving 10 mph
			// stores about 16.09 km/h.
			var userWindSpeedUnit = (SpeedUnit) Preferences.Get("UserWindSpeedUnit", (int) SpeedUnit.MilePerHour);
			if (units == UnitOfMeasure.Metric)
			{
				input.UserInput.WindSpeed =
					(float) Speed.From(windSpeed, userWindSpeedUnit).As(SpeedUnit.KilometerPerHour);
			}
			else
			{
				input.UserInput.WindSpeed =
					(float) Speed.From(windSpeed, userWindSpeedUnit).As(SpeedUnit.MilePerHour);
			}

			var userAltitudeUnit = (LengthUnit) Preferences.Get("UserAltitudeUnit", (int) LengthUnit.Foot);
			if (units == UnitOfMeasure.Metric)
			{
				input.UserInput.Altitude =
					(float) Length.From(altitude, userAltitudeUnit).As(LengthUnit.Meter);
			}
			else
			{
				input.UserInput.Altitude =
					(float) Length.From(altitude, userAltitudeUnit).As(LengthUnit.Foot);
			}

			// The default for an unset pressure unit is enum value 0 of the app's own
			// PressureUnit, not the UnitsNet type. The alias at the top of the file selects it.
			var userPressureUnit = (PressureUnit) Preferences.Get("UserPressureUnit", 0);
			if (units == UnitOfMeasure.Metric)
			{
				input.UserInput.AirPressure =
					(float) PressureConversion
						.From(pressure, userPressureUnit)
						.As(PressureUnit.MmHG);
			}
			else
			{
				input.UserInput.AirPressure =
					(float) PressureConversion
						.From(pressure, userPressureUnit)
						.As(PressureUnit.InHG);
			}

			var userTemperatureUnit = (TemperatureUnit) Preferences.Get("UserTemperatureUnit", (int) TemperatureUnit.DegreeFahrenheit);
			if (units == UnitOfMeasure.Metric)
			{
				input.UserInput.AirTemperature =
					(float) Temperature.From(temperature, userTemperatureUnit)
						.As(TemperatureUnit.DegreeCelsius);
			}
			else
			{
				input.UserInput.AirTemperature =
					(float) Temperature.From(temperature, userTemperatureUnit)
						.As(TemperatureUnit.DegreeFahrenheit);
			}


			return input;
		}

		/// <summary>
		/// Same conversion as the FourDofInput overload, applied to a JSON copy of a
		/// BallisticsInput. Metric pressure is converted to Mbar here rather than mmHg, so the two
		/// overloads are not interchangeable for pressure.
		/// </summary>
		public static BallisticsInput CorrectCustomUnitVariables(BallisticsInput input, UnitOfMeasure units,
			float windSpeed,
			float altitude, float pressure, float temperature)
		{
			var localInput = JsonConvert.DeserializeObject<BallisticsInput>(JsonConvert.SerializeObject(input));
			var userWindSpeedUnit = (SpeedUnit) Preferences.Get("UserWindSpeedUnit", (int) SpeedUnit.MilePerHour);
			if (units == UnitOfMeasure.Metric)
			{
				localInput.WindSpeed =
					(float) Speed.From(windSpeed, userWindSpeedUnit).As(SpeedUnit.KilometerPerHour);
			}
			else
			{
				localInput.WindSpeed =
					(float) Speed.From(windSpeed, userWindSpeedUnit).As(SpeedUnit.MilePerHour);
			}

			var userAltitudeUnit = (LengthUnit) Preferences.Get("UserAltitudeUnit", (int) LengthUnit.Foot);
			if (units == UnitOfMeasure.Metric)
			{
				localInput.Altitude =
					(float) Length.From(altitude, userAltitudeUnit).As(LengthUnit.Meter);
			}
			else
			{
				localInput.Altitude =
					(float) Length.From(altitude, userAltitudeUnit).As(LengthUnit.Foot);
			}

			var userPressureUnit = (PressureUnit) Preferences.Get("UserPressureUnit", 0);
			if (units == UnitOfMeasure.Metric)
			{
				localInput.Pressure =
					(float) PressureConversion
						.From(pressure, userPressureUnit)
						.As(PressureUnit.Mbar);
			}
			else
			{
				localInput.Pressure =
					(float) PressureConversion
						.From(pressure, userPressureUnit)
						.As(PressureUnit.InHG);
			}

			var userTemperatureUnit = (TemperatureUnit) Preferences.Get("UserTemperatureUnit", (int) TemperatureUnit.DegreeFahrenheit);
			if (units == UnitOfMeasure.Metric)
			{
				localInput.Temperature =
					(float) Temperature.From(temperature, userTemperatureUnit)
						.As(TemperatureUnit.DegreeCelsius);
			}
			else
			{
				localInput.Temperature =
					(float) Temperature.From(temperature, userTemperatureUnit)
						.As(TemperatureUnit.DegreeFahrenheit);
			}


			return localInput;
		}

		/// <summary>
		/// Converts a device reading from the units the device reports into the user's display
		/// units, so the values can be stored under the normal keys. This mutates data in place and
		/// returns the same instance.
		/// </summary>
		public static BleData ConvertCustomUnits(BleData data, SpeedUnit windSpeedUnit, LengthUnit altitudeUnit,
			PressureUnit pressureUnit, TemperatureUnit temperatureUnit)
		{
			var userWindSpeedUnit = (SpeedUnit) Preferences.Get("UserWindSpeedUnit", (int) SpeedUnit.MilePerHour);
			data.WindSpeed = (float) Speed.From(data.WindSpeed, windSpeedUnit).As(userWindSpeedUnit);
			var userAltitudeUnit = (LengthUnit) Preferences.Get("UserAltitudeUnit", (int) LengthUnit.Foot);
			data.Altitude = (float) UnitsNet.Length.From(data.Altitude, altitudeUnit).As(userAltitudeUnit);
			var userPressureUnit = (PressureUnit) Preferences.Get("UserPressureUnit", 0);
			data.Pressure = (float) PressureConversion.From(data.Pressure, pressureUnit).As(userPressureUnit);
			var userTemperatureUnit = (TemperatureUnit) Preferences.Get("UserTemperatureUnit", (int) TemperatureUnit.DegreeFahrenheit);
			data.Temperature = (float) Temperature.From(data.Temperature, temperatureUnit).As(userTemperatureUnit);
			return data;
		}

		/// <summary>
		/// Converts the stored zero angle from degrees to radians only when option 2 is active. For
		/// example, 0.5° becomes about 0.008727 rad. Otherwise QEatZeroRange is left as it was.
		/// </summary>
		public static FourDofInput AdjustForZeroRangeOption(FourDofInput fourDofInput, float zeroAngle)
		{
			if (fourDofInput.UserInput.ZeroRangeOption == 2)
			{
				fourDofInput.UserInput.QEatZeroRange = (float) Angle.FromDegrees(zeroAngle).Radians;
			}

			return fourDofInput;
		}

		/// <summary>
		/// Adjusts muzzle velocity by the temperature difference times the favorite's sensitivity
		/// factor, rounded to a whole number away from zero. For example, 80° against a 59°
		/// baseline with factor 1.5 gives 31.5, which rounds to 32. With a null favorite or no
		/// factor, nothing changes.
		/// </summary>
		public static FourDofInput AdjustForSensitivityFactor(FourDofInput fourDofInput, Favorite favorite)
		{
			if (favorite != null && favorite.HasSensitivityFactor)
			{
				double sensitivityFactor = favorite.SensitivityFactor;
				double baselineTemperature = favorite.BaselineTemperature;
				int adjustment = (int)Math.Round((fourDofInput.UserInput.AirTemperature - baselineTemperature) * sensitivityFactor, 0, MidpointRounding.AwayFromZero);
				fourDofInput.UserInput.MuzzleVelocity += adjustment;
			}

			return fourDofInput;
		}

		/// <summary>
		/// Builds the input for the standard drag-function calculator. Defaults come from the
		/// isStandard variants of the InputNames helpers, and output metricness follows the
		/// override or the stored OutputUnits.
		/// </summary>
		public static BallisticsInput GetBallisticsInput(UnitOfMeasure units, UnitOfMeasure? overridenOutputUnits = null)
		{
			var input = new BallisticsInput
			{
				IsMetric = units == UnitOfMeasure.Metric,
				IsOutputMetric = (overridenOutputUnits ?? (UnitOfMeasure) Preferences.Get("OutputUnits", (int) UnitOfMeasure.English)) == UnitOfMeasure.Metric,
				Altitude = Preferences.Get("Altitude", InputNames.AltitudeDefault(units, true)),
				Temperature = Preferences.Get("Temperature", InputNames.TemperatureDefault(units, true)),
				Humidity = Preferences.Get("Humidity", 50f),
				Interval = Preferences.Get("Interval", InputNames.IntervalDefault(units, true)),
				MaxRange = Preferences.Get("MaxRange", InputNames.MaxRangeDefault(units, true)),
				MuzzleVelocity = Preferences.Get("MVelocity", InputNames.MVelocityDefault(units, true)),
				ShootingAngle = Preferences.Get("ShootingAngle", 0f),
				SightHeight = Preferences.Get("SightHeight", InputNames.SightHeightDefault(units, true)),
				WindSpeed = Preferences.Get("WindSpeed", InputNames.WindSpeedDefault(units, true)),
				ZeroRange = Preferences.Get("ZeroRange", InputNames.ZeroRangeDefault(units, true)),
				Pressure = Preferences.Get("Pressure", InputNames.PressureDefault(units, true)),
				WindAngle = Preferences.Get("WindDirection", 90f),
				Distance = Preferences.Get("Distance", InputNames.DistanceDefault(units, true)),
				Weight = Preferences.Get("Weight", 75f),
				BallisticCoefficient = Preferences.Get("BallisticCoefficient", 0.500f),
				DragFunction = Preferences.Get("DragFunction", "G1")
			};

			// The four environmental fields set above are replaced here by values re-read from
			// storage and converted from the user's display units. Only the other fields of the
			// initializer reach the caller as read.
			return CorrectCustomUnitVariables(input, units,
				Preferences.Get("WindSpeed", InputNames.WindSpeedDefault(units)),
				Preferences.Get("Altitude", InputNames.AltitudeDefault(units)),
				Preferences.Get("Pressure", InputNames.PressureDefault(units)),
				Preferences.Get("Temperature", InputNames.TemperatureDefault(units)));
		}

		/// <summary>
		/// Parses a JSON float array and appends a trailing 0. A null string is treated as an empty
		/// array, so it yields a single-element array holding 0, and "[1.5,2]" yields [1.5, 2, 0].
		/// </summary>
		public static float[] ToFloatArray(string json)
		{
			var list = JsonConvert.DeserializeObject<System.Collections.Generic.List<float>>(json ?? "[]");
			list.Add(0);
			return list.ToArray();
		}

		/// <summary>
		/// Captures the current stored inputs into a new CalculationResult for saving. isStandard
		/// chooses which default set is used and which model-specific fields are filled. Creation
		/// and update times are both the current UTC time.
		/// </summary>
		public static CalculationResult GetNewCalculationResultFromStorage(bool isStandard, string gun, string optics,
			string bulletId, string name, string notes, ResultsIn resultsIn, UnitOfMeasure units, UnitOfMeasure outputUnits, Favorite? favorite)
		{
			var calculationResult = new CalculationResult();
			calculationResult.DateCreatedUtc = DateTime.UtcNow;
			calculationResult.FavoriteGun = gun;
			calculationResult.FavoriteOptics = optics;
			calculationResult.BulletId = bulletId;
			calculationResult.Name = name;
			calculationResult.Notes = notes;
			calculationResult.UpdatedAt = DateTimeOffset.UtcNow;
			calculationResult.OutputIsMetric = outputUnits == UnitOfMeasure.Metric;
			calculationResult.InputIsMetric = units == UnitOfMeasure.Metric;
			calculationResult.Alititude = (float)Preferences.Get("Altitude", InputNames.AltitudeDefault(units, isStandard))!;
			calculationResult.AxialFormFactor = (float)Preferences.Get("AxialFormFactor", 1f)!;
			calculationResult.MuzzleVelocity = (float)Preferences.Get("MVelocity", InputNames.MVelocityDefault(units, isStandard))!;
			calculationResult.MaxRange = (float)Preferences.Get("MaxRange", InputNames.MaxRangeDefault(units, isStandard))!;
			calculationResult.Interval = (float)Preferences.Get("Interval", InputNames.IntervalDefault(units, isStandard))!;
			calculationResult.ZeroRange = (float)Preferences.Get("ZeroRange", InputNames.ZeroRangeDefault(units, isStandard))!;
			calculationResult.SightHeight = (float)Preferences.Get("SightHeight", InputNames.SightHeightDefault(units, isStandard))!;
			calculationResult.ShootingAngle = (float)Preferences.Get("ShootingAngle", 0f)!;
			calculationResult.WindSpeed = (float)Preferences.Get("WindSpeed", InputNames.WindSpeedDefault(units, isStandard))!;
			calculationResult.WindAngle = (float)Preferences.Get("WindDirection", 90f)!;
			calculationResult.Pressure = (float)Preferences.Get("Pressure", InputNames.PressureDefault(units, isStandard))!;
			calculationResult.Temperature = (float)Preferences.Get("Temperature", InputNames.TemperatureDefault(units, isStandard))!;
			calculationResult.Humidity = (float)Preferences.Get("Humidity", 50f)!;
			calculationResult.BarrelTwist = (float)Preferences.Get("BarrelTwist", InputNames.BarrelTwistDefault(units))!;
			calculationResult.BoreDiameter = (float)Preferences.Get("BoreDiameter", InputNames.BoreDiameterDefault(units))!;
			calculationResult.Distance = (float)Preferences.Get("Distance", InputNames.DistanceDefault(units, isStandard))!;
			calculationResult.UseZeroAngle = (bool)Preferences.Get("UseZeroAngle", false)!;
			calculationResult.ResultsIn = (int)resultsIn;

			// Standard results carry drag function, weight and ballistic coefficient. 4DOF results
			// instead carry the earth-effect values, zeroed when EarthEffects is off, and the
			// favorite's sensitivity settings.
			if (isStandard)
			{
				calculationResult.DragFunction = (string)Preferences.Get("DragFunction", "G1")!;
				calculationResult.Weight = (float)Preferences.Get("Weight", 75f)!;
				calculationResult.BallisticCoefficient = (float)Preferences.Get("BallisticCoefficient", 0.500f)!;
			}
			else
			{
				calculationResult.Latitude = Preferences.Get("EarthEffects", false) ? (float)Preferences.Get("Latitude", 0f) : 0f;
				calculationResult.AzimuthOfFire = Preferences.Get("EarthEffects", false) ? (float)Preferences.Get("AzimuthOfFire", 0f) : 0f;


				if (favorite != null)
				{
					calculationResult.HasSensitivityFactor = favorite.HasSensitivityFactor;
					calculationResult.SensitivityFactor = favorite.SensitivityFactor;
					calculationResult.BaselineTemperature = favorite.BaselineTemperature;
				}
			}

			// Load details are copied only when the favorite has a custom load, whatever the
			// calculation type.
			if (favorite != null && favorite.HasCustomLoad)
			{
				calculationResult.BulletCase = favorite.Case;
				calculationResult.BulletPrimer = favorite.Primer;
				calculationResult.BulletPowder = favorite.Powder;
				calculationResult.BulletWeightText = favorite.Weight;
				calculationResult.BulletCartridgeOverallLength = favorite.CartridgeOverallLength;
			}

			// The signed-in user is read from the SsoUser JSON. When it is absent the result has a
			// null UserId.
			var json = PreferencesHelper.GetJson<Poco.Models.Users.MyInfoViewModel>("SsoUser", "");
			calculationResult.UserId = json?.Id;
			return calculationResult;
		}

		/// <summary>
		/// Stores both tokens and stamps both issue dates with the same current UTC time, formatted
		/// as a string by DateTime.ToString.
		/// </summary>
		public static void SaveLogin(AccessTokenResponse login)
		{
			Preferences.Set("AccessToken", login.access_token);
			Preferences.Set("RefreshToken", login.refresh_token);
			Preferences.Set("AccessTokenIssueDate", DateTime.UtcNow.ToString());
			Preferences.Set("RefreshTokenTokenIssueDate", DateTime.UtcNow.ToString());
		}

		/// <summary>
		/// Writes the fields a connected device reports as available into the normal input keys,
		/// without unit conversion. Environmental readings are also gated by per-sensor
		/// Meter*Enabled flags, which default to true. Range, elevation and azimuth have no such
		/// flag.
		/// </summary>
		public static void SaveDeviceValues(BleData data, UnitOfMeasure units)
		{
			if (data.IsRangeAvailable)
			{
				Preferences.Set("Distance", data.Range);
			}

			if (data.IsElevationAvailable)
			{
				Preferences.Set("ShootingAngle", data.Elevation);
			}

			if (data.IsAzimuthAvailable)
			{
				Preferences.Set("AzimuthOfFire", data.Azimuth);
			}

			var pressure = data.Pressure;
			var windSpeed = data.WindSpeed;
			var altitude = data.Altitude;
			var temperature = data.Temperature;
			if (data.IsAltitudeAvailable && Preferences.Get("MeterAltitudeEnabled", true))
			{
				Preferences.Set("Altitude", (float)altitude);
			}
			if (data.IsWindDirectionAvailable && Preferences.Get("MeterWindEnabled", true))
			{
				Preferences.Set("WindDirection", (float)data.WindDirection);
			}
			if (data.IsHumidityAvailable && Preferences.Get("MeterHumidityEnabled", true))
			{
				Preferences.Set("Humidity", (float)data.Humidity);
			}
			if (data.IsPressureAvailable && Preferences.Get("MeterPressureEnabled", true))
			{
				Preferences.Set("Pressure", (float)pressure);
			}
			if (data.IsTemperatureAvailable && Preferences.Get("MeterTempEnabled", true))
			{
				Preferences.Set("Temperature", (float)temperature);
			}
			if (data.IsWindSpeedAvailable && Preferences.Get("MeterWindSpeedEnabled", true))
			{
				// Wind speed is stored as a whole number, rounded away from zero, so 7.5 becomes 8
				// and 7.4 becomes 7.
				Preferences.Set("WindSpeed", (float)Math.Round((float)windSpeed, 0, MidpointRounding.AwayFromZero));
			}
		}

		/// <summary>
		/// Converts stored values when the input or output unit system changes. The previous
		/// systems come from SavedInputUnits and SavedOutputUnits, falling back to InputUnits and
		/// OutputUnits the first time. The markers are updated before converting, so a second call
		/// with the same destinations changes no stored value. Wind, altitude, pressure and
		/// temperature are not touched because they are converted at read time from the user's
		/// display units.
		/// </summary>
		public static void ConvertSavedValues(UnitOfMeasure destinationUnits, UnitOfMeasure outputDestinationUnits, bool isStandard)
		{
			var savedInputUnits = (UnitOfMeasure)Preferences.Get("SavedInputUnits",
						(int)Preferences.Get("InputUnits", (int)UnitOfMeasure.English));
			var savedOutputUnits = (UnitOfMeasure)Preferences.Get("SavedOutputUnits",
				(int)Preferences.Get("OutputUnits", (int)UnitOfMeasure.English));
			Preferences.Set("SavedOutputUnits", (int)outputDestinationUnits);
			Preferences.Set("SavedInputUnits", (int)destinationUnits);
			var inputs = new Inputs(destinationUnits, outputDestinationUnits, false);

			// Only the input-side values depend on the input system. Defaults are taken in the old
			// system so that a missing key still converts correctly.
			if (savedInputUnits != destinationUnits)
			{
				Preferences.Set("LastCalculationInputUnits", (int)destinationUnits);

				// input
				float barrelTwist = (float)Preferences.Get("BarrelTwist", InputNames.BarrelTwistDefault(savedInputUnits));
				float baselineTemperature = (float)Preferences.Get("BaselineTemperature", InputNames.BaselineTemperatureDefault(savedInputUnits));
				float boreDiameter = (float)Preferences.Get("BoreDiameter", InputNames.BoreDiameterDefault(savedInputUnits));
				float muzzleVelocity = (float)Preferences.Get("MVelocity", InputNames.MVelocityDefault(savedInputUnits, false));
				float sightHeight = (float)Preferences.Get("SightHeight", InputNames.SightHeightDefault(savedInputUnits, false));
				// For example, moving to Metric turns a muzzle velocity of 2800 ft/s into 853.44
				// m/s, which is then clamped by the metric Inputs limits.
				if (destinationUnits == UnitOfMeasure.Metric)
				{
					barrelTwist = (float)Length.FromInches(barrelTwist).Millimeters
						.Clamp(inputs.BarrelTwistMin, inputs.BarrelTwistMax, inputs.BarrelTwistPrecision);
					baselineTemperature = (float)Temperature.FromDegreesFahrenheit(baselineTemperature).DegreesCelsius
						.Clamp(inputs.TemperatureMin, inputs.TemperatureMax, inputs.TemperaturePrecision);
					boreDiameter = (float)Length.FromInches(boreDiameter).Millimeters
						.Clamp(inputs.BoreDiamterMin, inputs.BoreDiamterMax, inputs.BoreDiamterPrecision);
					muzzleVelocity = (float)Speed.FromFeetPerSecond(muzzleVelocity).MetersPerSecond
						.Clamp(inputs.MuzzleVelocityMin, inputs.MuzzleVelocityMax, inputs.MuzzleVelocityPrecision);
					sightHeight = (float)Length.FromInches(sightHeight).Centimeters
						.Clamp(inputs.SightHeightMin, inputs.SightHeightMax, inputs.SightHeightPrecision);

				}
				else
				{
					barrelTwist = (float)Length.FromMillimeters(barrelTwist).Inches
						.Clamp(inputs.BarrelTwistMin, inputs.BarrelTwistMax, inputs.BarrelTwistPrecision);
					baselineTemperature = (float)Temperature.FromDegreesCelsius(baselineTemperature).DegreesFahrenheit.
						Clamp(inputs.TemperatureMin, inputs.TemperatureMax, inputs.TemperaturePrecision);
					boreDiameter = (float)Length.FromMillimeters(boreDiameter).Inches
						.Clamp(inputs.BoreDiamterMin, inputs.BoreDiamterMax, inputs.BoreDiamterPrecision);
					muzzleVelocity = (float)Speed.FromMetersPerSecond(muzzleVelocity).FeetPerSecond
						.Clamp(inputs.MuzzleVelocityMin, inputs.MuzzleVelocityMax, inputs.MuzzleVelocityPrecision);
					sightHeight = (float)Length.FromCentimeters(sightHeight).Inches
						.Clamp(inputs.SightHeightMin, inputs.SightHeightMax, inputs.SightHeightPrecision);
				}
				Preferences.Set("BarrelTwist", barrelTwist);
				Preferences.Set("BaselineTemperature", baselineTemperature);
				Preferences.Set("BoreDiameter", boreDiameter);
				Preferences.Set("MVelocity", muzzleVelocity);
				Preferences.Set("SightHeight", sightHeight);
				// end input
			}

			// Range values follow the output system. Distance reuses the MaxRange limits. For
			// example, 1000 yards becomes 914.4 m.
			if (savedOutputUnits != outputDestinationUnits)
			{
				// output
				float distance = (float)Preferences.Get("Distance", InputNames.DistanceDefault(savedOutputUnits, false));
				float interval = (float)Preferences.Get("Interval", InputNames.IntervalDefault(savedOutputUnits, false));
				float maxRange = (float)Preferences.Get("MaxRange", InputNames.MaxRangeDefault(savedOutputUnits, false));
				float zeroRange = (float)Preferences.Get("ZeroRange", InputNames.ZeroRangeDefault(savedOutputUnits, false));
				if (outputDestinationUnits == UnitOfMeasure.Metric)
				{

					distance = (float)Length.FromYards(distance).Meters
						.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					interval = (float)Length.FromYards(interval).Meters
						.Clamp(inputs.IntervalMin, inputs.IntervalMax, inputs.IntervalPrecision);
					maxRange = (float)Length.FromYards(maxRange).Meters
						.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					zeroRange = (float)Length.FromYards(zeroRange).Meters
						.Clamp(inputs.ZeroRangeMin, inputs.ZeroRangeMax, inputs.ZeroRangePrecision);
				}
				else
				{
					distance = (float)Length.FromMeters(distance).Yards
						.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					interval = (float)Length.FromMeters(interval).Yards
						.Clamp(inputs.IntervalMin, inputs.IntervalMax, inputs.IntervalPrecision);
					maxRange = (float)Length.FromMeters(maxRange).Yards
						.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					zeroRange = (float)Length.FromMeters(zeroRange).Yards
						.Clamp(inputs.ZeroRangeMin, inputs.ZeroRangeMax, inputs.ZeroRangePrecision);
				}
				Preferences.Set("Interval", interval);
				Preferences.Set("MaxRange", maxRange);
				Preferences.Set("ZeroRange", zeroRange);
				Preferences.Set("Distance", distance);
				// end output
			}

			// HUD distances must follow the same output change, so the old output system is passed
			// on.
			ConvertHudSavedValues(destinationUnits, outputDestinationUnits, savedInputUnits, savedOutputUnits, isStandard, inputs);
		}

		/// <summary>
		/// Loads the HUD list for the current calculator type only, converts each HUD's distance if
		/// the output system changed, and writes each HUD back at its index. Every iteration
		/// re-reads and re-saves the whole list, and HUDs are written back even when nothing
		/// changed.
		/// </summary>
		private static void ConvertHudSavedValues(UnitOfMeasure destinationUnits, UnitOfMeasure outputDestinationUnits,
			UnitOfMeasure sourceUnits,
			UnitOfMeasure sourceOutputUnits, bool isStandard, Inputs inputs)
		{
			var huds = new System.Collections.Generic.List<BaseVariables>();
			if (isStandard)
			{
				huds.AddRange(GetBcHuds());
			}
			else
			{
				huds.AddRange(GetFourDofHuds());
			}

			for (var i = 0; i < huds.Count; i++)
			{
				var hud = huds[i];
				if (sourceOutputUnits != outputDestinationUnits)
				{
					if (outputDestinationUnits == UnitOfMeasure.Metric)
					{
						hud.Distance = (float)Length.FromYards(hud.Distance).Meters.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					}
					else
					{
						hud.Distance = (float)Length.FromMeters(hud.Distance).Yards.Clamp(inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
					}
				}

				if (isStandard)
				{
					UpdateBcHud(hud as SavedBcHud, i);
				}
				else
				{
					UpdateFourDofHud(hud as SavedFourDofHud, i);
				}
			}
		}

		/// <summary>
		/// Maps English to "Yards" and every other system to "Meters".
		/// </summary>
		public static string GetYardsOrMetersFromUnits(UnitOfMeasure units)
		{
			return units == UnitOfMeasure.English ? "Yards" : "Meters";
		}

		/// <summary>
		/// Maps English to "MPH" and every other system to "m/s".
		/// </summary>
		public static string GetMphOrMpsFromUnits(UnitOfMeasure units)
		{
			return units == UnitOfMeasure.English ? "MPH" : "m/s";
		}

		/// <summary>
		/// Returns the default whenever reading the key throws, rather than letting the exception
		/// reach the caller.
		/// </summary>
		public static float TryGetFloatFromStorage(string key, float defaultValue)
		{
			try
			{
				return Preferences.Get(key, defaultValue);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Returns the stored zero target distance in the requested output system, defaulting to
		/// 100. When no unit is stored, the default equals outputUnits, so no conversion happens. A
		/// converted value is truncated to an int: 100 m becomes 109.36 yards, which truncates to
		/// 109.
		/// </summary>
		public static float GetZeroTargetDistance(UnitOfMeasure outputUnits)
		{
			var distance = Preferences.Get("ZeroTargetDistance", 100f);
			var units = (UnitOfMeasure)Preferences.Get("ZeroTargetDistanceUnits", (int) outputUnits);
			if (units != outputUnits)
			{
				var currentUnit = (int)units == (int)UnitOfMeasure.English ? LengthUnit.Yard : LengthUnit.Meter;
				var outputTargetUnit = (int)outputUnits == (int)UnitOfMeasure.English ? LengthUnit.Yard : LengthUnit.Meter;
				distance = (int)UnitsNet.Length.From(distance, currentUnit).As(outputTargetUnit);
			}

			return distance;
		}

		/// <summary>
		/// Missing or unreadable JSON yields an empty list, so callers can always add to and index
		/// into the result.
		/// </summary>
		public static System.Collections.Generic.List<SavedBcHud> GetBcHuds()
		{
			try
			{
				return PreferencesHelper.GetJson<System.Collections.Generic.List<SavedBcHud>>("SavedBcHuds") ?? new System.Collections.Generic.List<SavedBcHud>();
			}
			catch
			{
				return new System.Collections.Generic.List<SavedBcHud>();
			}
		}

		public static System.Collections.Generic.List<SavedFourDofHud> GetFourDofHuds()
		{
			try
			{
				return PreferencesHelper.GetJson<System.Collections.Generic.List<SavedFourDofHud>>("SavedFourDofHuds") ?? new System.Collections.Generic.List<SavedFourDofHud>();
			}
			catch
			{
				return new System.Collections.Generic.List<SavedFourDofHud>();
			}
		}

		/// <summary>
		/// Appending the first HUD also sets the 4DOF selected index to 0, so GetCurrentHud finds
		/// it. The selection is saved before the list itself.
		/// </summary>
		public static void AddFourDofHud(SavedFourDofHud hud)
		{
			var list = GetFourDofHuds();
			list.Add(hud);
			if (list.Count == 1)
			{
				//first hud entry, make sure it is selected
				UpdateSelectedHudIndex(false, 0);
			}
			SaveFourDofHuds(list);
		}

		private static void SaveFourDofHuds(System.Collections.Generic.List<SavedFourDofHud> huds)
		{
			PreferencesHelper.SetJson("SavedFourDofHuds", huds);
		}

		/// <summary>
		/// Same as AddFourDofHud for the standard calculator's HUD list and selection index.
		/// </summary>
		public static void AddBcHud(SavedBcHud hud)
		{
			var list = GetBcHuds();
			list.Add(hud);
			if (list.Count == 1)
			{
				UpdateSelectedHudIndex(true, 0);
			}
			SaveBcHuds(list);
		}

		private static void SaveBcHuds(System.Collections.Generic.List<SavedBcHud> huds)
		{
			PreferencesHelper.SetJson("SavedBcHuds", huds);
		}

		/// <summary>
		/// Returns null for an index outside the list or when reading fails, instead of throwing.
		/// GetCurrentHud relies on this.
		/// </summary>
		public static SavedBcHud GetBcHud(int index)
		{
			try
			{
				return GetBcHuds()[index];
			}
			catch
			{
				return null;
			}
		}

		public static SavedFourDofHud GetFourDofHud(int index)
		{
			try
			{
				return GetFourDofHuds()[index];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns a fresh HudState when none is stored or the JSON cannot be read, so both
		/// selected indexes start at their default values.
		/// </summary>
		public static HudState GetHudState()
		{
			HudState hudState = null;
			try
			{
				hudState = PreferencesHelper.GetJson<HudState>("HudState") ?? new HudState();
			}
			catch
			{
				hudState = new HudState();
			}

			return hudState;
		}

		/// <summary>
		/// Changes only the selected index for the given calculator type and saves the whole state,
		/// so the other type's selection is kept.
		/// </summary>
		public static void UpdateSelectedHudIndex(bool isStandard, int index)
		{
			HudState hudState = GetHudState();
			(isStandard
				? (Action) (() => { hudState.BcHudSelectedIndex = index; })
				: () => { hudState.FourDofHudSelectedIndex = index; })();
			PreferencesHelper.SetJson("HudState", hudState);
		}

		/// <summary>
		/// Shifts the selection down when the removed HUD is at or before it, so the same HUD stays
		/// selected. For example, with 3 selected, removing 1 leaves 2. Removing index 0 while 0 is
		/// selected leaves -1, for which GetBcHud returns null. Any exception is swallowed and then
		/// nothing more is saved.
		/// </summary>
		public static void RemoveBcHudAt(int index)
		{
			try
			{
				var hudState = GetHudState();
				if (hudState.BcHudSelectedIndex >= index)
				{
					UpdateSelectedHudIndex(true, hudState.BcHudSelectedIndex - 1);
				}
				var huds = GetBcHuds();
				huds.RemoveAt(index);
				SaveBcHuds(huds);
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Same selection shift and removal as RemoveBcHudAt, applied to the 4DOF list and index.
		/// </summary>
		public static void RemoveFourDofHudAt(int index)
		{
			try
			{
				var hudState = GetHudState();
				if (hudState.FourDofHudSelectedIndex >= index)
				{
					UpdateSelectedHudIndex(false, hudState.FourDofHudSelectedIndex - 1);
				}
				var huds = GetFourDofHuds();
				huds.RemoveAt( index);
				SaveFourDofHuds(huds);
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Replaces the HUD at index and saves the list. An out-of-range index or any other failure
		/// is ignored and nothing is written.
		/// </summary>
		public static void UpdateBcHud(SavedBcHud hud, int index)
		{
			try
			{
				var huds = GetBcHuds();
				huds[index] = hud;
				SaveBcHuds(huds);
			}
			catch
			{
				// ignored
			}
		}

		public static void UpdateFourDofHud(SavedFourDofHud hud, int index)
		{
			try
			{
				var huds = GetFourDofHuds();
				huds[index] = hud;
				SaveFourDofHuds(huds);
			}
			catch
			{
				// ignored
			}
		}

		/// <summary>
		/// Each SaveHud* setter follows the same pattern: it loads the selected HUD for the
		/// calculator type, or a new object when none is selected, sets one field, and writes it
		/// back to the selected slot through UpdateHud.
		/// </summary>
		public static void SaveHudDistance(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.Distance = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudOutputUnits(bool isStandard, UnitOfMeasure value)
		{
			HudState? state = GetHudState();
			BaseVariables? hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.OutputUnits = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudWindSpeed(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.WindSpeed = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		/// <summary>
		/// Converts the saved wind speed of every HUD in both lists from the old unit to the new
		/// one and saves both lists. For example, 10 mph becomes about 16.09 km/h.
		/// </summary>
		public static void UpdateAllHudsWindSpeed(SpeedUnit oldUnit, SpeedUnit newUnit)
		{
			var huds = GetBcHuds();
			foreach (var savedBcHud in huds)
			{
				savedBcHud.WindSpeed = (float)Speed.From(savedBcHud.WindSpeed, oldUnit).As(newUnit);
			}
			SaveBcHuds(huds);

			var fourDofHuds = GetFourDofHuds();
			foreach (var savedFourDofHud in fourDofHuds)
			{
				savedFourDofHud.WindSpeed = (float)Speed.From(savedFourDofHud.WindSpeed, oldUnit).As(newUnit);
			}
			SaveFourDofHuds(fourDofHuds);
		}

		/// <summary>
		/// Same whole-list conversion for altitude. For example, 1000 ft becomes 304.8 m.
		/// </summary>
		public static void UpdateAllHudsAltitude(LengthUnit oldUnit, LengthUnit newUnit)
		{
			var huds = GetBcHuds();
			foreach (var savedBcHud in huds)
			{
				savedBcHud.Altitude = (float)Length.From(savedBcHud.Altitude, oldUnit).As(newUnit);
			}
			SaveBcHuds(huds);

			var fourDofHuds = GetFourDofHuds();
			foreach (var savedFourDofHud in fourDofHuds)
			{
				savedFourDofHud.Altitude = (float)Length.From(savedFourDofHud.Altitude, oldUnit).As(newUnit);
			}
			SaveFourDofHuds(fourDofHuds);
		}

		/// <summary>
		/// Same whole-list conversion for temperature, using UnitsNet's offset-aware conversion, so
		/// 32 °F becomes 0 °C.
		/// </summary>
		public static void UpdateAllHudsTemperature(TemperatureUnit oldUnit, TemperatureUnit newUnit)
		{
			var huds = GetBcHuds();
			foreach (var savedBcHud in huds)
			{
				savedBcHud.Temperature = (float)Temperature.From(savedBcHud.Temperature, oldUnit).As(newUnit);
			}
			SaveBcHuds(huds);

			var fourDofHuds = GetFourDofHuds();
			foreach (var savedFourDofHud in fourDofHuds)
			{
				savedFourDofHud.Temperature = (float)Temperature.From(savedFourDofHud.Temperature, oldUnit).As(newUnit);
			}
			SaveFourDofHuds(fourDofHuds);
		}

		/// <summary>
		/// Same whole-list conversion for pressure, using the app's own PressureConversion and
		/// PressureUnit.
		/// </summary>
		public static void UpdateAllHudsPressure(PressureUnit oldUnit, PressureUnit newUnit)
		{
			var huds = GetBcHuds();
			foreach (var savedBcHud in huds)
			{
				savedBcHud.Pressure = (float)PressureConversion.From(savedBcHud.Pressure, oldUnit).As(newUnit);
			}
			SaveBcHuds(huds);

			var fourDofHuds = GetFourDofHuds();
			foreach (var savedFourDofHud in fourDofHuds)
			{
				savedFourDofHud.Pressure = (float)PressureConversion.From(savedFourDofHud.Pressure, oldUnit).As(newUnit);
			}
			SaveFourDofHuds(fourDofHuds);
		}

		public static void SaveHudWindAngle(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.WindAngle = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudAltitude(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.Altitude = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudHumidity(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.Humidity = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudPressure(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.Pressure = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		public static void SaveHudTemperature(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.Temperature = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}


		public static void SaveHudShootingAngle(bool isStandard, float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(isStandard) ?? new BaseVariables();
			hud.ShootingAngle = value;
			UpdateHud(hud, isStandard, isStandard ? state.BcHudSelectedIndex : state.FourDofHudSelectedIndex);
		}

		/// <summary>
		/// Earth-effect settings exist only on 4DOF HUDs, so these three setters always target the
		/// 4DOF list and its selected index.
		/// </summary>
		public static void SaveHudEarthBasedEffects(bool value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(false) as SavedFourDofHud ?? new SavedFourDofHud();
			hud.UseEarthBasedEffects = value;
			UpdateHud(hud, false, state.FourDofHudSelectedIndex);
		}

		public static void SaveHudEarthLatitude(float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(false) as SavedFourDofHud ?? new SavedFourDofHud();
			hud.EarthLatitude = value;
			UpdateHud(hud, false, state.FourDofHudSelectedIndex);
		}

		public static void SaveHudShootingAzimuth(float value)
		{
			var state = GetHudState();
			var hud = GetCurrentHud(false) as SavedFourDofHud ?? new SavedFourDofHud();
			hud.ShootingAzimuth = value;
			UpdateHud(hud, false, state.FourDofHudSelectedIndex);
		}

		/// <summary>
		/// Resolves the selected index from HudState. It yields null when nothing is saved or the
		/// index is out of range.
		/// </summary>
		public static BaseVariables GetCurrentHud(bool isStandard)
		{
			var state = GetHudState();
			return isStandard ? GetBcHud(state.BcHudSelectedIndex) : GetFourDofHud(state.FourDofHudSelectedIndex);
		}

		/// <summary>
		/// Casts the HUD to the list's element type for the chosen calculator and delegates to the
		/// matching update, which swallows any failure.
		/// </summary>
		private static void UpdateHud(BaseVariables hud, bool isStandard, int index)
		{
			if (isStandard)
			{
				UpdateBcHud(hud as SavedBcHud, index);
			}
			else
			{
				UpdateFourDofHud(hud as SavedFourDofHud, index);
			}
		}

		/// <summary>
		/// Takes a velocity in ft/s and stores it so that it is correct after any pending
		/// ConvertSavedValues. It converts to m/s when InputUnits is Metric with no pending change,
		/// or when InputUnits is English but the saved marker differs. In the latter case the later
		/// English conversion turns it back into ft/s. For example, 2800 ft/s is stored as 853.44
		/// m/s in both of those cases.
		/// </summary>
		public static void SetMuzzleVelocityBeforeHudInitization(float velocity)
		{
			var unit = (UnitOfMeasure)Preferences.Get("InputUnits", (int) UnitOfMeasure.English);
			var oldUnit = (UnitOfMeasure)Preferences.Get("SavedInputUnits",
				(int)Preferences.Get("InputUnits", (int) UnitOfMeasure.English));

			// && binds tighter than ||, so this reads as (unchanged and Metric) or (changed and
			// English).
			if (unit == oldUnit && unit == UnitOfMeasure.Metric || unit != oldUnit && unit == UnitOfMeasure.English)
			{
				velocity = (float)Speed.FromFeetPerSecond(velocity).MetersPerSecond;
			}
			Preferences.Set("MVelocity", velocity);
		}

		public static System.Collections.Generic.List<RangeCardViewModel> GetRangeCards()
		{
			return PreferencesHelper.GetJson<System.Collections.Generic.List<RangeCardViewModel>>("RangeCards", "[]");
		}

		/// <summary>
		/// Each new card gets a fresh GUID string as its Id, which the lookups below use.
		/// </summary>
		public static void AddRangeCard(string name)
		{
			var list = GetRangeCards();
			var model = new RangeCardViewModel
			{
				Id = Guid.NewGuid().ToString(),
				Name = name
			};
			list.Add(model);
			SaveRangeCards(list);
		}

		/// <summary>
		/// Replaces the card with the same Id. The card must already exist, because FindIndex
		/// returns -1 for a missing Id and indexing with -1 throws.
		/// </summary>
		public static void SaveRangeCard(RangeCardViewModel model)
		{
			var list = GetRangeCards();
			var index = list.FindIndex(m => m.Id == model.Id);
			list[index] = model;
			SaveRangeCards(list);
		}

		private static void SaveRangeCards(System.Collections.Generic.List<RangeCardViewModel> rangeCards)
		{
			PreferencesHelper.SetJson("RangeCards", rangeCards);
		}

		/// <summary>
		/// An unknown Id gives a null model. Removing null changes nothing, but the list is still
		/// written back.
		/// </summary>
		public static void RemoveRangeCard(string id)
		{
			var list = GetRangeCards();
			var model = list.FirstOrDefault(m => m.Id == id);
			list.Remove(model);
			SaveRangeCards(list);
		}

		public static RangeCardViewModel GetRangeCard(string id)
		{
			var model = GetRangeCards().FirstOrDefault(m => m.Id == id);
			return model;
		}

		/// <summary>
		/// The range card must exist. A missing target Id returns null.
		/// </summary>
		public static RangeCardTargetViewModel GetTarget(string rangeCardId, string targetId)
		{
			var model = GetRangeCard(rangeCardId);
			return model.Targets.FirstOrDefault(m => m.Id == targetId);
		}

		/// <summary>
		/// Clamps to the list bounds, so the last target returns itself. An unknown target Id gives
		/// index -1, which becomes 0, the first target. The card must have at least one target.
		/// </summary>
		public static RangeCardTargetViewModel GetNextTarget(string rangeCardId, string targetId)
		{
			var model = GetRangeCard(rangeCardId);
			var targets = model.Targets;
			var index = targets.FindIndex(m => m.Id == targetId);

			return targets[Math.Max(Math.Min(targets.Count - 1, index + 1), 0)];
		}

		/// <summary>
		/// Clamped like GetNextTarget, so the first target returns itself and an unknown Id also
		/// gives the first target.
		/// </summary>
		public static RangeCardTargetViewModel GetPreviousTarget(string rangeCardId, string targetId)
		{
			var model = GetRangeCard(rangeCardId);
			var targets = model.Targets;
			var index = targets.FindIndex(m => m.Id == targetId);

			return targets[Math.Max(Math.Min(targets.Count - 1, index - 1), 0)];
		}
	}
}

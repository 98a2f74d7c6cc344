/*
 * Checks shared, screen-free code: a concurrent fixed-size queue, unit conversions and input
 * limits, parsing of an HTE bullet file, ordering and labelling of bullets and ammunition, and
 * reading a Bluetooth weather meter. Further tests cover saved HUD presets, favorites and results,
 * favorite validation and the rating prompt. The constructor clears Preferences and sets English
 * units. UseMetric switches both unit settings and then initialises the environmental units, so
 * tests call it before any code that reads them. Most tests round-trip a value through storage and
 * assert it with the units and precision the display uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared;
using Melvalio.Shared.Extensions;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using UnitsNet.Units;
using Xunit;
using PressureUnit = Melvalio.Shared.Helpers.PressureUnit;

namespace Melvalio.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            Preferences.Clear();
            Preferences.Set("InputUnits", (int)UnitOfMeasure.English);
            Preferences.Set("OutputUnits", (int)UnitOfMeasure.English);
        }

        /// <summary>
        /// InitializeUnitsSystem runs after the unit settings change, so the environmental units
        /// start as metric, as asserted below.
        /// </summary>
        static void UseMetric()
        {
            Preferences.Set("InputUnits", (int)UnitOfMeasure.Metric);
            Preferences.Set("OutputUnits", (int)UnitOfMeasure.Metric);
            EnvironmentalUnitsHelper.InitializeUnitsSystem();
        }

        [Fact]
        public void AFixedSizeQueueKeepsTheLastValuesOfTwoWriters()
        {
            // Five rounds give the two writers several chances to interleave differently.
            for (var round = 0; round < 5; round++)
            {
                var queue = new FixedSizeQueue<double>(10);
                // Two writers enqueue a million positive and a million negative values at once
                // into a queue that holds 10.
                Parallel.Invoke(() => { for (var i = 1; i <= 1000000; i++) queue.Enqueue(i); },
                    () => { for (var i = 1; i <= 1000000; i++) queue.Enqueue(-i); });

                // What is left of each writer is its last values, in the order written.
                Assert.Equal(10, queue.Count(v => v != 0));
                // Groups the kept values by sign. If the positive group holds 4 values, they must
                // be exactly 999997 to 1000000 in order. Negative groups are checked the same way,
                // multiplied by −1.
                Assert.All(queue.GroupBy(Math.Sign), w => Assert.Equal(Enumerable.Range(1000001 - w.Count(), w.Count()).Select(v => v * (double)w.Key), w));
            }
        }

        [Fact]
        public void UnitConversionsLimitsAndDefaults()
        {
            // corrections at range: 1 mil = 3.6 in at 100 yd (10 cm at 100 m), 1 true MOA = 1.047 in
            Assert.Equal(3.6, ResultsInConversion.From(ResultsIn.MRADS, 1, false, false, 100).As(ResultsIn.Inches, 100, false, false), 0.001);
            Assert.Equal(10, ResultsInConversion.From(ResultsIn.MRADS, 1, true, true, 100).As(ResultsIn.Inches, 100, true, true), 0.001);
            Assert.Equal(1.047, ResultsInConversion.From(ResultsIn.MOA, 1, false, false, 100).As(ResultsIn.Inches, 100, false, false), 0.001);
            // 29.92 inHg × 33.864 hPa per inHg = 1013.2 hPa.
            Assert.Equal(1013.2, PressureConversion.From(29.92, PressureUnit.InHG).As(PressureUnit.HPa), 0.1);
            // 10 mph is 4.4704 m/s, and 500 yd is 457.2 m, so the target crosses 4.4704 / 457.2 =
            // 9.78 mrad each second.
            Assert.Equal(9.78, MovingTargetUnitsHelper.ConvertSpeedUnits(TargetSpeedUnits.Mph, TargetSpeedUnits.Mrad, 10, 500, false), 0.01);
            // Each hour on the clock face spans 30°, so 90° reads as 3:00.
            Assert.Equal("3:00", DialAngleUnitHelper.FromDegreesToHoursMinute(90));
            Assert.Equal(DialAngleUnit.HoursMinutes, DialAngleUnitHelper.FromDisplayName("O'Clock"));
            Assert.Equal(WindUnits.MetersPerSecond, WindUnitsHelper.FromDisplayName("Meters per Second"));

            // a metric user: environmental units start metric, the sea-level default reaches the engine as 760 mmHg
            UseMetric();
            var environment = new EnvironmentalUnitsHelper();
            var choices = environment.GetInupts();
            // The four choices are pressure, temperature, altitude and wind speed, in this order.
            // choices[0] and choices[3] below rely on it.
            Assert.Equal(new[] { "hPa", "Celsius", "Meters", "KPH" }, choices.Select(m => m.StringValue));
            Assert.Equal(760, LocalSettings.Get4DOFInputFromStorage().UserInput.AirPressure, 1);

            // switching units converts the stored values; the limits follow the new unit
            Preferences.Set("Pressure", 1013.25f);
            Preferences.Set("WindSpeed", 36f);
            // Converting the stored values: 1013.25 hPa gives 29.92 inHg, and 36 km/h / 3.6 gives
            // 10 m/s.
            environment.ConvertToNewUnit(choices[0], (int)PressureUnit.InHG);
            environment.ConvertToNewUnit(choices[3], (int)SpeedUnit.MeterPerSecond);
            Assert.Equal(29.92, Preferences.Get("Pressure", 0f), 0.01);
            Assert.Equal(10, Preferences.Get("WindSpeed", 0f), 0.01);
            Assert.Equal(29.92f, InputNames.GetIndenpendentUnitDefault(InputNames.Pressure));
            // The limits are read after the unit change, so the pressure range follows the new
            // pressure unit.
            var limits = new Inputs(UnitOfMeasure.Metric, UnitOfMeasure.Metric, false);
            Assert.Equal((15f, 40f, 17f), (limits.PressureMin, limits.PressureMax, limits.WindSpeedMax));
            Assert.Equal("MIN 30 M/S / MAX 1400 M/S", limits.MuzzleVelocityUnits);

            // impact offsets keep their size when their unit changes
            var impact = new ImpactUnitsHelper();
            impact.SetDefaultUserUnits();
            Preferences.Set("ImpactHeight", 10f);
            impact.ConvertToNewUnit(impact.GetInupts()[0], ResultsIn.MRADS, UnitOfMeasure.Metric, UnitOfMeasure.Metric, 100);
            // The asserted 1 agrees with 1 mrad covering 10 cm at 100 m, so the offset keeps its
            // size in the new unit.
            Assert.Equal(1, Preferences.Get("ImpactHeight", 0f), 0.001);
        }

        [Fact]
        public void BulletFileParsesIntoTheEngineInput()
        {
            var bullet = TestBullets.FourDof();
            // Formats with the invariant culture so that the written file always uses '.' as the
            // decimal separator.
            string Row(params object[] values) => string.Join(" ", values.Select(m => Convert.ToString(m, CultureInfo.InvariantCulture)));
            float[] Floats(string json) => JsonConvert.DeserializeObject<float[]>(json);
            var mach = Floats(bullet.MachNumber);
            var aero = new[] { bullet.ZeroYawDrag, bullet.YawDrag, bullet.NormalForce, bullet.MagnusForce, bullet.PitchingMomemnt, bullet.PitchDampingMoment, bullet.RollDampingMoment }.Select(Floats).ToArray();
            var magnus = new[] { bullet.MagnusMoment0, bullet.MagnusMoment1, bullet.MagnusMoment2, bullet.MagnusMoment3, bullet.MagnusMoment4, bullet.MagnusMoment5, bullet.MagnusMoment75, bullet.MagnusMoment10 }.Select(Floats).ToArray();
            // Writes the sections in the order the parser reads them: units, inputs, environment,
            // then bullet, aerodynamics, magnus, earth and zero.
            var lines = new List<string> { "HTE", "", "units", Row(1, 1), "inputs", Row(2600, 175, 1000, 100, 100, 1.5), "environment", Row(0, 10, 90, 1500, 29.92, 59, 50, 10, 7.82), "bullet" };
            lines.Add(string.Join("  ", new[] { bullet.ReferenceDiameter, bullet.TransverseInertia, bullet.AxialInertia, bullet.CgPosition, bullet.GyroStableMinTwist, 1m }.Select(m => Row(m))));
            lines.Add("aerodynamics");
            // Each aerodynamics row is one Mach number followed by the i-th entry of each of the
            // seven coefficient arrays, so every array must be as long as the Mach list.
            lines.AddRange(mach.Select((m, i) => Row(new object[] { m }.Concat(aero.Select(c => (object)c[i])).ToArray())));
            lines.Add("magnus");
            lines.AddRange(mach.Select((m, i) => Row(new object[] { m }.Concat(magnus.Select(c => (object)c[i])).ToArray())));
            lines.AddRange(new[] { "earth", Row(1, 45, 40), "zero", Row(1, 0) });
            // The bullet takes its name from the file name, Test175.
            var path = Path.Combine(Path.GetTempPath(), "Test175.HTE");
            File.WriteAllText(path, string.Join("\n", lines));

            HteFileResult result;
            using (var stream = File.OpenRead(path))
                result = new BulletFileParser(stream, path).Parse(true);
            // The using block has already closed the stream, so the file can be deleted.
            File.Delete(path);

            // The weight 175 comes from the inputs row. 0.3079 in is 7.82 mm.
            Assert.Equal(("Test175", 175m, 0.3079m), (result.Bullet.Name, result.Bullet.Weight, Math.Round(result.Bullet.BoreDiameter, 4)));
            var input = result.Input.UserInput;
            // Values come from the rows above: muzzle velocity 2600 and distance 1000 from inputs,
            // and wind 10 at 90°, altitude 1500, 59°, humidity 50 and twist 10 from environment.
            Assert.Equal((2600f, 10f, 90f, 1500f, 59f, 50f, 10f, 1000f), (input.MuzzleVelocity, input.WindSpeed, input.WindAngle, input.Altitude, input.AirTemperature, input.Humidity, input.GunBarrelTwist, input.Distance));
            Assert.Equal((1, 45f, 40f), (input.CoriolisOption, input.ShootingAzimuth, input.EarthLatitude));

            // Both bullets pass through the same storage conversion, so equal arrays show the file
            // carried the same aerodynamic data.
            var expected = LocalSettings.Get4DOFInputFromStorage(bullet, null).BulletInput;
            var parsed = LocalSettings.Get4DOFInputFromStorage(result.Bullet, null).BulletInput;
            Assert.Equal((expected.RefDiameter, expected.TransInertia, expected.AxialInertia, expected.CGPosition), (parsed.RefDiameter, parsed.TransInertia, parsed.AxialInertia, parsed.CGPosition));
            Assert.Equal(expected.MachNo, parsed.MachNo);
            Assert.Equal(expected.CX0, parsed.CX0);
            Assert.Equal(expected.Clp, parsed.Clp);
            Assert.Equal(expected.Cnp75, parsed.Cnp75);
            Assert.Equal(expected.Cnp10, parsed.Cnp10);
        }

        [Fact]
        public void BulletsAndAmmunitionAreOrderedAndLabelled()
        {
            Bullet B(string name, decimal diameter, decimal weight) => new Bullet { Name = name, BoreDiameter = diameter, Weight = weight };
            var bc = BulletFilterHelper.OrderBcBullets(new List<Bullet> { B("MELVALIO 30 CAL 178 GR ELD-X", .308m, 178), B("MELVALIO 30 CAL 168 GR BTHP Match", .308m, 168), B("MELVALIO 22 CAL 77 GR ELD Match", .224m, 77), B("MELVALIO 30 CAL 168 GR A-MAX", .308m, 168) });
            // Names are cut after "CAL ". The expected order runs by bore, then weight, then name,
            // so two 168 gr bullets fall alphabetically.
            Assert.Equal(new[] { "77 GR ELD Match", "168 GR A-MAX", "168 GR BTHP Match", "178 GR ELD-X" }, bc.Select(m => m.Name.Substring(m.Name.IndexOf("CAL") + 4)));

            var fourDof = BulletFilterHelper.Order4DOFBullets(new List<Bullet> { B("Sierra 30 CAL 175 GR SMK", .308m, 175), B("Berger 30 CAL 185 GR VLD-TARGET", .308m, 185), B("MELVALIO 30 CAL 208 GR ELD-MATCH", .308m, 208), B("MELVALIO 6.5 MM 147 GR ELD-MATCH", .264m, 147) });
            // In this list, the MELVALIO bullets come first, the 6.5 mm ahead of the 30 cal, and
            // the others then follow by name.
            Assert.Equal(new[] { "MELVALIO 6.5", "MELVALIO 30", "Berger 30", "Sierra 30" }, fourDof.Select(m => string.Join(" ", m.Name.Split(' ').Take(2))));

            var types = new List<AmmunitionType> { new AmmunitionType { Id = "t", Name = "ELD-X" } };
            AmmunitionViewModel A(string grouping, double diameter) => new AmmunitionViewModel(new Ammunition { Grouping = grouping, BoreDiameter = diameter, AmmunitionTypeId = "t", Cartridge = grouping }, types);
            var ammo = BulletFilterHelper.OrderAmmo(new List<AmmunitionViewModel> { A("Handgun", .355), A("Shotgun Slug", .5), A("Rifle", .308), A("Muzzleloader", .5), A("Rifle", .264) });
            // Each key joins the grouping with the bore stripped of its leading zero, for example
            // "Rifle" and 0.308 give "Rifle.308".
            Assert.Equal(new[] { "Rifle.264", "Rifle.308", "Muzzleloader.5", "Shotgun Slug.5", "Handgun.355" }, ammo.Select(m => m.Grouping + m.BoreDiameter.ToString(CultureInfo.InvariantCulture).TrimStart('0')));
            // The label joins the maker, the cartridge, the unset weight of 0 and the type name
            // looked up by its id.
            Assert.Equal("MELVALIO Rifle 0 GR. ELD-X", ammo[0].Name);

            Assert.Equal(".264 - 6.5 MM", BulletFilterHelper.GetBcCaliberFilterText(.264));
            // 0.0078232 is 0.308 in expressed in metres, and it gets the same 30 cal label.
            Assert.Equal(".308 - 30 CAL", BulletFilterHelper.GetFourDofCaliberFilterText(.0078232));
            // A bore with no known caliber is labelled only with its number.
            Assert.Equal(0.999.ToString(), BulletFilterHelper.GetBcCaliberFilterText(.999));
        }

        [Fact]
        public async Task WeatherMeterInRangeIsReadIntoTheInputs()
        {
            UseMetric();
            BleData.AveragingType = AveragingType.None;
            // Packs the 16-bit values with BitConverter in the host's byte order, which is
            // little-endian on the usual hosts.
            static byte[] Le(params short[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();
            // blades 1000 rpm, magnetometer x=0 z=-100, 20.0 °C, 45 % humidity, 1013.2 hPa; compass offsets 0
            var weather = new StandInCharacteristic(Guid.Parse("961f0005-d2d6-43e3-a417-3bb8217e0e01")) { Value = Le(1000, 0, 0, -100, 200, 45, 10132) };
            var compass = new StandInCharacteristic(Guid.Parse("961f0003-d2d6-43e3-a417-3bb8217e0e01")) { Value = Le(0, 0, 0, 0) };
            var meter = new StandInDevice("WFANO-02 1234", new AdvertisementRecord[0], new StandInService(Guid.NewGuid(), weather, compass));
            var stranger = new StandInDevice("Headphones", new AdvertisementRecord[0]);
            // The scan must return the meter and skip the unrelated device.
            CrossBluetoothLE.DevicesInRange.AddRange(new[] { stranger, meter });
            try
            {
                var found = await BleHelper.Current.ScanForDevicesAsync();
                Assert.Equal(new[] { meter }, found);
                await BleHelper.Current.ConnectToKestrelAsync(found[0]);
                var data = await BleHelper.Current.GetDataAsync();
                LocalSettings.SaveDeviceValues(data, UnitOfMeasure.Metric);
            }
            finally
            {
                // The finally block disconnects and empties the device list even when an assert
                // fails, so later tests start with no devices in range.
                await BleHelper.Current.DisconnectDeviceAsync();
                CrossBluetoothLE.DevicesInRange.Clear();
            }

            // Pressure 10132 and temperature 200 are in tenths, giving 1013.2 hPa and 20.0 °C.
            Assert.Equal(1013.2, Preferences.Get("Pressure", 0f), 0.2);
            Assert.Equal(20, Preferences.Get("Temperature", 0f), 0.01);
            Assert.Equal(45f, Preferences.Get("Humidity", 0f));
            Assert.Equal(5f, Preferences.Get("WindSpeed", 0f)); // 1.28 m/s = 4.6 km/h, rounded
            // The magnetometer reading x = 0, z = −100 with zero compass offsets gives a wind
            // direction of 180°.
            Assert.Equal(180, Preferences.Get("WindDirection", 0f), 0.01);

            // a rangefinder reports the slope distance in millimetres (yards for a US user); a Calypso wind in cm/s
            Preferences.Set("OutputUnits", (int)UnitOfMeasure.English);
            // 500000 mm is 500 m, and 500 / 0.9144 = 546.8 yd for the English output units set
            // above.
            Assert.Equal(546.8, BleData.FromRangeFinderSlope(BitConverter.GetBytes(500000).Append((byte)0).ToArray()).Range, 0.1);
            // 500 cm/s is 5 m/s, and 5 × 2.2369 = 11.18 mph.
            Assert.Equal(11.18, BleData.FromWindOnlyCalypso(BitConverter.GetBytes((short)500), null).WindSpeed, 0.01);
        }

        [Fact]
        public void SettingsHudPresetsFavoritesAndResultsRoundTrip()
        {
            UseMetric();
            var bullet = TestBullets.FourDof();
            // The HUD code looks up bullets through these delegates, so they are pointed at the
            // test bullet.
            HudHelper.GetBulletById = id => id == bullet.Id ? bullet : null;
            HudHelper.GetFirst4DofBullet = () => bullet;
            var favorite = new Favorite { Id = "f1", InputUnits = 1, OutputUnits = 1, IsFourDof = true, BulletId = bullet.Id, MVelocity = 810, SightHeight = 4.5, BoreDiameter = 7.82, BarrelTwist = 254, AxialFormFactor = 1, ZeroRange = 100 };

            // the HUD starts from the favorite's rifle
            HudHelper.InitializeHud(favorite, false);
            Assert.Equal((810f, 4.5f, 254f), (Preferences.Get("MVelocity", 0f), Preferences.Get("SightHeight", 0f), Preferences.Get("BarrelTwist", 0f)));
            Assert.Equal(810f, LocalSettings.Get4DOFInputFromStorage(bullet, favorite).UserInput.MuzzleVelocity);

            // two presets keep their own conditions, in the user's units
            Preferences.Set("Pressure", 900f);
            Preferences.Set("Temperature", -5f);
            // Each preset captures the pressure and temperature stored when it is added, so
            // Mountain keeps 900 and −5.
            LocalSettings.AddFourDofHud(new SavedFourDofHud("Mountain", null));
            LocalSettings.AddBcHud(new SavedBcHud("Mountain BC", null));
            Preferences.Set("Pressure", 1013f);
            Preferences.Set("Temperature", 25f);
            LocalSettings.AddFourDofHud(new SavedFourDofHud("Valley", null));
            // Applying the BC preset restores its own captured 900 and −5 after they were
            // overwritten with 1013 and 25.
            LocalSettings.GetBcHud(0).ApplyValues();
            Assert.Equal((900f, -5f), (Preferences.Get("Pressure", 0f), Preferences.Get("Temperature", 0f)));
            // Selects Valley (index 1) and saves 450 as its distance. Applying the current HUD
            // then restores Valley's conditions together with that distance.
            LocalSettings.UpdateSelectedHudIndex(false, 1);
            LocalSettings.SaveHudDistance(false, 450);
            ((SavedFourDofHud)LocalSettings.GetCurrentHud(false)).ApplyValues();
            Assert.Equal((1013f, 25f, 450f), (Preferences.Get("Pressure", 0f), Preferences.Get("Temperature", 0f), Preferences.Get("Distance", 0f)));
            // Removing Mountain at index 0 leaves Valley alone, and it must still be the current
            // HUD after the indices shift.
            LocalSettings.RemoveFourDofHudAt(0);
            Assert.Equal(new[] { "Valley" }, LocalSettings.GetFourDofHuds().Select(m => m.Name));
            Assert.Equal("Valley", LocalSettings.GetCurrentHud(false).Name);

            // favorites order and a saved calculation result
            var settings = new LocalSettings();
            Assert.Null(settings.GetFavoriteOrder(favorite));
            // No order is stored until it is saved. The saved value is a UTC time, checked against
            // the past minute.
            settings.SaveFavoriteOrder(favorite);
            Assert.InRange(settings.GetFavoriteOrder(favorite).Value, DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow);
            // The result takes the muzzle velocity 810 from the favorite, and pressure,
            // temperature and distance from storage. With no SsoUser stored, it carries no user
            // id.
            var offline = LocalSettings.GetNewCalculationResultFromStorage(false, "Rifle", "Scope", bullet.Id, "Valley", "", ResultsIn.MRADS, UnitOfMeasure.Metric, UnitOfMeasure.Metric, favorite);
            Assert.Equal((810d, 1013d, 25d, 450d, (string)null), (offline.MuzzleVelocity, offline.Pressure, offline.Temperature, offline.Distance, offline.UserId));
            PreferencesHelper.SetJson("SsoUser", new MyInfoViewModel { Id = "user-1" });
            Assert.Equal("user-1", LocalSettings.GetNewCalculationResultFromStorage(false, "Rifle", "Scope", bullet.Id, "Valley", "", ResultsIn.MRADS, UnitOfMeasure.Metric, UnitOfMeasure.Metric, favorite).UserId);

            // a HUD opened after an input-units switch leaves the presets' conditions in the user's units
            LocalSettings.ConvertSavedValues(UnitOfMeasure.English, UnitOfMeasure.Metric, false);
            LocalSettings.GetFourDofHud(0).ApplyValues();
            Assert.Equal((1013f, 25f), (Preferences.Get("Pressure", 0f), Preferences.Get("Temperature", 0f)));
        }

        [Fact]
        public void FavoriteValidationReportsMistakes()
        {
            // A rifle with all values in range for English units must validate with no errors.
            Favorite Rifle() => new Favorite { Title = "Hunting rifle", UserId = "u1", BoreDiameter = 0.308, BarrelTwist = 10, MVelocity = 2600, SightHeight = 1.5, AxialFormFactor = 1 };
            var valid = Rifle().Validate(UnitOfMeasure.English);
            Assert.True(valid.IsValid, valid.ErrorsString);

            var untitled = Rifle();
            untitled.Title = "";
            Assert.False(untitled.Validate(UnitOfMeasure.English).IsValid);
            // Contains is used because the error string may include more than the title message.
            Assert.Contains("Favorite Title", untitled.Validate(UnitOfMeasure.English).ErrorsString);

            var tall = Rifle();
            tall.SightHeight = 6;
            // The only fault is a sight height of 6, above the limit of 4, so the error string is
            // that single message.
            Assert.Equal("Sight Height must be between 0 and 4", tall.Validate(UnitOfMeasure.English).ErrorsString);
            // The same rifle checked in metric treats 0.308 as millimetres, which falls below the
            // lower bore bound of 4.
            Assert.StartsWith("Bore Diameter must be between 4", Rifle().Validate(UnitOfMeasure.Metric).ErrorsString);
        }

        [Fact]
        public void RatingPromptIsRaisedWhenDue()
        {
            var helper = new RatingHelper();
            var prompts = 0;
            var storeVisits = 0;
            // Counters stand in for the prompt and the store page. The finally block resets both
            // delegates to null.
            RatingHelper.ShowRatingModal = (s, e) => prompts++;
            RatingHelper.GoToStorePage = (s, e) => storeVisits++;
            try
            {
                helper.RecordAppLaunch();
                helper.RecordAppLaunch();
                // Two launches on the first day are not enough, so the check raises no prompt.
                helper.CheckShouldShowRating();
                var model = PreferencesHelper.GetJson<RatingModel>(nameof(RatingModel));
                Assert.Equal((2, 0), (model.NumberOfAppLaunchesSinceFirstLaunch, prompts));

                // eleven days after the first launch the first prompt is due, once
                model.DateFirstLaunchUtc = DateTime.UtcNow.AddDays(-11);
                PreferencesHelper.SetJson(nameof(RatingModel), model);
                // With the first launch dated 11 days back, the prompt is due. Checking twice must
                // still raise it only once.
                helper.CheckShouldShowRating();
                helper.CheckShouldShowRating();
                Assert.Equal(1, prompts);

                // once rated, never again
                helper.RateNow();
                model = PreferencesHelper.GetJson<RatingModel>(nameof(RatingModel));
                model.DateFirstLaunchUtc = DateTime.UtcNow.AddDays(-200);
                PreferencesHelper.SetJson(nameof(RatingModel), model);
                helper.CheckShouldShowRating();
                Assert.Equal((1, 1), (prompts, storeVisits));
            }
            finally
            {
                RatingHelper.ShowRatingModal = null;
                RatingHelper.GoToStorePage = null;
            }
        }
    }
}

/*
 * Builds four-degree-of-freedom ballistic inputs, runs them through FourDofEngine.HTE_Analysis and
 * maps the rows it fills into single-distance HUD results or range tables. Each entry point works
 * with two inputs. The working input is adjusted (barrel twist capped, latitude and azimuth turned
 * to radians) and fed to the engine. The original input goes to the FourDofOutput and
 * Hud4DofCaluclationResult helpers that convert rows into the requested units. Inputs come from
 * LocalSettings for a favorite or a range card target. The BC variants instead build a synthetic
 * bullet in GetBcInputs from stored preferences.
 */
using System;
using System.Linq;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using UnitsNet;

namespace Melvalio.Shared.Models
{
    public class HteHelper
    {
        public HteHelper()
        {
        }

        public Hud4DofCaluclationResult CalculateHud4Dof(Bullet bullet, Favorite favorite, ResultsIn resultsIn, UnitOfMeasure? overridenOutputUnits = null)
        {
            // Both calls take identical arguments. The first result is adjusted and fed to the
            // engine; the second goes on as the original input for converting results.
            var favoriteFourDofInput = LocalSettings.Get4DOFInputFromStorage(bullet, favorite, overridenOutputUnits);
            var originalFourDofInput = LocalSettings.Get4DOFInputFromStorage(bullet, favorite, overridenOutputUnits);

            // Elsewhere in this class, UnitsOption 1 is read as UsStandard. In that case a twist
            // above 20 is lowered to 20 on the working input only; the original input is not
            // touched here.
            if (favoriteFourDofInput.UserInput.UnitsOption == 1 && favoriteFourDofInput.UserInput.GunBarrelTwist > 20)
            {
                favoriteFourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return CalculateHud4DofFromInput(favoriteFourDofInput, originalFourDofInput, resultsIn);
        }

        /// <summary>
        /// Same flow as CalculateHud4Dof, except that the inputs come from a range card target and
        /// the result unit is favorite.ResultsIn cast to ResultsIn.
        /// </summary>
        public Hud4DofCaluclationResult CalculateRangeCard4Dof(Bullet bullet, Favorite favorite, string rangeCardId, string targetId)
        {
            var favoriteFourDofInput = LocalSettings.Get4DOFInputFromRangeCard(bullet, favorite, rangeCardId, targetId);
            var originalFourDofInput = LocalSettings.Get4DOFInputFromRangeCard(bullet, favorite, rangeCardId, targetId);

            if (favoriteFourDofInput.UserInput.UnitsOption == 1 && favoriteFourDofInput.UserInput.GunBarrelTwist > 20)
            {
                favoriteFourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return CalculateHud4DofFromInput(favoriteFourDofInput, originalFourDofInput, (ResultsIn)favorite.ResultsIn);
        }

        public Hud4DofCaluclationResult CalculateRangeCardBc(Favorite favorite, string rangeCardId, string targetId)
        {
            // A positive G1Coefficient selects G1 and anything else selects G7. The name is passed
            // through CalculateHud4DofFromInput to FourDofOutput.GetWindage.
            var function = favorite.G1Coefficient > 0 ? "G1" : "G7";

            // Passing both ids makes GetBcInputs overwrite distance, wind and angles with the
            // target's values.
            var inputTuple = GetBcInputs(favorite, null, rangeCardId, targetId);

            var favoriteFourDofInput = inputTuple.Item1;
            var originalFourDofInput = inputTuple.Item2;

            if (favoriteFourDofInput.UserInput.UnitsOption == 1 && favoriteFourDofInput.UserInput.GunBarrelTwist > 20)
            {
                favoriteFourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return CalculateHud4DofFromInput(favoriteFourDofInput, originalFourDofInput, (ResultsIn)favorite.ResultsIn, function);
        }
        
        public Hud4DofCaluclationResult CalculateHudBC(ResultsIn resultsIn, Favorite favorite, UnitOfMeasure? overridenOutputUnits = null)
        {
            // The drag function name comes from the DragFunction preference, defaulting to G1.
            // GetBcInputs reads the same preference to pick the synthetic bullet.
            var function = Preferences.Get("DragFunction", "G1");
            var inputTuple = GetBcInputs(favorite, overridenOutputUnits);
            var favoriteFourDofInput = inputTuple.Item1;
            var originalFourDofInput = inputTuple.Item2;

            if (favoriteFourDofInput.UserInput.UnitsOption == 1 && favoriteFourDofInput.UserInput.GunBarrelTwist > 20)
            {
                favoriteFourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return CalculateHud4DofFromInput(favoriteFourDofInput, originalFourDofInput, resultsIn, function);
        }
        
        /// <summary>
        /// Changes the caller's input object in place: angles are converted to radians and the
        /// twist may be capped. Reusing the object afterwards therefore sees those changed values.
        /// </summary>
        public Shared.Models.Table4DofCalculationResult CalculateTable4Dof(FourDofInput fourDofInput, ResultsIn resultsIn)
        {
            //they are actually expecting radians, users see degrees so convert to radians before calculating
            fourDofInput.UserInput.EarthLatitude = (float)UnitsNet.Angle.FromDegrees(fourDofInput.UserInput.EarthLatitude).Radians;
            fourDofInput.UserInput.ShootingAzimuth = (float)UnitsNet.Angle.FromDegrees(fourDofInput.UserInput.ShootingAzimuth).Radians;

            // The JSON round trip makes a separate deep copy. It is taken after the radian
            // conversion but before the twist cap, so the copy holds radians and the uncapped
            // twist.
            var originalInputClone = JsonConvert.DeserializeObject<FourDofInput>(JsonConvert.SerializeObject(fourDofInput));

            if (fourDofInput.UserInput.UnitsOption == 1 && fourDofInput.UserInput.GunBarrelTwist > 20)
            {
                fourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return GetTable(fourDofInput, originalInputClone, resultsIn);
        }

        public Shared.Models.Table4DofCalculationResult CalculateTableBc(Favorite favorite, ResultsIn resultsIn)
        {
            var function = Preferences.Get("DragFunction", "G1");
            var inputTuple = GetBcInputs(favorite, null);
            var favoriteFourDofInput = inputTuple.Item1;
            // Here the clone is taken from the second input, and only the first input is converted
            // to radians below.
            var originalInputClone = JsonConvert.DeserializeObject<FourDofInput>(JsonConvert.SerializeObject(inputTuple.Item2));

            //they are actually expecting radians, users see degrees so convert to radians before calculating
            favoriteFourDofInput.UserInput.EarthLatitude = (float)UnitsNet.Angle.FromDegrees(favoriteFourDofInput.UserInput.EarthLatitude).Radians;
            favoriteFourDofInput.UserInput.ShootingAzimuth = (float)UnitsNet.Angle.FromDegrees(favoriteFourDofInput.UserInput.ShootingAzimuth).Radians;

            if (favoriteFourDofInput.UserInput.UnitsOption == 1 && favoriteFourDofInput.UserInput.GunBarrelTwist > 20)
            {
                favoriteFourDofInput.UserInput.GunBarrelTwist = 20;
            }

            return GetTable(favoriteFourDofInput, originalInputClone, resultsIn, function);
        }

        /// <summary>
        /// Runs the engine once and maps every output row to a FourDofOutput in the requested unit.
        /// MOA picks the MOA field, MRADS the Mrads field, and any other unit the plain field.
        /// </summary>
        private Table4DofCalculationResult GetTable(FourDofInput fourDofInput, FourDofInput originalInput, ResultsIn resultsIn, string dragFunction = null)
        {
            HTE_OutputRows output = new HTE_OutputRows();
            // The status is returned alongside the table; the rows are mapped whatever its value.
            var status = FourDofEngine.HTE_Analysis(fourDofInput.UserInput, fourDofInput.BulletInput, output);

            // Skip(1) drops the first engine row, and Take(output.ICT_MelvalioResults) keeps at
            // most that many of the remaining rows.
            var mappedTable = output.MelvalioResults.Select(m =>
            {
                var windage = FourDofOutput.GetWindage(originalInput, m, resultsIn, dragFunction);
                // zeroWind depends only on the original input's units, distance and zero-range
                // option, not on the row. The same correction is therefore subtracted from every
                // row's windage.
                var zeroWind = Hud4DofCaluclationResult.WindDriftCorrection(resultsIn, originalInput.UserInput.UnitsOption == 1 ? UnitOfMeasure.UsStandard : UnitOfMeasure.Metric, originalInput.UserInput.RangeUnitsOption == 1 ? UnitOfMeasure.UsStandard : UnitOfMeasure.Metric, originalInput.UserInput.Distance, originalInput.UserInput.ZeroRangeOption == 1);

                // For G1 or G7, spin drift is the row's come-up in the chosen unit multiplied by a
                // factor that is linear in the original input's twist. With UnitsOption 1 and
                // twist 10, the factor is -0.0019*10+0.0475 = 0.0285, so 10 MOA of come-up gives
                // 0.285 MOA. Any other function uses the engine's own spin drift fields.
                return new FourDofOutput()
                {
                    AerodynamicJump = resultsIn == ResultsIn.MOA ? m.VertWindJumpMOA : resultsIn == ResultsIn.MRADS ? m.VertWindJumpMrads : m.VertWindJump,
                    SpinDrift = dragFunction == "G1" || dragFunction == "G7" ? (resultsIn == ResultsIn.MOA ? m.ComeUpMOA : resultsIn == ResultsIn.MRADS ? m.ComeUpMrads : m.Trajectory) * (originalInput.UserInput.UnitsOption == 1 ? -0.0019 * originalInput.UserInput.GunBarrelTwist + 0.0475 : -0.00007 * originalInput.UserInput.GunBarrelTwist + 0.0475) : resultsIn == ResultsIn.MOA ? m.SpinDriftMOA : resultsIn == ResultsIn.MRADS ? m.SpinDriftMrads : m.SpinDrift,
                    TotalComeUp = FourDofOutput.GetTotalComeUp(originalInput, m, resultsIn),
                    TotalWindage = windage - zeroWind,
                    WindDrift = resultsIn == ResultsIn.MOA ? m.WindDriftMOA : resultsIn == ResultsIn.MRADS ? m.WindDriftMrads : m.WindDrift,
                    Energy = m.Energy,
                    Velocity = m.Velocity,
                    Range = m.Range,
                    Gyro = m.Gyro,
                    Trajectory = m.Trajectory,
                    NoWindTrajectory = FourDofOutput.GetNoWindTrajectory(originalInput, m, resultsIn),
                    TimeOfFlight = m.TimeOfFlight
                };
            }).Skip(1).Take(output.ICT_MelvalioResults).ToList();

            var data = new Table4DofCalculationResult()
            {
                Outputs = mappedTable,
                Status = status
            };

            return data;
        }

        /// <summary>
        /// Runs the engine and reads one row. It returns windage, come-up and lead in the selected
        /// unit and also in MOA, MRADS and Inches, so a caller can switch units without
        /// recalculating.
        /// </summary>
        public Hud4DofCaluclationResult CalculateHud4DofFromInput(FourDofInput fourDofInput, FourDofInput originalInput, ResultsIn resultsIn, string dragFunction = null)
        {
            HTE_OutputRows output = new HTE_OutputRows();

            // One chained assignment sets Interval to Distance on both the working and the
            // original input, keeping them in step.
            fourDofInput.UserInput.Interval = originalInput.UserInput.Interval = fourDofInput.UserInput.Distance;

            //they are actually expecting radians, users see degrees so convert to radians before calculating
            fourDofInput.UserInput.EarthLatitude = (float)UnitsNet.Angle.FromDegrees(fourDofInput.UserInput.EarthLatitude).Radians;
            fourDofInput.UserInput.ShootingAzimuth = (float)UnitsNet.Angle.FromDegrees(fourDofInput.UserInput.ShootingAzimuth).Radians;

            // Writes the working user input to the console as JSON on every call.
            Console.WriteLine(JsonConvert.SerializeObject(fourDofInput.UserInput));

            // The engine sees the converted working input. The original input, which is not
            // converted here, is used for all the unit mapping below.
            var status = FourDofEngine.HTE_Analysis(fourDofInput.UserInput, fourDofInput.BulletInput, output);
            // Reads the row at index 2, so the engine must fill at least three rows or this
            // indexing throws.
            var hteOutput = output.MelvalioResults[2];

            var calultaionResult = new Hud4DofCaluclationResult()
            {
                WindDriftSelected = FourDofOutput.GetWindage(originalInput, hteOutput, resultsIn, dragFunction),
                ComeUpSelected = FourDofOutput.GetTotalComeUp(originalInput, hteOutput, resultsIn),
                LeadSelected = FourDofOutput.GetLead(originalInput, hteOutput, resultsIn),

                WindDriftMoa = FourDofOutput.GetWindage(originalInput, hteOutput, ResultsIn.MOA, dragFunction),
                ComeUpMoa = FourDofOutput.GetTotalComeUp(originalInput, hteOutput, ResultsIn.MOA),
                LeadMoa = FourDofOutput.GetLead(originalInput, hteOutput, ResultsIn.MOA),

                WindDriftMrads = FourDofOutput.GetWindage(originalInput, hteOutput, ResultsIn.MRADS, dragFunction),
                ComeUpMrads = FourDofOutput.GetTotalComeUp(originalInput, hteOutput, ResultsIn.MRADS),
                LeadMrads = FourDofOutput.GetLead(originalInput, hteOutput, ResultsIn.MRADS),

                WindDriftInches = FourDofOutput.GetWindage(originalInput, hteOutput, ResultsIn.Inches, dragFunction),
                ComeUpInches = FourDofOutput.GetTotalComeUp(originalInput, hteOutput, ResultsIn.Inches),
                LeadInches = FourDofOutput.GetLead(originalInput, hteOutput, ResultsIn.Inches),

                SelectedResultsIn = resultsIn,
                Status = status
            };

            return calultaionResult;
        }

        /// <summary>
        /// Builds a synthetic bullet from stored preferences and returns two inputs for it: Item1
        /// goes to the engine and Item2 serves as the original input.
        /// </summary>
        public Tuple<FourDofInput, FourDofInput> GetBcInputs(Favorite favorite, UnitOfMeasure? overridenOutputUnits, string rangeCardId = null, string targetId = null)
        {
            // Input units come from the favorite when one is given; otherwise they come from the
            // InputUnits preference, which defaults to 0.
            UnitOfMeasure inputUnits = (UnitOfMeasure)(favorite == null ? Preferences.Get("InputUnits", 0) : favorite.InputUnits);
            var weight = Preferences.Get("Weight", 75f);
            var userbc = Preferences.Get("BallisticCoefficient", 0.5f);
            // The stored bore diameter is turned into inches when the units are metric, so from
            // here on diameter is in inches.
            var diameter = ObnoliaMath.ConvertMillimetersToInchesIfRequired(Preferences.Get("BoreDiameter", InputNames.BoreDiameterDefault(inputUnits)), inputUnits);
            var function = Preferences.Get("DragFunction", "G1");

            var bullet = new BcBulletHelper().GetBcBullet(function);

            // sd is weight/7000 divided by diameter squared. With weight 75 and diameter 0.308, sd
            // ≈ 0.01071/0.09486 ≈ 0.113; with the default coefficient 0.5, the correction factor
            // is ≈ 0.226.
            var sd = weight / 7000f / (Math.Pow(diameter, 2));

            double correctionFactor = sd / userbc; //apply ratio

            bullet.Weight = (decimal)weight;
            // Each value of the drag table chosen for the function is multiplied by that factor
            // and stored back as a JSON list.
            bullet.ZeroYawDrag = JsonConvert.SerializeObject(LocalSettings.ToFloatArray(bullet.ZeroYawDrag).Select(m => { return m * correctionFactor; }).ToList());
            // The reference diameter is stored in meters.
            bullet.ReferenceDiameter = (decimal)UnitsNet.Length.FromInches(diameter).Meters;
            var input = new Inputs(inputUnits, inputUnits, true);
            // The bore diameter is diameter minus 0.007 inches, converted to millimeters when
            // metric, then clamped to the Inputs minimum and maximum. For example, 0.308 gives
            // 0.301 inches before clamping.
            if (inputUnits == UnitOfMeasure.Metric)
            {
                bullet.BoreDiameter = (decimal)Math.Min(Math.Max(input.BoreDiamterMin, UnitsNet.Length.FromInches((diameter - 0.007)).Millimeters), input.BoreDiamterMax);
            }
            else
            {
                bullet.BoreDiameter = (decimal)Math.Min(Math.Max(input.BoreDiamterMin, (diameter - 0.007)), input.BoreDiamterMax);
            }

            // Both inertias come from fixed formulas in weight (axial uses diameter times weight).
            // Each is floored at a fixed minimum.
            bullet.TransverseInertia = (decimal)Math.Max(((-0.00000000001 * Math.Pow(weight, 3)) + (0.00000004 * Math.Pow(weight, 2)) + (0.000004 * weight) - 0.0001) * 0.000293, 0.00000000879);
            bullet.AxialInertia = (decimal)Math.Max(((0.000002) * Math.Pow((diameter * weight), 1.2337) * 1.15) * 0.000293, 0.00000002344);

            // The centre-of-gravity formula uses 2.7 for G1 and 3.3006 for any other function; the
            // final 0.0254 turns inches into meters.
            if (function == "G1")
            {
                bullet.CgPosition = (decimal)(((2.7 * ((weight) / 7000f) / (Math.Pow(diameter, 2))) + .0051) * 0.0254);
            }
            else
            {
                bullet.CgPosition = (decimal)(((3.3006 * ((weight) / 7000f) / (Math.Pow(diameter, 2))) + .0051) * 0.0254);
            }

            var favoriteFourDofInput = LocalSettings.Get4DOFInputFromStorage(bullet, favorite, overridenOutputUnits);
            var originalFourDofInput = LocalSettings.Get4DOFInputFromStorage(bullet, favorite, overridenOutputUnits);

            // Both inputs get the clamped bore diameter, overriding whatever storage supplied.
            favoriteFourDofInput.UserInput.GunBoreDiameter = (float)bullet.BoreDiameter;
            originalFourDofInput.UserInput.GunBoreDiameter = (float)bullet.BoreDiameter;

            // The overwrite runs only when both ids are non-empty. It sets Distance and
            // MaximumRange to the target distance and copies wind and angles, identically on both
            // inputs.
            if (!string.IsNullOrEmpty(rangeCardId) && !string.IsNullOrEmpty(targetId))
            {
                var target = LocalSettings.GetTarget(rangeCardId, targetId);

                //range card overwrite
                favoriteFourDofInput.UserInput.Distance = target.Distance;
                favoriteFourDofInput.UserInput.MaximumRange = target.Distance;
                favoriteFourDofInput.UserInput.WindSpeed = target.WindSpeed;
                favoriteFourDofInput.UserInput.WindAngle = target.WindDirection;
                favoriteFourDofInput.UserInput.ShootingAngle = target.ShootingAngle;
                favoriteFourDofInput.UserInput.ShootingAzimuth = target.AzimuthOfFire;

                originalFourDofInput.UserInput.Distance = target.Distance;
                originalFourDofInput.UserInput.MaximumRange = target.Distance;
                originalFourDofInput.UserInput.WindSpeed = target.WindSpeed;
                originalFourDofInput.UserInput.WindAngle = target.WindDirection;
                originalFourDofInput.UserInput.ShootingAngle = target.ShootingAngle;
                originalFourDofInput.UserInput.ShootingAzimuth = target.AzimuthOfFire;
            }

            return new Tuple<FourDofInput, FourDofInput>(favoriteFourDofInput, originalFourDofInput);
        }
    }
}

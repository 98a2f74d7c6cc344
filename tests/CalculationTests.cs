/*
 * Runs the shared ballistics code directly, with no screens. The constructor clears Preferences
 * and writes an English-unit .308 175 gr load with a 10 mph crosswind and a G7 BC, and HteHelper
 * reads that load when a test passes no favorite. Each test then overwrites only the keys it
 * needs, such as Distance, before solving. Some tests instead pass the Favorite built by Rifle.
 * Most tests compare two solutions that should agree, such as BC against 4-DOF, English against
 * metric inputs, or a range card against the HUD, rather than fixed numbers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    public class CalculationTests
    {
        // A .308 175 gr load: the 4-DOF test bullet, whose drag is the G7 function at form factor 1, so its G7 BC is its SD.
        const float G7Bc = 175f / 7000f / (0.308f * 0.308f);

        public CalculationTests()
        {
            // Preferences persist between tests, so clearing them first keeps keys set by other
            // tests, such as ShootingAngle, UseZeroAngle or MovingTargetsEnabled, from changing
            // these solutions.
            Preferences.Clear();
            Preferences.Set("InputUnits", (int)UnitOfMeasure.English);
            Preferences.Set("OutputUnits", (int)UnitOfMeasure.English);
            Preferences.Set("MVelocity", 2600f);
            Preferences.Set("ZeroRange", 100f);
            Preferences.Set("BarrelTwist", 10f);
            Preferences.Set("BoreDiameter", 0.308f);
            Preferences.Set("WindSpeed", 10f);
            Preferences.Set("WindDirection", 90f);
            Preferences.Set("Weight", 175f);
            Preferences.Set("DragFunction", "G7");
            Preferences.Set("BallisticCoefficient", G7Bc);
        }

        /// <summary>
        /// Uses the same rifle as the stored load, so it solves the same trajectory. Form factor 1
        /// keeps the 4-DOF drag equal to the G7 curve behind G7Bc.
        /// </summary>
        static Favorite Rifle(UnitOfMeasure outputUnits = UnitOfMeasure.English) => new Favorite
        {
            InputUnits = (int)UnitOfMeasure.English,
            OutputUnits = (int)outputUnits,
            ResultsIn = (int)ResultsIn.MOA,
            MVelocity = 2600,
            BoreDiameter = 0.308,
            BarrelTwist = 10,
            SightHeight = 1.5,
            ZeroRange = 100,
            AxialFormFactor = 1
        };

        [Fact]
        public void BcSolutionMatchesTheFourDofBulletOfTheSameDrag()
        {
            Preferences.Set("Distance", 800f);
            // A null favorite makes both solvers take every input from Preferences, so the two
            // share the same load and the 800 yd distance.
            var bc = new HteHelper().CalculateHudBC(ResultsIn.MOA, null);
            var fourDof = new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);

            Assert.Equal(HTE_Status.HTE_Valid, bc.Status);
            Assert.InRange(bc.ComeUpMoa, 20, 35);
            // Both solvers use the same drag, so their come-ups must agree within 0.1 MOA. The
            // wind drift is allowed a wider 0.3 MOA.
            Assert.InRange(bc.ComeUpMoa - fourDof.ComeUpMoa, -0.1f, 0.1f);
            Assert.InRange(bc.WindDriftMoa - fourDof.WindDriftMoa, -0.3f, 0.3f);
        }

        [Fact]
        public void AnAngledShotIsSolvedAlikeFromMetricInputs()
        {
            Preferences.Set("Distance", 800f);
            Preferences.Set("ShootingAngle", 20f);
            Preferences.Set("Pressure", 29.92f);
            Preferences.Set("Temperature", 59f);
            var english = new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);
            // Only the input unit changes, and the four rifle values are restated in metric. 2600
            // ft/s × 0.3048 = 792.48 m/s, 1.5 in = 3.81 cm, 10 in = 254 mm and 0.308 in = 7.8232
            // mm. Distance, angle, pressure and temperature keep the values written above.
            Preferences.Set("InputUnits", (int)UnitOfMeasure.Metric);
            Preferences.Set("MVelocity", 792.48f);
            Preferences.Set("SightHeight", 3.81f);
            Preferences.Set("BarrelTwist", 254f);
            Preferences.Set("BoreDiameter", 7.8232f);
            var metric = new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);

            Assert.InRange(english.ComeUpMoa, 20, 30);
            // The precision 1 compares the two come-ups rounded to one decimal.
            Assert.Equal(english.ComeUpMoa, metric.ComeUpMoa, 1);
        }

        [Fact]
        public void TablesFollowRangeAndTheSummaryShowsTheInputs()
        {
            Preferences.Set("MaxRange", 600f);
            Preferences.Set("Interval", 100f);
            var input = LocalSettings.Get4DOFInputFromStorage(TestBullets.FourDof(), null);
            // The pages summarising the inputs are built from the same input as the table below,
            // so the displayed values match what was solved.
            var pages = InputPagerItem.FromFourDofInput(input, 1, 59, UnitOfMeasure.English, UnitOfMeasure.English);
            var fourDof = new HteHelper().CalculateTable4Dof(input, ResultsIn.MOA).Outputs;
            var bc = new HteHelper().CalculateTableBc(null, ResultsIn.MOA).Outputs;

            // MaxRange 600 and Interval 100 give seven rows, from 0 to 600.
            Assert.Equal(new double[] { 0, 100, 200, 300, 400, 500, 600 }, fourDof.Select(m => Math.Round(m.Range)));
            // Pairs each row from 200 onward with the row before it, so the muzzle row is left
            // out. Past the zero, every step out must need more come-up and carry less velocity.
            Assert.All(fourDof.Skip(2).Zip(fourDof.Skip(1)), m => Assert.True(m.First.TotalComeUp > m.Second.TotalComeUp && m.First.Velocity < m.Second.Velocity));
            Assert.All(bc.Zip(fourDof), m => Assert.InRange(m.First.TotalComeUp - m.Second.TotalComeUp, -0.1, 0.1));
            // No test here sets Pressure, so the 29.92 shown comes from the stored default.
            Assert.Contains(pages, m => m.Title4 == "PRESSURE" && m.Value4 == "29.92 inHG");
            Assert.Contains(pages, m => m.Title4 == "MUZZLE VELOCITY" && m.Value4 == "2600 F/S");
            Assert.Contains(InputPagerItem.FromBallisticInput(LocalSettings.GetBallisticsInput(UnitOfMeasure.English), null), m => m.Title4 == "DRAG FUNCTION" && m.Value4 == "G7");
        }

        [Fact]
        public void RangeCardTargetsAreSolvedLikeTheHud()
        {
            // Yards in, meters out: the target's wind stays in the input units.
            var favorite = Rifle(UnitOfMeasure.Metric);
            LocalSettings.AddRangeCard("Ridge");
            var card = LocalSettings.GetRangeCards().Single();
            // Six targets are asserted below. targets[3] is the one compared with the HUD solved
            // at Distance 400.
            card.AddTargets(100, 600, UnitOfMeasure.English, UnitOfMeasure.Metric);
            LocalSettings.SaveRangeCard(card);

            var targets = LocalSettings.GetRangeCard(card.Id).Targets;
            var results = targets.Select(m => new HteHelper().CalculateRangeCard4Dof(TestBullets.FourDof(), favorite, card.Id, m.Id)).ToList();
            Preferences.Set("Distance", 400f);
            var hud = new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), favorite, ResultsIn.MOA);

            Assert.Equal(6, targets.Count);
            // Stepping forward and back from the fourth target must return its neighbours in list
            // order.
            Assert.Equal(targets[4].Id, LocalSettings.GetNextTarget(card.Id, targets[3].Id).Id);
            Assert.Equal(targets[2].Id, LocalSettings.GetPreviousTarget(card.Id, targets[3].Id).Id);
            // Each target's come-up is compared with the one before it, so the results must grow
            // with distance.
            Assert.All(results.Skip(1).Zip(results), m => Assert.True(m.First.ComeUpMoa > m.Second.ComeUpMoa));
            // The HUD and the range card share the favorite and the bullet, so at the same
            // distance they agree to three decimals.
            Assert.Equal(hud.ComeUpMoa, results[3].ComeUpMoa, 3);
            Assert.Equal(hud.WindDriftMoa, results[3].WindDriftMoa, 3);
            // Removing the only card must leave the stored list empty, which the next assert
            // checks.
            LocalSettings.RemoveRangeCard(card.Id);
            Assert.Empty(LocalSettings.GetRangeCards());
        }

        [Fact]
        public async Task ZeroAngleReproducesTheObservedImpact()
        {
            // Impact 2 MOA high at the 100 yd zero target (impact units default to MOA), no wind.
            var result = await ZeroAngleEngine.Calculate(TestBullets.FourDof(), UnitOfMeasure.English, UnitOfMeasure.English,
                "0", "59", "50", "2600", "0", "1.5", "0", "29.92", "90", "10", "1", "100", 0.308f, "2", "0", null, null);
            // The wind is cleared to match the windless zero, and UseZeroAngle makes the HUD use
            // the angle just found in place of its own zeroing.
            Preferences.Set("WindSpeed", 0f);
            Preferences.Set("UseZeroAngle", true);
            Preferences.Set("ZeroAngle", result.ZeroAngle);
            Preferences.Set("Distance", 100f);
            var hud = new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);

            Assert.InRange(result.ZeroAngle, 0.05f, 0.2f);
            Assert.Equal(HTE_Status.HTE_Valid, hud.Status);
            // At the zero range, a shot observed 2 MOA high must come back as a correction of
            // about −2 MOA.
            Assert.InRange(hud.ComeUpMoa, -2.1f, -1.9f);
        }

        [Fact]
        public void AxialFormFactorIsFoundFromTheComeUpItGives()
        {
            Preferences.Set("Distance", 800f);
            var favorite = Rifle();
            // The table is asserted to hold 21 rows. The 1.04 row is found by tolerance because
            // the form factors are floats.
            var table = AxialFormFactorViewModel.GetAxialFormFactors(TestBullets.FourDof(), favorite);
            var measured = table.Single(m => Math.Abs(m.AxialFormFactor - 1.04f) < 0.001f);
            // Feeding back the come-up that 1.04 produced must recover 1.04 within 0.002, so the
            // search inverts the table.
            var found = AxialFormFactorCalculationResult.GetAxialFormFactorFromActualComeUp(TestBullets.FourDof(), favorite,
                new AxialFormFactorNumbers { Value = measured.ComeUpMoa, Units = ResultsIn.MOA });

            Assert.Equal(21, table.Count);
            // Each row's come-up is compared with the row before it, so a later row in the table
            // must need more come-up.
            Assert.All(table.Skip(1).Zip(table), m => Assert.True(m.First.ComeUpMoa > m.Second.ComeUpMoa));
            Assert.True(found.IsSolutionValid);
            Assert.InRange(found.AxialFormFactor, 1.038f, 1.042f);

            // A load whose velocity follows the temperature is solved with the same adjusted velocity as its table.
            favorite.HasSensitivityFactor = true;
            // With a sensitivity factor and baseline temperature, the muzzle velocity is adjusted
            // for temperature. Both the table and the search must apply the same adjustment for
            // 1.04 to come back.
            favorite.SensitivityFactor = 2;
            favorite.BaselineTemperature = 20;
            measured = AxialFormFactorViewModel.GetAxialFormFactors(TestBullets.FourDof(), favorite).Single(m => Math.Abs(m.AxialFormFactor - 1.04f) < 0.001f);
            found = AxialFormFactorCalculationResult.GetAxialFormFactorFromActualComeUp(TestBullets.FourDof(), favorite,
                new AxialFormFactorNumbers { Value = measured.ComeUpMoa, Units = ResultsIn.MOA });
            Assert.InRange(found.AxialFormFactor, 1.038f, 1.042f);
        }

        [Fact]
        public void LeadGrowsWithTargetSpeedAcrossTheLine()
        {
            Preferences.Set("Distance", 800f);
            Preferences.Set("MovingTargetsEnabled", true);
            Preferences.Set("TargetSpeedUnits", (int)UnitOfMeasure.English);
            Preferences.Set("TargetDirection", 90f);
            // Each call writes TargetSpeed and then solves. TargetDirection must therefore be set
            // before the call that uses it.
            Func<float, Hud4DofCaluclationResult> solve = speed =>
            {
                Preferences.Set("TargetSpeed", speed);
                return new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);
            };
            var slow = solve(5);
            var fast = solve(10);
            Preferences.Set("TargetDirection", 0f);
            var headOn = solve(10);

            Assert.InRange(slow.LeadInches, 90, 130);
            // The distance is the same, so the time of flight is too, and doubling the target
            // speed doubles the lead angle.
            Assert.Equal(2 * slow.LeadMoa, fast.LeadMoa, 2);
            // A target moving straight along the line of fire (direction 0) needs no lead.
            Assert.Equal(0, headOn.LeadMoa, 3);
        }
    }
}

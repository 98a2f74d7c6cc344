/*
 * Checks the 4-DOF HUD solver against expected trends rather than exact figures. The solver reads
 * its inputs from Preferences. The constructor therefore clears them and sets English units, a
 * muzzle velocity of 2600, a zero range of 100 and a wind direction of 90. Solve writes distance
 * and wind speed before each call.
 */
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    public class HudTests
    {
        public HudTests()
        {
            Preferences.Clear();
            Preferences.Set("InputUnits", (int)UnitOfMeasure.English);
            Preferences.Set("OutputUnits", (int)UnitOfMeasure.English);
            Preferences.Set("MVelocity", 2600f);
            Preferences.Set("ZeroRange", 100f);
            Preferences.Set("WindDirection", 90f);
        }

        static Hud4DofCaluclationResult Solve(float distance, float windSpeed)
        {
            Preferences.Set("Distance", distance);
            Preferences.Set("WindSpeed", windSpeed);
            return new HteHelper().CalculateHud4Dof(TestBullets.FourDof(), null, ResultsIn.MOA);
        }

        [Fact]
        public void FourDofSolutionFollowsRangeAndWind()
        {
            var near = Solve(500, 10);
            var far = Solve(800, 10);
            var windy = Solve(500, 20);

            Assert.Equal(HTE_Status.HTE_Valid, near.Status);
            Assert.InRange(near.ComeUpMoa, 5, 20);
            Assert.True(far.ComeUpMoa > near.ComeUpMoa + 5);
            // Doubling the wind from 10 to 20 must more than 1.8 times the drift, so drift grows
            // close to in step with wind speed.
            Assert.True(System.Math.Abs(windy.WindDriftMoa) > System.Math.Abs(near.WindDriftMoa) * 1.8);
        }
    }
}

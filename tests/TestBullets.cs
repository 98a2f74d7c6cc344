/*
 * Builds a fixed 4-DOF bullet for tests, storing each aerodynamic coefficient as a JSON array with
 * one entry per Mach row; drag follows the G7 column scaled by the caller, other coefficients stay
 * constant across Mach, and Magnus moments vary only with angle of attack.
 */
using System.Linq;
using Melvalio.Shared.Models;
using Newtonsoft.Json;

namespace Melvalio.Tests
{
    /// <summary>A 175 gr .308 4-DOF bullet: the standard G7 drag column and plain aerodynamic values, 30 Mach rows.</summary>
    public static class TestBullets
    {
        /// <summary>
        /// Coefficient columns pair with these rows by index, so every column must keep these 30
        /// entries.
        /// </summary>
        static readonly float[] Mach = { 0.01f, 0.5f, 0.7f, 0.8f, 0.85f, 0.875f, 0.9f, 0.925f, 0.95f, 0.975f, 1.0f, 1.025f, 1.05f, 1.075f, 1.1f, 1.15f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.8f, 2.0f, 2.2f, 2.5f, 3.0f, 3.5f, 4.0f, 4.5f, 5.0f };
        /// <summary>
        /// Drag coefficient for the Mach row at the same index.
        /// </summary>
        static readonly float[] G7 = { 0.1198f, 0.1194f, 0.1202f, 0.1242f, 0.1306f, 0.1368f, 0.1464f, 0.1660f, 0.2054f, 0.2993f, 0.3803f, 0.4015f, 0.4043f, 0.4034f, 0.4014f, 0.3955f, 0.3884f, 0.3732f, 0.3580f, 0.3440f, 0.3315f, 0.3117f, 0.2980f, 0.2864f, 0.2697f, 0.2424f, 0.2154f, 0.1935f, 0.1750f, 0.1618f };

        /// <summary>
        /// Repeats one value per Mach row, so Column(4f) gives thirty 4s.
        /// </summary>
        static string Column(float value) => JsonConvert.SerializeObject(Mach.Select(m => value));

        // The Magnus moment table holds the moment at each angle of attack (degrees), not its slope.
        static string Magnus(float degrees) => Column(0.2f * (float)System.Math.Sin(degrees * System.Math.PI / 180));

        /// <summary>
        /// dragFactor scales each drag entry, so 1.1 turns 0.1198 into about 0.1318; Magnus(10f)
        /// fills its column with 0.2 × sin 10° ≈ 0.0347.
        /// </summary>
        public static Bullet FourDof(float dragFactor = 1f) => new Bullet
        {
            Id = "test-4dof",
            Name = "Test 175gr",
            Is4Dof = true,
            Weight = 175,
            BoreDiameter = 0.308m,
            ReferenceDiameter = 0.0078232m,
            TransverseInertia = 0.000000519m,
            AxialInertia = 0.0000000922m,
            CgPosition = 0.0222m,
            GyroStableMinTwist = 8,
            MachNumber = JsonConvert.SerializeObject(Mach),
            ZeroYawDrag = JsonConvert.SerializeObject(G7.Select(m => m * dragFactor)),
            YawDrag = Column(4f),
            NormalForce = Column(2.6f),
            MagnusForce = Column(-0.4f),
            PitchingMomemnt = Column(2.8f),
            PitchDampingMoment = Column(-6f),
            RollDampingMoment = Column(-0.012f),
            MagnusMoment0 = Magnus(0f),
            MagnusMoment1 = Magnus(1f),
            MagnusMoment2 = Magnus(2f),
            MagnusMoment3 = Magnus(3f),
            MagnusMoment4 = Magnus(4f),
            MagnusMoment5 = Magnus(5f),
            MagnusMoment75 = Magnus(7.5f),
            MagnusMoment10 = Magnus(10f)
        };
    }
}

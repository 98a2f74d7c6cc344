/*
 * Stores one saved rifle and load setup for a user: identifying text, ballistic inputs such as
 * bore, twist, velocity and coefficients, handload details, environment readings and an optional
 * photo, with validation attributes on the key numeric fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;

namespace Melvalio.Shared
{
    public class Favorite : ObnoliaTableData
    {
        [Required]
        [Display(Name = "Favorite Title")]
        public string Title { get; set; }

        [Display(Name = "Rifle")]
        public string Gun { get; set; }
        public string Optics { get; set; }

        [Required]
        public DateTime DateCreatedUtc { get; set; }

        [Required]
        [Display(Name = "Bore Diameter")]
        [MelvalioRange(0.168, 0.500, 4.32, 12.7)]
        public double BoreDiameter { get; set; }

        [Required]
        [Display(Name = "Barrel Twist")]
        [MelvalioRange(4f, 30f, 102f, 508.0f)]
        public double BarrelTwist { get; set; }

        [Required]
        [Display(Name = "M Velocity")]
        [MelvalioRange(100f, 4600f, 30f, 1400f)]
        public double MVelocity { get; set; }

        [Required]
        [Display(Name = "Sight Height")]
        [MelvalioRange(0f, 4f, 0f, 10f)]
        public double SightHeight { get; set; }

        [MelvalioRange(0.9, 1.1, 0.9, 1.1)]
        public double AxialFormFactor { get; set; }

        /// <summary>
        /// Unit and result choices are kept as plain integers rather than enum types, so any int
        /// value can be stored.
        /// </summary>
        public int InputUnits { get; set; }
        public int OutputUnits { get; set; }
        public int ResultsIn { get; set; }
        public double ZeroRange { get; set; }
        public string BulletId { get; set; }
        public string AmmunitionId { get; set; }
        public bool UseZeroAngle { get; set; }
        public bool IsFourDof { get; set; }
        public bool HasCustomLoad { get; set; }
        public string Case { get; set; }
        public string Primer { get; set; }
        public string Powder { get; set; }
        public string Weight { get; set; }
        public bool HasSensitivityFactor { get; set; }
        public double SensitivityFactor { get; set; }
        public double BaselineTemperature { get; set; }
        public double G7Coefficient { get; set; }
        public double G1Coefficient { get; set; }
        public string CustomBulletName { get; set; }
        public bool UseG1 { get; set; }
        public string CartridgeOverallLength { get; set; }
        public string ChargeWeight { get; set; }
        public DateTime DateUpdatedUtc { get; set; }
        public double WindageOffset { get; set; }
        public bool IsLeftHandTwist { get; set; }
        public string Notes { get; set; }

        [Required]
        public string UserId { get; set; }

        /// <summary>
        /// Raw image bytes. Because this property has no Required attribute, validation accepts a
        /// null array.
        /// </summary>
        public byte[] Photo { get; set; }

        /// <summary>
        /// The environment fields below carry no range attributes, so validation accepts any value
        /// for them.
        /// </summary>
        public double Distance { get; set; }
        public double Altitude { get; set; }
        public double Pressure { get; set; }
        public double Temperature { get; set; }
        public double Humidity { get; set; }
        public double ImpactHeight { get; set; }
    }
}

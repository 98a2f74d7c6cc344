/*
 * Holds one saved ballistic calculation as a flat table record: the shot, atmosphere, rifle and
 * bullet inputs, the load description, the owner and the creation time. The class only stores
 * values and does no conversion or checks, so whatever the doubles mean is set by the code that
 * fills them.
 */
using System;
using UnitsNet;
using UnitsNet.Units;

namespace Melvalio.Shared.Models
{
    public class CalculationResult : ObnoliaTableData
    {
        public string Name { get; set; }
        public string Notes { get; set; }
        public double MuzzleVelocity { get; set; }
        public double MaxRange { get; set; }
        public double Interval { get; set; }
        public double ZeroRange { get; set; }
        public double SightHeight { get; set; }
        public double ShootingAngle { get; set; }
        public double WindSpeed { get; set; }
        public double WindAngle { get; set; }
        public double Alititude { get; set; }
        public double Pressure { get; set; }
        public double Temperature { get; set; }
        public double Humidity { get; set; }
        public double BarrelTwist { get; set; }
        public double BoreDiameter { get; set; }
        public double AxialFormFactor { get; set; }
        public double Distance { get; set; }
        public double Latitude { get; set; }
        public double AzimuthOfFire { get; set; }
        public double BaselineTemperature { get; set; }
        /// <summary>
        /// Besides BulletId, the record keeps its own drag function, ballistic coefficient and
        /// weight fields.
        /// </summary>
        public string BulletId { get; set; }
        /// <summary>
        /// The two metric flags are plain booleans stored beside the numbers; nothing here ties
        /// them to the numeric fields.
        /// </summary>
        public bool InputIsMetric { get; set;}
        public bool OutputIsMetric { get; set;}
        public double SensitivityFactor { get; set; }
        public bool UseZeroAngle { get; set; }
        public double Trajectory { get; set; }
        public string DragFunction { get; set; }
        public double BallisticCoefficient { get; set; }
        public double Weight { get; set; }
        public bool HasSensitivityFactor { get; set; }
        public string BulletCase { get; set; }
        public string BulletPrimer { get; set; }
        public string BulletPowder { get; set; }
        /// <summary>
        /// The load's weight and cartridge overall length are kept as free text, separate from the
        /// numeric Weight.
        /// </summary>
        public string BulletWeightText { get; set; }
        public string BulletCartridgeOverallLength { get; set; }
        public bool IsStandard { get; set; }
        public int ResultsIn { get; set; }
        public string FavoriteGun { get; set; }
        public string FavoriteOptics { get; set; }
        public string UserId { get; set; }
        public DateTime DateCreatedUtc { get; set; }
    }
}

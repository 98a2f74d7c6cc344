/*
 * One target row on a range card. It holds distance, computed come-up, windage and lead, wind and
 * angle inputs, and moving-target settings, with flags for recalculation and locking.
 */
using System;

namespace Melvalio.Shared.Models
{
    public class RangeCardTargetViewModel
    {
        public string Id { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        public float Distance { get; set; }

        public float ComeUp { get; set; }

        public float Windage { get; set; }

        public int WindSpeed { get; set; }

        public float WindDirection { get; set; }

        public float ShootingAngle { get; set; }

        public float AzimuthOfFire { get; set; }

        public bool MovingTargetsEnabled { get; set; }

        public float TargetSpeed { get; set; }

        public UnitOfMeasure TargetSpeedUnits { get; set; }

        public float TargetDirection { get; set; }

        public float TargetLead { get; set; }

        public ResultsIn TargetLeadUnits { get; set; }

        public bool NeedsRecalculating { get; set; }

        public bool IsLocked { get; set; }

        public RangeCardTargetViewModel()
        {

        }

        /// <summary>
        /// A new target gets a fresh GUID id and the default distance for the output units. Wind
        /// speed and direction come from preferences, falling back to InputNames' default speed and
        /// 90 degrees. Target direction is 90 and the row is marked for recalculation.
        /// </summary>
        public RangeCardTargetViewModel(string name, int position, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            Id = Guid.NewGuid().ToString();
            Name = name;
            Order = position;
            Distance = InputNames.DistanceDefault(outputUnits, false);
            // The stored wind speed is a float and is rounded to the nearest whole number for this
            // int property.
            WindSpeed = (int)Math.Round(Microsoft.Maui.Storage.Preferences.Get("WindSpeed", InputNames.WindSpeedDefault(inputUnits, false)));
            WindDirection = Microsoft.Maui.Storage.Preferences.Get("WindDirection", 90f);
            ShootingAngle = 0;
            TargetDirection = 90;
            NeedsRecalculating = true;
            IsLocked = false;

        }

        public void CalculateWindDirection(float windAzimuth)
        {
            // Converts a wind azimuth into a direction relative to the azimuth of fire. Example:
            // wind 30 and fire 300 give 30 + 360 - 300 = 90. The added 360 keeps the result from
            // going negative when both azimuths lie between 0 and 360. The rounding to whole
            // degrees happens before % 360, so equal azimuths give 360 and then 0.
            WindDirection = (float)Math.Round((double)(windAzimuth + 360 - this.AzimuthOfFire), 0, MidpointRounding.AwayFromZero) % 360;
        }
    }
}

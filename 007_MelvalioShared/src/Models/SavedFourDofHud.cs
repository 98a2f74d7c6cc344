/*
 * Captures a named snapshot of shot, atmosphere and earth-rotation settings. It is built by
 * copying an existing snapshot or, when none is given, from the stored 4DOF input with some
 * preference overrides. ApplyValues writes the values, except Name, back to Preferences.
 */
using Microsoft.Maui.Storage;
using UnitsNet;

namespace Melvalio.Shared.Models
{
    public class SavedFourDofHud : BaseVariables
    {
        public float ShootingAzimuth { get; set; }
        public float EarthLatitude { get; set; }
        public bool UseEarthBasedEffects { get; set; }

        public SavedFourDofHud()
        {
        }

        public SavedFourDofHud(string name, SavedFourDofHud existing)
        {
            Name = name;
            if (existing == null)
            {
                var outputs = LocalSettings.Get4DOFInputFromStorage();
                // Altitude, pressure, temperature and wind speed take a saved preference when its
                // key exists; the rest, including latitude and firing azimuth, come only from the
                // stored input.
                Altitude = Preferences.Get("Altitude", outputs.UserInput.Altitude);
                Distance = outputs.UserInput.Distance;
                EarthLatitude = outputs.UserInput.EarthLatitude;
                Humidity = outputs.UserInput.Humidity;
                Pressure = Preferences.Get("Pressure", outputs.UserInput.AirPressure);
                ShootingAngle = outputs.UserInput.ShootingAngle;
                ShootingAzimuth = outputs.UserInput.ShootingAzimuth;
                // Earth-based effects count as on only when CoriolisOption is exactly 1; any other
                // value means off.
                UseEarthBasedEffects = outputs.UserInput.CoriolisOption == 1;
                Temperature = Preferences.Get("Temperature", outputs.UserInput.AirTemperature);
                WindAngle = outputs.UserInput.WindAngle;
                WindSpeed = Preferences.Get("WindSpeed", outputs.UserInput.WindSpeed);
                // RangeUnitsOption is 1-based, so subtracting 1 gives UsStandard for 1 and Metric
                // for 2.
                OutputUnits = (UnitOfMeasure)(outputs.UserInput.RangeUnitsOption - 1);
            }
            else
            {
                Altitude = existing.Altitude;
                Distance = existing.Distance;
                EarthLatitude = existing.EarthLatitude;
                Humidity = existing.Humidity;
                Pressure = existing.Pressure;
                ShootingAngle = existing.ShootingAngle;
                ShootingAzimuth = existing.ShootingAzimuth;
                UseEarthBasedEffects = existing.UseEarthBasedEffects;
                Temperature = existing.Temperature;
                WindAngle = existing.WindAngle;
                WindSpeed = existing.WindSpeed;
                OutputUnits = existing.OutputUnits;
            }
        }

        public void ApplyValues()
        {
            Preferences.Set("Altitude", Altitude);
            Preferences.Set("Distance", Distance);
            // Some keys differ from the property names: EarthLatitude goes to Latitude,
            // ShootingAzimuth to AzimuthOfFire, UseEarthBasedEffects to EarthEffects and WindAngle
            // to WindDirection. OutputUnits is stored as its int value.
            Preferences.Set("Latitude", EarthLatitude);
            Preferences.Set("Humidity", Humidity);
            Preferences.Set("Pressure", Pressure);
            Preferences.Set("ShootingAngle", ShootingAngle);
            Preferences.Set("AzimuthOfFire", ShootingAzimuth);
            Preferences.Set("EarthEffects", UseEarthBasedEffects);
            Preferences.Set("Temperature", Temperature);
            Preferences.Set("WindDirection", WindAngle);
            Preferences.Set("WindSpeed", WindSpeed);
            Preferences.Set("OutputUnits", (int)OutputUnits);
        }
    }
}

/*
 * Captures a named snapshot of shot and atmosphere values and can push it back into app
 * preferences. A new snapshot either copies an existing one or, when none is given, reads the
 * stored 4DOF input and lets saved preferences override some fields. ApplyValues writes the
 * values, except Name, to Preferences.
 */
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Models
{
    public class SavedBcHud : BaseVariables
    {
        public SavedBcHud()
        {

        }

        public SavedBcHud(string name, SavedBcHud existing)
            : base()
        {
            Name = name;
            if (existing == null)
            {
                var outputs = LocalSettings.Get4DOFInputFromStorage();
                // Altitude, pressure, temperature and wind speed prefer a saved preference and use
                // the stored input only when the key is absent; the other fields always come from
                // the stored input.
                Altitude = Preferences.Get("Altitude", outputs.UserInput.Altitude);
                Distance = outputs.UserInput.Distance;
                Humidity = outputs.UserInput.Humidity;
                Pressure = Preferences.Get("Pressure", outputs.UserInput.AirPressure);
                Temperature = Preferences.Get("Temperature", outputs.UserInput.AirTemperature);
                ShootingAngle = outputs.UserInput.ShootingAngle;
                WindAngle = outputs.UserInput.WindAngle;
                WindSpeed = Preferences.Get("WindSpeed", outputs.UserInput.WindSpeed);
                // RangeUnitsOption is stored 1-based, as ZeroAngleEngine writes it, so 1 maps to
                // UsStandard and 2 to Metric.
                OutputUnits = (UnitOfMeasure)(outputs.UserInput.RangeUnitsOption - 1);
            }
            else
            {
                Altitude = existing.Altitude;
                Distance = existing.Distance;
                Humidity = existing.Humidity;
                Pressure = existing.Pressure;
                Temperature = existing.Temperature;
                ShootingAngle = existing.ShootingAngle;
                WindAngle = existing.WindAngle;
                WindSpeed = existing.WindSpeed;
                OutputUnits = existing.OutputUnits;
            }
        }

        public void ApplyValues()
        {
            Preferences.Set("Altitude", Altitude);
            Preferences.Set("Distance", Distance);
            Preferences.Set("Humidity", Humidity);
            Preferences.Set("Pressure", Pressure);
            Preferences.Set("ShootingAngle", ShootingAngle);
            Preferences.Set("Temperature", Temperature);
            Preferences.Set("WindDirection", WindAngle);
            Preferences.Set("WindSpeed", WindSpeed);
            Preferences.Set("OutputUnits", (int)OutputUnits);
        }
    }
}

/*
 * A plain set of shot conditions with no logic: temperature, pressure, wind angle and speed,
 * distance, altitude, humidity, shooting angle, a name and output units.
 */
namespace Melvalio.Shared.Models
{
    public class BaseVariables
    {
        public float Temperature { get; set; }
        public float Pressure { get; set; }
        public float WindAngle { get; set; }
        public float WindSpeed { get; set; }
        public float Distance { get; set; }
        public float Altitude { get; set; }
        public float Humidity { get; set; }
        public string Name { get; set; }

        public float ShootingAngle { get; set; }

        public UnitOfMeasure OutputUnits { get; set; }
    }
}

/*
 * Holds the ballistic inputs and unit flags that InputPagerItem.FromBallisticInput formats into
 * display pages. That method converts the wind, altitude, pressure and temperature fields of the
 * caller's instance in place.
 */
namespace Melvalio.Shared
{

    public class BallisticsInput
    {
        public double MuzzleVelocity { get; set; }
        public double MaxRange { get; set; }
        public double Interval { get; set; }
        public double ZeroRange { get; set; }
        public double SightHeight { get; set; }
        public double ShootingAngle { get; set; }
        public double WindSpeed { get; set; }
        public double WindAngle { get; set; }
        public double Altitude { get; set; }
        public double Pressure { get; set; }
        public double Temperature { get; set; }
        public double Humidity { get; set; }
        public double Distance { get; set; }
        public double BallisticCoefficient { get; set; }
        public string? DragFunction { get; set; }
        public double Weight { get; set; }
        /// <summary>
        /// IsMetric picks the input labels and source units; IsOutputMetric only picks the range
        /// label, YDS or M.
        /// </summary>
        public bool IsMetric { get; set; }
        public bool IsOutputMetric { get; set; }
    }
}

/*
 * Turns raw byte packets from several weather meters and a rangefinder into BleData readings,
 * decoding little-endian fields into wind, temperature, humidity, pressure, altitude, range,
 * elevation and azimuth values, each with an availability flag. Wind speed and direction from
 * every weather source pass through one pair of static rolling lists, so all devices and calls
 * share the same averages, shaped by the static AveragingType and AveragingQuantity. The two full
 * weather decoders build values in mph, feet, inHg and °F, make wind direction relative to the
 * AzimuthOfFire preference, and hand the result to LocalSettings.ConvertCustomUnits.
 * ConvertToMetric later rewrites an instance's imperial values in place.
 */
using Microsoft.Maui.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Melvalio.Shared.Helpers;
using UnitsNet;
using UnitsNet.Units;

namespace Melvalio.Shared
{
    public class BleData
    {
        #region Properties

        public double Altitude { get; set; }
        public double Temperature { get; set; } 
        public double Humidity { get; set; }
        public double Pressure { get; set; }
        public double WindSpeed { get; set; }
        public double WindDirection { get; set; }

        public bool IsWindDirectionAvailable { get; set; }
        public bool IsAltitudeAvailable { get; set; }
        public bool IsHumidityAvailable { get; set; }
        public bool IsTemperatureAvailable { get; set; }
        public bool IsPressureAvailable { get; set; }
        public bool IsWindSpeedAvailable { get; set; }
        /// <summary>
        /// True when any of the five weather flags is set; a wind direction alone does not make it
        /// true, because that flag is not part of the check.
        /// </summary>
        public bool IsWeatherAvailable => IsWindSpeedAvailable || IsTemperatureAvailable || IsPressureAvailable || IsHumidityAvailable || IsAltitudeAvailable;

        public float Elevation { get; set; }
        public float ElevationAccuracy { get; set; }
        public float Range { get; set; }
        public float RangeAccuracy { get; set; }
        public float Azimuth { get; set; }
        public float AzimuthAccuracy { get; set; }

        public bool IsRangeFinderAvailable { get; set; }
        public bool IsElevationAvailable { get; set; }
        public bool IsRangeAvailable { get; set; }
        public bool IsAzimuthAvailable { get; set; }

        /// <summary>
        /// Shared by every decoder and instance; selects how AdjustList trims the rolling lists,
        /// with AveragingQuantity giving the seconds kept in Time mode or the sample count in any
        /// other mode except None.
        /// </summary>
        public static AveragingType AveragingType { get; set; }

        public static int AveragingQuantity { get; set; }

        //Initialize falues and averages
        public static List<Tuple<double, DateTime>> windDirectionAverages = new List<Tuple<double, DateTime>>();
        /// <summary>
        /// The newest sample sits at index 0, paired with the DateTime.Now of its insertion; the
        /// averaging methods replace these fields with whatever AdjustList returns.
        /// </summary>
        public static List<Tuple<double, DateTime>> windsSpeedAverages = new List<Tuple<double, DateTime>>();

        #endregion

        #region Wind Averaging

        /// <summary>
        /// Averages unit vectors instead of the raw angles, so samples of 350° and 10° give 0° (the
        /// sine terms cancel and the cosine average is about 0.985) rather than 180°.
        /// </summary>
        public static double AverageWindDirection(double windDirection)
        {
            //Vetor average
            //https://www.campbellsci.com/blog/vector-averaged-wind-directions
            windDirectionAverages = AdjustList(windDirectionAverages, windDirection);

            var sinAverage = windDirectionAverages.Sum(a => Math.Sin(Angle.FromDegrees(a.Item1).Radians)) / windDirectionAverages.Count;
            var cosAverage = windDirectionAverages.Sum(a => Math.Cos(Angle.FromDegrees(a.Item1).Radians)) / windDirectionAverages.Count;
            // Atan of the ratio covers only -90° to 90°; the branches below use the signs of the
            // two averages to recover the full 0–360° angle.
            var deg = Angle.FromRadians(Math.Atan(sinAverage / cosAverage)).Degrees;

            // Left half-plane: a single 180° sample has cosine -1 and a sine of nearly 0, Atan
            // gives about 0, and adding 180 returns 180.
            if(cosAverage < 0)
            {
                deg = deg + 180;
            }
            else if(sinAverage < 0 &&  cosAverage > 0)
            {
                deg = deg + 360;
            }

            return deg;
        }

        /// <summary>
        /// Returns the plain mean of the speeds AdjustList keeps; with AveragingType.None that is
        /// just the new value.
        /// </summary>
        public static double AverageWindSpeed(double windSpeed)
        {
            windsSpeedAverages = AdjustList(windsSpeedAverages, windSpeed);
            return windsSpeedAverages.Select(m => m.Item1).Average();
        }

        /// <summary>
        /// Inserts the value at the front with the current time, then trims according to
        /// AveragingType. None clears and reuses the passed list; Time and count modes build and
        /// return a new list while the passed list keeps the extra entry, so callers must use the
        /// return value.
        /// </summary>
        public static List<Tuple<double, DateTime>> AdjustList(List<Tuple<double, DateTime>> list, double value)
        {
            if (AveragingType == AveragingType.None)
            {
                list.Clear();
                list.Insert(0, new Tuple<double, DateTime>(value, DateTime.Now));
                return list;
            }

            list.Insert(0, new Tuple<double, DateTime>(value, DateTime.Now));

            if (AveragingType == AveragingType.Time)
            {
                var firstValue = list.FirstOrDefault();
                // Keeps only entries strictly newer than the newest timestamp minus
                // AveragingQuantity seconds: with 10, a sample exactly 10 s older than the newest
                // is dropped. AveragingQuantity must be positive, or the new sample itself is cut.
                var cutoffTime = firstValue.Item2.AddSeconds(-AveragingQuantity);
                list = list.Where(m => m.Item2 > cutoffTime).ToList();

                return list;
            }

            // Count mode keeps the newest AveragingQuantity entries: with 3, the list [6,5,4,3]
            // becomes [6,5,4] and the speed average is 5. The quantity must be at least 1, or the
            // list ends up empty.
            list = list.Take(AveragingQuantity).ToList();


            return list;
        }
        #endregion

        #region Weather
        /// <summary>
        /// Reads the weather packet up to byte 13 and the compass packet up to byte 7, so they need
        /// at least 14 and 8 bytes; every field is a little-endian pair with the high byte second.
        /// </summary>
        public static BleData FromWeatherMeter(byte[] weatherMeterdata, byte[] compassData)
        {
            // The Int16 cast makes these fields signed: the bytes 0xFF, 0xFF give -1, not 65535.
            var compassX = (Int16)((compassData[1] << 8 & 0xFF00) | (compassData[0] & 0xFF));

            var compassY = (Int16)((compassData[3] << 8 & 0xFF00) | (compassData[2] & 0xFF));

            var compassZ = (Int16)((compassData[5] << 8 & 0xFF00) | (compassData[4] & 0xFF));

            var compassWin = (Int16)((compassData[7] << 8 & 0xFF00) | (compassData[6] & 0xFF));

            var weatherX = (Int16)((weatherMeterdata[3] << 8 & 0xFF00) | (weatherMeterdata[2] & 0xFF));

            var weatherY = (Int16)((weatherMeterdata[5] << 8 & 0xFF00) | (weatherMeterdata[4] & 0xFF));

            var weatherZ = (Int16)((weatherMeterdata[7] << 8 & 0xFF00) | (weatherMeterdata[6] & 0xFF));

            // The blade count is not cast to Int16, so it stays unsigned (0–65535) before RpmToMph
            // turns it into mph.
            var blades = ((weatherMeterdata[1] << 8 & 0xFF00) | (weatherMeterdata[0] & 0xFF));

            // Temperature arrives in tenths of °C: bytes 0xFA, 0x00 give 250, which becomes 25.0
            // °C.
            var celsius = (Int16)((weatherMeterdata[9] << 8 & 0xFF00) | (weatherMeterdata[8] & 0xFF)) / 10f;

            // Pressure arrives in tenths; the 0.02953 factor below yields the inHg value that
            // ConvertCustomUnits is told it receives.
            var pressure = ((Int16)((weatherMeterdata[13] << 8 & 0xFF00) | (weatherMeterdata[12] & 0xFF))) / 10f;

            var humidity = (Int16)((weatherMeterdata[11] << 8 & 0xFF00) | (weatherMeterdata[10] & 0xFF));

            var heading = (int)HeadingFromXYZ(weatherX, weatherY, weatherZ, compassX, compassY, compassZ, compassWin);
            var azimuthOfFireVal = Preferences.Get("AzimuthOfFire", 0f);
            // Direction is made relative to the stored AzimuthOfFire (default 0): heading 30 with
            // azimuth 90 gives 30 - 90 + 360 = 300, and heading 120 with azimuth 90 gives 30.
            var windDirection = (int)(heading - azimuthOfFireVal + (azimuthOfFireVal > heading ? 360 : 0));

            // The values are built in mph, feet, inHg and °F and passed with those units to
            // LocalSettings.ConvertCustomUnits, whose result is returned; this packet carries no
            // altitude, so it stays 0 with its flag false.
            var bleData = LocalSettings.ConvertCustomUnits(new BleData
            {
                WindDirection = AverageWindDirection(windDirection),
                IsWindDirectionAvailable = true,
                Humidity = humidity,
                IsHumidityAvailable = true,
                Temperature = UnitsNet.Temperature.FromDegreesCelsius(celsius).DegreesFahrenheit,
                IsTemperatureAvailable = true,
                Altitude = 0,
                IsAltitudeAvailable = false,
                Pressure = pressure * .02953,
                IsPressureAvailable = true,
                WindSpeed = AverageWindSpeed(RpmToMph(blades)),
                IsWindSpeedAvailable = true,
            }, SpeedUnit.MilePerHour, LengthUnit.Foot, Helpers.PressureUnit.InHG, TemperatureUnit.DegreeFahrenheit);
            return bleData;
        }

        /// <summary>
        /// Decodes a sensor packet (bytes 0–11) and a derived-measurement packet (bytes 4–8) as
        /// unsigned little-endian fields, with separate sign handling for temperature and altitude.
        /// </summary>
        public static BleData FromKestrel(byte[] sensorBytes, byte[] derivedMeasurement1Bytes)
        {
            // Wind speed arrives in thousandths of m/s: a raw 2500 gives 2.5 m/s.
            var windSpeedMPS = ((sensorBytes[0] | (sensorBytes[1] << 8))) / 1000.00;

            var temp = (sensorBytes[2] | (sensorBytes[3] << 8));
            double temperatureC = 0;
            // A set top bit in byte 3 marks a negative temperature; its magnitude then comes from
            // the complemented bytes, and the result is in hundredths of °C.
            if (sensorBytes[3] >= 0x80)
            {
                temp = ((~sensorBytes[2] & 0xFF) | ((~sensorBytes[3] & 0xFF) << 8));
                temperatureC = -temp / 100.00;
            }
            else
            {
                temperatureC = temp / 100.00;
            }

            var hairplateTempF = (derivedMeasurement1Bytes[7] | (derivedMeasurement1Bytes[8] << 8)) / 10.00;

            var altitude = (derivedMeasurement1Bytes[4] | (derivedMeasurement1Bytes[5] << 8) | (derivedMeasurement1Bytes[6] << 16));
            double altitudeM = 0;

            // Altitude is a 3-byte field in tenths of a metre (a raw 1234 gives 123.4 m); byte 6
            // equal to 0xFF marks it negative, again taking the magnitude from complemented bytes.
            if (derivedMeasurement1Bytes[6] == 0xFF)
            {
                altitude = ((~derivedMeasurement1Bytes[4] & 0xFF) | ((~derivedMeasurement1Bytes[5] & 0xFF) << 8) | ((~derivedMeasurement1Bytes[6] & 0xFF) << 16));
                altitudeM = -altitude / 10.00;
            }
            else
            {
                altitudeM = altitude / 10.00;
            }

            var baroPressureInhG = (sensorBytes[8] | (sensorBytes[9] << 8)) / 10.00 * 0.02953;

            // The heading is an unsigned 16-bit value; 0xFFFF clears IsWindDirectionAvailable
            // below.
            var rawMagneticHeading = (sensorBytes[10] | (sensorBytes[11] << 8));

            var azimuthOfFireVal = Preferences.Get("AzimuthOfFire", 0f);

            // Same AzimuthOfFire adjustment as in the weather-meter path.
            var windDirection = (int)(rawMagneticHeading - azimuthOfFireVal + (azimuthOfFireVal>rawMagneticHeading?360:0));
            
            var bleData = LocalSettings.ConvertCustomUnits(new BleData
            {
                Humidity = (sensorBytes[6] | (sensorBytes[7] << 8)) / 100.00,
                IsHumidityAvailable = true,
                Temperature = UnitsNet.Temperature.FromDegreesCelsius(temperatureC).DegreesFahrenheit,
                IsTemperatureAvailable = true,
                Altitude = Length.FromMeters(altitudeM).Feet,
                IsAltitudeAvailable = true,
                Pressure = baroPressureInhG,
                IsPressureAvailable = true,
                WindSpeed = AverageWindSpeed(Speed.FromMetersPerSecond(windSpeedMPS).MilesPerHour),
                IsWindSpeedAvailable = true,
                WindDirection = AverageWindDirection(windDirection),
                IsWindDirectionAvailable = rawMagneticHeading != 0xFFFF,
            }, SpeedUnit.MilePerHour, LengthUnit.Foot, Helpers.PressureUnit.InHG, TemperatureUnit.DegreeFahrenheit);

            return bleData;
        }

        /// <summary>
        /// Reads wind only; each array must be exactly two bytes, otherwise that value stays 0 with
        /// its flag false. No AzimuthOfFire offset or ConvertCustomUnits step is applied, so speed
        /// is returned in mph and direction in degrees.
        /// </summary>
        public static BleData FromWindOnlyCalypso(byte[] windSpeed, byte[] windDirection)
        {
            var bleData = new BleData();
            if (windDirection != null && windDirection.Length == 2)
            {
                bleData.IsWindDirectionAvailable = true;
                // Direction arrives in hundredths of a degree and integer division truncates it: a
                // raw 35999 gives 359.
                bleData.WindDirection = AverageWindDirection((windDirection[0] + (windDirection[1] << 8))/ 100);
            }

            if (windSpeed != null && windSpeed.Length == 2)
            {
                // Speed arrives in hundredths of m/s and is divided as a float: a raw 250 gives
                // 2.5 m/s before the mph conversion.
                var windSpeedMeterPerSec = (windSpeed[0] + (windSpeed[1] << 8)) / 100f;
                bleData.WindSpeed = AverageWindSpeed(Speed.FromMetersPerSecond(windSpeedMeterPerSec).MilesPerHour);
                bleData.IsWindSpeedAvailable = true;
            }

            return bleData;
        }
        #endregion

        #region RangeFinder
        /// <summary>
        /// Each rangefinder packet needs at least five bytes: a 4-byte little-endian value and a
        /// status byte at index 4 that must be 0 for the value to be read. Range arrives in
        /// thousandths of a metre, so 500000 gives 500 m, about 546.8 yd when the OutputUnits
        /// preference is Yards, which is its default.
        /// </summary>
        public static BleData FromRangeFinderSlope(byte[] slopeDistance)
        {
            var bleData = new BleData();
            bleData.IsRangeFinderAvailable = true;
            if (slopeDistance[4] == 0)
            {
                bleData.Range = (slopeDistance[0] + (slopeDistance[1] << 8) + (slopeDistance[2] << 16) + (slopeDistance[3] << 24)) / 1000f;
                if (Preferences.Get("OutputUnits", (int)DistanceType.Yards) == (int)DistanceType.Yards)
                    bleData.Range = (float)Length.FromMeters(bleData.Range).Yards;
                // A user preference can hide the range even though IsRangeFinderAvailable still
                // reports the device.
                bleData.IsRangeAvailable = Preferences.Get("RangeFinderRangeEnabled", true);
            }
            else
            {
                // With a nonzero status, IsRangeAvailable stays false.
                bleData.Range = 5;
            }
            return bleData;
        }
        public static BleData FromRangeFinderElevation(byte[] elevation)
        {
            var bleData = new BleData();
            bleData.IsRangeFinderAvailable = true;
            if (elevation[4] == 0)
            {
                // The raw value minus 31416, divided by 10000, is an angle in radians: raw 31416
                // gives 0°, and raw 41416 gives 1 rad, about 57.3°.
                bleData.Elevation = (elevation[0] + (elevation[1] << 8) + (elevation[2] << 16) + (elevation[3] << 24) - 31416) / 10000f;
                bleData.Elevation = (float)Angle.FromRadians(bleData.Elevation).Degrees;
                // As with range, the shooting-angle preference decides whether the value is
                // flagged as available.
                bleData.IsElevationAvailable = Preferences.Get("RangeFinderShootingAngleEnabled", true);
            }
            else
            {
                bleData.Elevation = 0f;
            }
            return bleData;
        }
        public static BleData FromRangeFinderAzimuth(byte[] magneticAzimuth)
        {
            var bleData = new BleData();
            bleData.IsRangeFinderAvailable = true;
            if (magneticAzimuth[4] == 0)
            {
                // The raw value divided by 10000 is in radians: 15708 gives 1.5708 rad, about 90°.
                bleData.Azimuth = (magneticAzimuth[0] + (magneticAzimuth[1] << 8) + (magneticAzimuth[2] << 16) + (magneticAzimuth[3] << 24)) / 10000f;
                bleData.Azimuth = (float)Angle.FromRadians(bleData.Azimuth).Degrees;
                bleData.IsAzimuthAvailable = Preferences.Get("RangeFinderAzimuthOfFireEnabled", true);
            }
            else
            {
                bleData.Azimuth = 0f;
            }
            return bleData;
        }
        #endregion

        /// <summary>
        /// Converts this instance in place from mph, feet, inHg and °F to km/h, metres, mmHg and
        /// °C, so it must run only on imperial values and only once, since a second call converts
        /// again.
        /// </summary>
        public void ConvertToMetric()
        {
            // Pressure: inHg times 33.864 gives hPa, and times 0.75 gives mmHg, so 29.92 inHg
            // becomes about 759.9.
            var pressure = Pressure;
            var windSpeed = WindSpeed;
            var altitude = Altitude;
            var temp = Temperature;

            //https://www.omnicalculator.com/conversion/mmhg-inhg
            Pressure = pressure * 33.864 * 0.75;
            WindSpeed = Speed.FromMilesPerHour(windSpeed).KilometersPerHour;
            // Altitude is converted only when its flag is set, so an unavailable altitude keeps
            // its value.
            if (IsAltitudeAvailable)
            {
                Altitude = Length.FromFeet(altitude).Meters;
            }
            Temperature = UnitsNet.Temperature.FromDegreesFahrenheit(temp).DegreesCelsius;
            // Wind speed ends as a whole number of km/h, with midpoints rounded away from zero:
            // 12.5 becomes 13.
            WindSpeed = Math.Round((float)WindSpeed, 0, MidpointRounding.AwayFromZero);
        }

        //at 0-90* the magnetic field is constant through angle of pitch (it should be.  no compensation is done here)
        static double HeadingFromXYZ(Int16 x, Int16 y, Int16 z, Int16 xMin, Int16 xMax, Int16 yMin, Int16 yMax)
        {
            // Each min/max pair gives a midpoint offset; the heading is atan2 of the
            // offset-corrected values in degrees, plus 90, plus 360 and taken modulo 360 so it
            // lands in 0–360: a corrected x of 1 and z of 0 give 90.
            Int16 xOffset = (Int16)((xMin + xMax) / 2);
            Int16 yOffset = (Int16)((yMin + yMax) / 2);
            var heading = (Math.Atan2(-(z - yOffset), (x - xOffset)) * 180 / Math.PI + 90 + 360) % 360;

            return heading;
        }

        /// <summary>
        /// Below 60 rpm the speed is 0; otherwise the speed in m/s is 0.000755 per rpm plus
        /// 0.52436, so 1000 rpm gives 1.27936 m/s, about 2.86 mph.
        /// </summary>
        static float RpmToMph(int rpms)
        {
            int zero_offset = 755;
            int zero_scale = 524360;

            int min_rpm = 60;  //minumium rotation of wind meter

            float scale = zero_offset / 1000000f;
            float offset = zero_scale / 1000000f;

            if (rpms < min_rpm)
            {
                return 0;
            }

            return (float)Speed.FromMetersPerSecond(scale * rpms + offset).MilesPerHour;
        }
    }
}

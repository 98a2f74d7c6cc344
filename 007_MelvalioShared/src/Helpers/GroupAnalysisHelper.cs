/*
 * Holds shared settings for group analysis: request codes, keys for passing values, help text, and
 * the length units offered for diameter and distance. PickImpactsPhoto fetches a downsized photo
 * from the gallery. GetUnitEnumsOrDefault turns unit integers into named options, falling back to
 * inches and centimeters. ImpactLocationUnit records how many of a length unit a reference span
 * covers and converts pixels to a per-unit scale. ImpactLocationSelectionUnit carries one
 * selectable setting.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnitsNet.Units;

namespace Melvalio.Shared.Helpers
{
    public class GroupAnalysisHelper
    {
        /// <summary>
        /// Request codes 8 to 13 are distinct so each returning result can be told apart. The
        /// string fields are keys for passing a value and its unit.
        /// </summary>
        public static int DiameterRequestCode = 8;
        public static string DistanceValueKey = "DistanceValue";
        public static string DistanceUnitsKey = "DistanceUnits";
        public static int ReferenceDistanceRequestCode = 9;
        public static string ReferenceDistanceValueKey = "ReferenceDistanceValue";
        public static string ReferenceDistanceUnitsKey = "ReferenceDistanceUnits";
        public static int DistanceRequestCode = 10;
        public static string DiameterValueKey = "DiameterValue";
        public static string DiameterUnitsKey = "DiameterUnits";
        public static int CameraRequestCode = 11;
        public static int RotateRequestCode = 12;
        public static int PickPhotoRequestCode = 13;

        /// <summary>
        /// HTML help text covering each step: optional title and favorite, diameter, distance,
        /// reference points, point of aim, impacts and finishing.
        /// </summary>
        public static string InfoHtml = "<p><b>Group analysis title</b>: *Not Required* Provide a title or description for your records.</p>"
                                        + "<p><b>Select favorite</b>: *Not Required* Ties group analysis to a previously created 4Dof or BC favorite profile.</p>"
                                        + "<p><b>Bullet diameter</b>: Select or input bullet diameter. Scales markers to projectile diameter.</p>"
                                        + "<p><b>Distance to target</b>: Input distance to the target in yards or meters.</p>"
                                        + "<p><b>Placing markers</b>: Pinch and drag image to zoom and align markers. Select \"Add\" to place marker on image.</p>"
                                        + "<p><b>Measurement points</b>: Select 2 points of known distance apart and input reference distance in inches or centimeters (this ensures all group calculations are accurate).</p>"
                                        + "<p><b>Point of aim</b>: Add a point of aim marker for accurate elevation and windage offset calculations.</p>"
                                        + "<p><b>Impact</b>: Place impact markers on bullet impacts, select \"Done\" when finished (impacts may be added or removed after selecting \"Done\").</p>"
                                        + "<p><b>Finish</b>: Select the Checkmark or Share icon to save and finish.</p>";

        /// <summary>
        /// Unit choices passed to GetUnitEnumsOrDefault: diameter in inches or millimeters,
        /// distance in yards or meters.
        /// </summary>
        public static int[] DiameterUnits = new int[] { (int)LengthUnit.Inch, (int)LengthUnit.Millimeter };
        public static int[] DistanceUnits = new int[] { (int)LengthUnit.Yard, (int)LengthUnit.Meter };

        /// <summary>
        /// Initialize is awaited before IsPickPhotoSupported is read. Returns null when picking is
        /// unsupported or the picker gives no file, so callers must check for null. With
        /// PhotoSize.Custom, CustomPhotoSize 60 scales the image to 60 percent, and it is saved at
        /// quality 80 without metadata.
        /// </summary>
        public static async Task<MediaFile> PickImpactsPhoto()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return null;
            }
            var options = new PickMediaOptions
            {
                CustomPhotoSize = 60,
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = 80,
                SaveMetaData = false
            };

            var mediaFile = await CrossMedia.Current.PickPhotoAsync(options);

            if (mediaFile != null)
            {
                return mediaFile;
            }
            return null;
        }

        /// <summary>
        /// Maps each integer to a LengthUnit display name. Six units get plural English names, any
        /// other uses the enum member name, and duplicates are kept in order. A null or empty array
        /// gives Inches and Centimeters, while DiameterUnits gives Inches then Millimeters.
        /// </summary>
        public static List<EnumValue> GetUnitEnumsOrDefault(int[] unitEnumsToUse)
        {
            var units = new List<EnumValue>();

            if (unitEnumsToUse != null && unitEnumsToUse.Length > 0)
            {
                foreach (var unit in unitEnumsToUse)
                {
                    var types = "";
                    switch ((LengthUnit)unit)
                    {
                        case LengthUnit.Inch:
                            types = "Inches";
                            break;
                        case LengthUnit.Centimeter:
                            types = "Centimeters";
                            break;
                        case LengthUnit.Millimeter:
                            types = "Millimeters";
                            break;
                        case LengthUnit.Foot:
                            types = "Feet";
                            break;
                        case LengthUnit.Yard:
                            types = "Yards";
                            break;
                        case LengthUnit.Meter:
                            types = "Meters";
                            break;
                        default:
                            types = ((LengthUnit)unit).ToString();
                            break;
                    }

                    units.Add(new EnumValue { Value = unit, DisplayName = types });
                }
            }

            if (units == null || units.Count <= 0)
            {
                units = new List<EnumValue>
                {
                    new EnumValue{ Value = (int)LengthUnit.Inch, DisplayName = "Inches"},
                    new EnumValue{ Value = (int)LengthUnit.Centimeter, DisplayName = "Centimeters"}
                };
            }

            return units;
        }
    }

    /// <summary>
    /// Scale for impact measurements, where NumUnits of Unit is the reference span; one inch by
    /// default.
    /// </summary>
    public class ImpactLocationUnit
    {
        public float NumUnits { get; set; }
        public LengthUnit Unit { get; set; }

        public ImpactLocationUnit()
        {
            NumUnits = 1f;
            Unit = LengthUnit.Inch;
        }

        public ImpactLocationUnit(float numUnits, LengthUnit unit)
        {
            NumUnits = numUnits;
            Unit = unit;
        }

        /// <summary>
        /// Returns 1 for Inch and 2.54, the centimeters in an inch, for any other unit.
        /// </summary>
        public double GetConversionFactor()
        {
            if (Unit == LengthUnit.Inch)
            {
                return 1d;
            }
            else
            {
                // centimeters
                return 2.54;
            }
        }

        /// <summary>
        /// Pixels for one unit, e.g. 300 pixels across a 2-unit span gives 150. NumUnits of 0 gives
        /// infinity rather than an exception, since the division is done in double.
        /// </summary>
        public double PixelsPerSingleUnit(double pixelsPerManyUnits)
        {
            return pixelsPerManyUnits / NumUnits;
        }
    }

    /// <summary>
    /// One setting identified by Key, chosen from Values, with StringValue holding the text
    /// currently shown.
    /// </summary>
    public class ImpactLocationSelectionUnit
    {
        public string Key { get; set; }
        public string Title { get; set; }
        public List<EnumValue> Values { get; set; }
        public string StringValue { get; set; }

        public ImpactLocationSelectionUnit(string key, string title, string stringValue, List<EnumValue> values)
        {
            InitializeCommon(key, title);
            Values = values;
            StringValue = stringValue;
        }

        private void InitializeCommon(string key, string title)
        {
            Title = title;
            Key = key;
        }
    }
}

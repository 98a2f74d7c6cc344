/*
 * Parses a fixed-layout text file of projectile data into a Bullet and a FourDofInput, returned
 * together in an HteFileResult. Values are found by line index and by position after splitting on
 * spaces, and numbers are parsed in en-US culture except the two unit options. Each coefficient
 * table becomes a list of decimals stored on the Bullet as a JSON array string. Parse must be
 * called with true to get any data, and a missing line, short row or malformed number throws from
 * the parse calls, since nothing is caught.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using Melvalio.Shared.Models;
using Newtonsoft.Json;

namespace Melvalio.Shared
{
    public class BulletFileParser
    {
        /// <summary>
        /// Holds the whole file text from construction until ParseAndCreateFourDof splits it.
        /// </summary>
        string _fileContents { get; set; }
        string _fileName { get; set; }

        /// <summary>
        /// Strips the extension from fileName, while the stream constructor keeps the name as
        /// given; both names pass through GetFileNameWithoutExtension again when the Bullet is
        /// named.
        /// </summary>
        public BulletFileParser(string fileContents, string fileName)
        {
            _fileContents = fileContents;
            _fileName = Path.GetFileNameWithoutExtension(fileName);
        }
        /// <summary>
        /// Reads the whole stream at once; disposing the StreamReader also closes the caller's
        /// stream, so it cannot be reused afterwards.
        /// </summary>
        public BulletFileParser(Stream stream, string fileName)
        {
            using (StreamReader sr = new StreamReader(stream))
            {
                _fileContents = sr.ReadToEnd();
            }
            _fileName = fileName;
        }

        /// <summary>
        /// With is4Dof false, the result has both Bullet and Input null.
        /// </summary>
        public HteFileResult Parse(bool is4Dof)
        {

            if (!is4Dof)
            {
                return new HteFileResult();
            }

            return ParseAndCreateFourDof();

        }

        HteFileResult ParseAndCreateFourDof()
        {
            // Splitting on \n alone leaves a trailing \r on CRLF files, which the Trim on each
            // line removes. The lines at indexes 0–2, 4, 6, 8, 10, 41, 72 and 74 are never read.
            var lines = _fileContents.Split("\n".ToCharArray());

            // Index 3 holds the two unit options, parsed as ints in the current culture rather
            // than en-US.
            var unitsOptionsLine = lines[3].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
            var unitsOption = int.Parse(unitsOptionsLine[0], System.Globalization.NumberStyles.Float);
            var rangeUnitsOption = int.Parse(unitsOptionsLine[1], System.Globalization.NumberStyles.Float);

            // Index 5 holds six inputs, read by position after dropping empty tokens, so runs of
            // spaces are harmless here.
            var inputsLine = lines[5].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();

            // A fixed en-US culture makes '.' the decimal separator whatever the device locale is.
            var en_US = new CultureInfo("en-us");

            var muzzleVel = float.Parse(inputsLine[0], System.Globalization.NumberStyles.Float, en_US);
            var wind = decimal.Parse(inputsLine[1], System.Globalization.NumberStyles.Float, en_US);
            var maxRange = float.Parse(inputsLine[2], System.Globalization.NumberStyles.Float, en_US);
            var reportInterval = float.Parse(inputsLine[3], System.Globalization.NumberStyles.Float, en_US);
            var zeroRange = float.Parse(inputsLine[4], System.Globalization.NumberStyles.Float, en_US);
            var sightHeight = float.Parse(inputsLine[5], System.Globalization.NumberStyles.Float, en_US);

            // Index 7 holds nine environment values at positions 0–8.
            var env = lines[7].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
            var shootingAngle = float.Parse(env[0], System.Globalization.NumberStyles.Float, en_US);
            var windAngle = float.Parse(env[1], System.Globalization.NumberStyles.Float, en_US);
            var airTemp = float.Parse(env[2], System.Globalization.NumberStyles.Float, en_US);
            var relHum = float.Parse(env[3], System.Globalization.NumberStyles.Float, en_US);
            var baroPressure = float.Parse(env[4], System.Globalization.NumberStyles.Float, en_US);
            var elevation = float.Parse(env[5], System.Globalization.NumberStyles.Float, en_US);
            var twistRate = float.Parse(env[6], System.Globalization.NumberStyles.Float, en_US);
            var fluxOption = float.Parse(env[7], System.Globalization.NumberStyles.Float, en_US);
            var bullDiameter = decimal.Parse(env[8], System.Globalization.NumberStyles.Float, en_US);

            // A diameter above 1 is taken as millimetres and converted to inches: 7.82 becomes
            // about 0.3079.
            if(bullDiameter > 1)
            {
                bullDiameter = bullDiameter * 0.0393701m;
            }

            // Unlike the other lines, empty tokens are kept here, so the values must sit at even
            // positions 0–10, each separated from the next token by a single space; a double space
            // shifts every later field.
            var bullData = lines[9].Trim().Split(" ".ToCharArray());

            var refLength = decimal.Parse(bullData[0], System.Globalization.NumberStyles.Float, en_US); //REFERENCEDIAMETER
            var bullName = decimal.Parse(bullData[2], System.Globalization.NumberStyles.Float, en_US); //TRANSVERSEINERTIA
            var bullMass = decimal.Parse(bullData[4], System.Globalization.NumberStyles.Float, en_US); //AXIALINERTIA
            var cgPos = decimal.Parse(bullData[6], System.Globalization.NumberStyles.Float, en_US); //CGPOSITION
            var gyroStableMinTwist = decimal.Parse(bullData[8], System.Globalization.NumberStyles.Float, en_US); //GYROSTABLEMINTWIST
            var axialForceFormFactor = decimal.Parse(bullData[10], System.Globalization.NumberStyles.Float, en_US);

            // Sixteen parallel lists, one for each coefficient column of the two tables.
            var machNumber = new List<decimal>();
            var cdAxial = new List<decimal>();
            var cyDrag = new List<decimal>();
            var cyLift = new List<decimal>();
            var cMagnus = new List<decimal>();
            var ppMoment = new List<decimal>();
            var cqMoment = new List<decimal>();
            var crMoment = new List<decimal>();
            var cMag0 = new List<decimal>();
            var cMag1 = new List<decimal>();
            var cMag2 = new List<decimal>();
            var cMag3 = new List<decimal>();
            var cMag4 = new List<decimal>();
            var cMag5 = new List<decimal>();
            var cMag75 = new List<decimal>();
            var cMag10 = new List<decimal>();

            // Indexes 11–40 are 30 table rows whose columns 0–7 fill the first eight lists in
            // order, so each ends with 30 entries.
            for (int i = 11; i < 41; i++)
            {
                var data = lines[i].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
                machNumber.Add(decimal.Parse(data[0], System.Globalization.NumberStyles.Float, en_US));
                cdAxial.Add(decimal.Parse(data[1], System.Globalization.NumberStyles.Float, en_US));
                cyDrag.Add(decimal.Parse(data[2], System.Globalization.NumberStyles.Float, en_US));
                cyLift.Add(decimal.Parse(data[3], System.Globalization.NumberStyles.Float, en_US));
                cMagnus.Add(decimal.Parse(data[4], System.Globalization.NumberStyles.Float, en_US));
                ppMoment.Add(decimal.Parse(data[5], System.Globalization.NumberStyles.Float, en_US));
                cqMoment.Add(decimal.Parse(data[6], System.Globalization.NumberStyles.Float, en_US));
                crMoment.Add(decimal.Parse(data[7], System.Globalization.NumberStyles.Float, en_US));
            }

            // Indexes 42–71 are another 30 rows; column 0 is skipped and columns 1–8 fill the
            // eight remaining lists.
            for (int i = 42; i < 72; i++)
            {
                var data = lines[i].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
                cMag0.Add(decimal.Parse(data[1], System.Globalization.NumberStyles.Float, en_US));
                cMag1.Add(decimal.Parse(data[2], System.Globalization.NumberStyles.Float, en_US));
                cMag2.Add(decimal.Parse(data[3], System.Globalization.NumberStyles.Float, en_US));
                cMag3.Add(decimal.Parse(data[4], System.Globalization.NumberStyles.Float, en_US));
                cMag4.Add(decimal.Parse(data[5], System.Globalization.NumberStyles.Float, en_US));
                cMag5.Add(decimal.Parse(data[6], System.Globalization.NumberStyles.Float, en_US));
                cMag75.Add(decimal.Parse(data[7], System.Globalization.NumberStyles.Float, en_US));
                cMag10.Add(decimal.Parse(data[8], System.Globalization.NumberStyles.Float, en_US));
            }

            // Each list becomes a JSON array string such as [0.5,0.6], so the Bullet stores the
            // tables as text.
            var jsonMachNumber = JsonConvert.SerializeObject(machNumber);
            var jsoncdAxial = JsonConvert.SerializeObject(cdAxial);
            var jsoncyDrag = JsonConvert.SerializeObject(cyDrag);
            var jsoncyLift = JsonConvert.SerializeObject(cyLift);
            var jsoncMagnus = JsonConvert.SerializeObject(cMagnus);
            var jsonppMoment = JsonConvert.SerializeObject(ppMoment);
            var jsoncqMoment = JsonConvert.SerializeObject(cqMoment);
            var jsoncrMoment = JsonConvert.SerializeObject(crMoment);
            var jsoncMag0 = JsonConvert.SerializeObject(cMag0);
            var jsoncMag1 = JsonConvert.SerializeObject(cMag1);
            var jsoncMag2 = JsonConvert.SerializeObject(cMag2);
            var jsoncMag3 = JsonConvert.SerializeObject(cMag3);
            var jsoncMag4 = JsonConvert.SerializeObject(cMag4);
            var jsoncMag5 = JsonConvert.SerializeObject(cMag5);
            var jsoncMag75 = JsonConvert.SerializeObject(cMag75);
            var jsoncMag10 = JsonConvert.SerializeObject(cMag10);

            // Index 73 holds the calculation type (an int), the shooting azimuth and the earth
            // latitude.
            var advancedLine = lines[73].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
            var calculationType = int.Parse(advancedLine[0], System.Globalization.NumberStyles.Float, en_US);
            var shootingAzimuth = float.Parse(advancedLine[1], System.Globalization.NumberStyles.Float, en_US);
            var earthLatitude = float.Parse(advancedLine[2], System.Globalization.NumberStyles.Float, en_US);


            // Index 75 holds the zero range option and a radian value that is converted to degrees
            // below.
            var advancedLine2 = lines[75].Trim().Split(" ".ToCharArray()).Where(m => !string.IsNullOrEmpty(m)).ToList();
            var zeroRangeOption = int.Parse(advancedLine2[0], System.Globalization.NumberStyles.Float, en_US);
            var qEatZeroRange = float.Parse(advancedLine2[1], System.Globalization.NumberStyles.Float, en_US);

            // Removing the extension again gives both constructors the same Bullet name.
            var name = Path.GetFileNameWithoutExtension(_fileName);

            // Bullet fields take the parsed values directly and Is4Dof is always true; in
            // UserInput only QEatZeroRange is converted, from radians to degrees (0.001 rad gives
            // about 0.0573°), and GunBoreDiameter carries the inch conversion made above.
            return new HteFileResult
            {
                Bullet = new Bullet
                {
                    AxialForceFormFactor = axialForceFormFactor,
                    AxialInertia = bullMass,
                    BoreDiameter = bullDiameter,
                    CgPosition = cgPos,
                    GyroStableMinTwist = gyroStableMinTwist,
                    Is4Dof = true,
                    MachNumber = jsonMachNumber,
                    MagnusForce = jsoncMagnus,
                    MagnusMoment0 = jsoncMag0,
                    MagnusMoment1 = jsoncMag1,
                    MagnusMoment2 = jsoncMag2,
                    MagnusMoment3 = jsoncMag3,
                    MagnusMoment4 = jsoncMag4,
                    MagnusMoment5 = jsoncMag5,
                    MagnusMoment75 = jsoncMag75,
                    MagnusMoment10 = jsoncMag10,
                    Name = name,
                    NormalForce = jsoncyLift,
                    PitchDampingMoment = jsoncqMoment,
                    PitchingMomemnt = jsonppMoment,
                    ReferenceDiameter = refLength,
                    RollDampingMoment = jsoncrMoment,
                    TransverseInertia = bullName,
                    Weight = wind,
                    YawDrag = jsoncyDrag,
                    ZeroYawDrag = jsoncdAxial
                },
                Input = new FourDofInput
                {
                    UserInput = new HTE_UserInputParams
                    {
                        QEatZeroRange = (float)UnitsNet.Angle.FromRadians(qEatZeroRange).Degrees,
                        GunBarrelTwist = fluxOption,
                        AxialForceFormFactor = (float)axialForceFormFactor,
                        GunBoreDiameter = (float)bullDiameter,
                        CoriolisOption = calculationType, 
                        EarthLatitude = earthLatitude,
                        ShootingAzimuth = shootingAzimuth,
                        UnitsOption = unitsOption,
                        RangeUnitsOption = rangeUnitsOption,
                        ZeroRangeOption = zeroRangeOption,
                        Altitude = relHum,
                        AirTemperature = elevation,
                        Humidity = twistRate,
                        Interval = reportInterval,
                        MaximumRange = maxRange,
                        MuzzleVelocity = muzzleVel,
                        ShootingAngle = shootingAngle,
                        SightHeight = sightHeight,
                        WindSpeed = windAngle,
                        ZeroRange = zeroRange,
                        AirPressure = baroPressure,
                        WindAngle = airTemp,
                        Distance = maxRange
                    }
                }
            };
        }
    }

    /// <summary>
    /// Pairs the Bullet with its FourDofInput; both stay null when Parse is called with is4Dof
    /// false.
    /// </summary>
    public class HteFileResult
    {
        public Bullet Bullet { get; set; }

        public FourDofInput Input { get; set; }
    }
}

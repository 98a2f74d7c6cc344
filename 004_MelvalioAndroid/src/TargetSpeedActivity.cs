/*
 * Measures a moving target's speed from how far it moves during a timed interval and returns that
 * speed to the screen that opened it. OnCreate reads the target distance, a saved speed and a
 * speed unit from the launching intent, and SetupUnitsAndDefaults fills in stored preferences.
 * While the Start/Stop button runs the stopwatch, a 16 ms timer writes the elapsed seconds and
 * recomputes the speed on the UI thread; edits to the distance fields or the time field also
 * recompute it. CalculateMoverSpeed turns the distance traveled into inches, divides it by seconds
 * and converts the result to the chosen unit. Two selection screens change the units, and Save
 * returns the speed in mph or m/s.
 */
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Helpers;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;
using UnitsNet;
using Timer = System.Timers.Timer;

namespace Melvalio.Android
{
    /// <summary>
    /// Portrait-only screen; the caller gets its answer back through SetResult when Save is
    /// pressed.
    /// </summary>
    [Activity(Label = "TargetSpeedActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class TargetSpeedActivity : BaseActivity
    {

        // Vars
        public TargetSpeedUnits speedUnits;
        UnitOfMeasure rangeUnits;
        /// <summary>
        /// Unit the distance-traveled entry is read in; it starts from the stored preference and is
        /// replaced when a distance-traveled unit is picked.
        /// </summary>
        private ResultsIn resultsIn;
        /// <summary>
        /// Holds the enum's zero value until a choice arrives under request code 2.
        /// </summary>
        private TargetDirectionSpeedUnit targetDirectionSpeedUnit;
        /// <summary>
        /// The stopwatch is the actual time source; the timer only refreshes the display from it.
        /// </summary>
        private Stopwatch stopwatch;
        private Timer timer;
        /// <summary>
        /// Speed passed in by the caller, shown as the starting value of the speed field.
        /// </summary>
        private float SavedSpeed;

        // Controls
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public ImageButton btnInfo { get; set; }

        public Button btnStartStop { get; set; }
        public EditText txtTime { get; set; }
        public EditText txtDistanceTraveled { get; set; }
        public EditText txtTargetDistance { get; set; }
        public EditText txtMoverSpeed { get; set; }
        public TextView lblTargetDistanceUnits { get; set; }
        public TextView lblDistanceTraveledUnits { get; set; }
        public TextView lblMoverSpeedUnits { get; set; }
        public RelativeLayout rlSelectUnit { get; set; }
        public RelativeLayout rlSelectDistanceTraveledUnit { get; set; }
        public TextView lblSelectDistanceTraveledUnit { get; set; }
        /// <summary>
        /// A value of 0 means none was passed, and the stored "Distance" preference is shown
        /// instead.
        /// </summary>
        public float TargetDistance { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Must come before SetContentView, because Android rejects window features requested
            // after content is set.
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.TargetSpeedLayout);
            this.PopulateViewProperties();

            TargetDistance = Intent.GetFloatExtra("TargetDistance", 0);

            // The int extra is cast straight to TargetSpeedUnits, defaulting to mph when absent.
            speedUnits = (TargetSpeedUnits)Intent.GetIntExtra("TargetSpeedUnits", (int)TargetSpeedUnits.MilesPerHour);
            SavedSpeed = Intent.GetFloatExtra("TargetSpeed", 0);
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            SetupTimer();
            AddBackClick();

            // Defaults are written before the change handlers are attached; otherwise writing
            // txtTargetDistance would call CalculateMoverSpeed and overwrite the saved speed with
            // a computed one.
            SetupUnitsAndDefaults();

            SetupChangeEvents();

            AddSaveClick();

            AddHelpClick();

            AddUnitClick();

            AddDistanceTraveledUnitClick();

        }

        private void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                // Both are stopped so no further timer ticks post updates after the screen closes.
                stopwatch.Stop();
                timer.Stop();
                Finish();
            };
        }

        private void AddHelpClick()
        {
            btnInfo.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(TargetHelpActivity));
                StartActivity(intent);
            };
        }

        private void SetupTimer()
        {
            stopwatch = new Stopwatch();
            timer = new Timer();
            // 16 ms gives roughly 60 refreshes per second.
            timer.Interval = 16;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so view updates are
            // marshalled through RunOnUiThread.
            timer.Elapsed += (sender, e) =>
            {
                RunOnUiThread(() =>
                {
                    // Milliseconds become seconds, e.g. 2500 ms shows as "2.5"; setting this text
                    // also fires txtTime's change handler, which recalculates again.
                    txtTime.Text = (stopwatch.ElapsedMilliseconds / 1000f).ToString();
                    CalculateMoverSpeed();
                });
            };

            btnStartStop.Click += (sender, e) =>
            {
                if (stopwatch.IsRunning)
                {
                    // On stop, the final elapsed time is written and the speed is computed once
                    // more from it.
                    stopwatch.Stop();
                    timer.Stop();
                    txtTime.Text = (stopwatch.ElapsedMilliseconds / 1000f).ToString();
                    btnStartStop.SetText("Start", TextView.BufferType.Normal);
                    CalculateMoverSpeed();
                }
                else
                {
                    timer.Start();
                    // Restart resets the elapsed time to zero, so each run is measured from
                    // scratch.
                    stopwatch.Restart();
                    btnStartStop.SetText("Stop", TextView.BufferType.Normal);
                }
            };
        }

        private void SetupUnitsAndDefaults()
        {
            var distance = Microsoft.Maui.Storage.Preferences.Get("Distance", 0f);
            // Stored enums are kept as ints, with English and MOA as the fallbacks.
            rangeUnits = (UnitOfMeasure)Microsoft.Maui.Storage.Preferences.Get("OutputUnits", (int)UnitOfMeasure.English);
            resultsIn = (ResultsIn)Microsoft.Maui.Storage.Preferences.Get("ResultsIn", (int)ResultsIn.MOA);
            var yardsMeters = LocalSettings.GetYardsOrMetersFromUnits(rangeUnits);
            var mpsMph = LocalSettings.GetMphOrMpsFromUnits(rangeUnits);
            // The distance-traveled label shows the abbreviation of the stored results unit.
            lblDistanceTraveledUnits.Text = ResultsInHelper.GetAbbreviation(resultsIn, rangeUnits, false);
            //change target distance
            txtTargetDistance.Text = TargetDistance != 0 ? TargetDistance.ToString() : distance.ToString();
            lblTargetDistanceUnits.Text = yardsMeters;
            lblMoverSpeedUnits.Text = speedUnits.GetDisplayName();
            // Two decimals, matching the format CalculateMoverSpeed writes.
            txtMoverSpeed.Text = SavedSpeed.ToString("0.00");
        }

        private void AddSaveClick()
        {
            btnSave.Click += (sender, args) =>
            {
                // Timing stops first so a pending tick cannot overwrite the speed field while it
                // is read.
                stopwatch.Stop();
                timer.Stop();

                // A failed parse leaves 0, so an empty field saves a speed of 0.
                float.TryParse(txtMoverSpeed.Text, out var speed);
                float.TryParse(txtTargetDistance.Text, out var moverDistance);
                var isMetric = rangeUnits == UnitOfMeasure.Metric;

                TargetSpeedUnits moverUnits;
                UnitOfMeasure units = UnitOfMeasure.English;

                // MOA and mph map to English/mph; every other unit maps to Metric/m/s, e.g.
                // MetersPerSecond saves as Metric.
                if (speedUnits == TargetSpeedUnits.MOA || speedUnits == TargetSpeedUnits.MilesPerHour)
                {
                    units = UnitOfMeasure.English;
                    moverUnits = TargetSpeedUnits.MilesPerHour;
                }
                else
                {
                    units = UnitOfMeasure.Metric;
                    moverUnits = TargetSpeedUnits.MetersPerSecond;
                }

                // Converts the displayed speed from its current unit to mph or m/s; the target
                // distance is passed along with the value for the conversion.
                var saveSpeed = MovingTargetUnitsHelper.ConvertSpeedUnits(speedUnits, moverUnits, speed, moverDistance, isMetric);

                Intent intent = new Intent();
                intent.PutExtra("TargetSpeed", saveSpeed);

                // The extra under this key holds the UnitOfMeasure value cast to int.
                intent.PutExtra("TargetSpeedUnits", (int)units);

                SetResult(Result.Ok, intent);
                Finish();
            };
        }

        private void SetupChangeEvents()
        {
            // The speed field only gets decimal adjustment; recalculating here would re-enter this
            // handler endlessly, because CalculateMoverSpeed writes this field.
            txtMoverSpeed.AfterTextChanged += (sender, e) =>
            {
                new EditTextDecimalHelper().AdjustDecimalIfNecessary(sender as EditText, true);
            };

            txtDistanceTraveled.AfterTextChanged += (sender, e) =>
            {
                new EditTextDecimalHelper().AdjustDecimalIfNecessary(sender as EditText, true);
                CalculateMoverSpeed();
            };

            txtTargetDistance.AfterTextChanged += (sender, e) =>
            {
                new EditTextDecimalHelper().AdjustDecimalIfNecessary(sender as EditText, true);
                CalculateMoverSpeed();
            };

            // Time gets no decimal adjustment and triggers a recalculation on every stopwatch
            // tick.
            txtTime.AfterTextChanged += (sender, e) =>
            {
                CalculateMoverSpeed();
            };
        }

        private void CalculateMoverSpeed()
        {
            // Unparsable entries become 0.
            float.TryParse(txtDistanceTraveled.Text, out var distanceTraveled);
            float.TryParse(txtTargetDistance.Text, out var moverDistance);
            var isMetric = (UnitOfMeasure) rangeUnits == UnitOfMeasure.Metric;

            // Speed follows the range units unless the speed unit is mph or m/s, which force
            // English or metric respectively.
            var speedIsMetric = isMetric;
            if (speedUnits == TargetSpeedUnits.MetersPerSecond || speedUnits == TargetSpeedUnits.MilesPerHour)
            {
                speedIsMetric = speedUnits == TargetSpeedUnits.MetersPerSecond;
            }

            //normalized to inches or cm
            distanceTraveled = TargetDirectionSpeedHelper.ConvertToResultsInUnits(targetDirectionSpeedUnit, distanceTraveled, isMetric);

            // Converts the entry from its results unit to inches, using the target distance for
            // the angular units.
            var start = Melvalio.Shared.UnitConversion.ResultsInConversion.From(resultsIn, distanceTraveled, speedIsMetric, isMetric, moverDistance);
            var end = start.As(ResultsIn.Inches, moverDistance, speedIsMetric, isMetric);


            float speed = 0;
            float.TryParse(txtTime.Text, out var time);
            // A zero time leaves the speed at 0 rather than dividing by zero.
            if (time != 0)
            {
                speed = end / time;
            }

            if (speedIsMetric)
            {
                // The per-second value is scaled by 0.01, e.g. 150 becomes 1.5 m/s, then converted
                // to the chosen speed unit.
                float step1 = speed * 0.01f;
                float result = MovingTargetUnitsHelper.ConvertSpeedUnits(TargetSpeedUnits.MetersPerSecond, speedUnits, step1, moverDistance, speedIsMetric);

                txtMoverSpeed.Text = result.ToString("0.00");
            }
            else
            {
                // The per-second value is divided by 17.66 to get mph, e.g. 88 gives about 4.98,
                // then converted to the chosen speed unit.
                var mph = speed / 17.66f;
                float result = MovingTargetUnitsHelper.ConvertSpeedUnits(TargetSpeedUnits.MilesPerHour, speedUnits, mph, moverDistance, speedIsMetric);

                txtMoverSpeed.Text = result.ToString("0.00");
            }
        }

        private void AddUnitClick()
        {
            rlSelectUnit.Click += (sender, e) => {
                Intent intent = new Intent(this, typeof(Melvalio.Android.Activities.EnumSelection.EnumSelectionActivity));
                // The list of choices goes to the selection screen as JSON; request code 1 routes
                // its answer to the speed-unit branch.
                intent.PutExtra("Values", Newtonsoft.Json.JsonConvert.SerializeObject(MovingTargetUnitsHelper.MovingTargetUnits()));
                this.StartActivityForResult(intent, 1);
            };

        }

        private void AddDistanceTraveledUnitClick()
        {
            rlSelectDistanceTraveledUnit.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(Melvalio.Android.Activities.EnumSelection.EnumSelectionActivity));
                // Request code 2 routes the answer to the distance-traveled-unit branch.
                intent.PutExtra("Values", Newtonsoft.Json.JsonConvert.SerializeObject(TargetDirectionSpeedHelper.TargetDirectionSpeedList()));
                this.StartActivityForResult(intent, 2);
            };

        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // A cancelled selection changes nothing and skips the recalculation.
            if (resultCode == Result.Ok)
            {

                if (requestCode == 1)
                {
                    lblMoverSpeedUnits.Text = data.GetStringExtra("Unit");
                    var results = Newtonsoft.Json.JsonConvert.DeserializeObject<Melvalio.Shared.Helpers.EnumValue>(data.GetStringExtra("Result"));
                    lblMoverSpeedUnits.Text = results.DisplayName;
                    // The selected value's int is cast directly to the speed unit.
                    speedUnits = (TargetSpeedUnits)results.Value;
                }
                if (requestCode == 2)
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<Melvalio.Shared.Helpers.EnumValue>(data.GetStringExtra("Result"));
                    lblDistanceTraveledUnits.Text = result.DisplayName;
                    targetDirectionSpeedUnit = (TargetDirectionSpeedUnit)result.Value;

                    // Feet and Meters both set Inches as the results unit, leaving the conversion
                    // of feet or meters to ConvertToResultsInUnits; values not listed leave
                    // resultsIn unchanged.
                    switch (targetDirectionSpeedUnit)
                    {
                        case TargetDirectionSpeedUnit.Moa:
                            resultsIn = ResultsIn.MOA;
                            break;
                        case TargetDirectionSpeedUnit.Mrad:
                            resultsIn = ResultsIn.MRADS;
                            break;
                        case TargetDirectionSpeedUnit.Feet:
                            resultsIn = ResultsIn.Inches;
                            break;
                        case TargetDirectionSpeedUnit.Meters:
                            resultsIn = ResultsIn.Inches;
                            break;
                    }

                }
                // Recalculates after either selection so the speed field reflects the new units.
                CalculateMoverSpeed();

            }
        }

        protected override void OnDestroy()
        {
            // Stopping the timer keeps Elapsed from posting updates to views of a destroyed
            // activity.
            timer.Stop();
            base.OnDestroy();
        }

    }
}

/*
 * Sets a wind azimuth from the device compass, a drag on the compass image or typed degrees, plus
 * an optional wind speed. It saves the values to Preferences and returns the direction to the
 * caller. SetupViewBindings reads Intent flags and stored values, fills the speed dial and
 * attaches the handlers. Compass readings, touch drags and the override dialog all write the
 * degree label, and BtnSave_Click parses it back. isReadingCompass records whether the user
 * started the sensor, so OnResume restarts it only then, while OnPause always stops it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using System;
using Android.Widget;
using System.Linq;
using Melvalio.Android;
using Melvalio.Shared;
using Android.Views.InputMethods;
using Android.Util;
using Melvalio.Android.Activities.CustomUnits;
using UnitsNet.Units;
using AngleUnit = UnitsNet.Units.AngleUnit;
using UnitsNet;
using LengthUnit = UnitsNet.Units.LengthUnit;
using ForceUnit = UnitsNet.Units.ForceUnit;
using PressureUnit = UnitsNet.Units.PressureUnit;
using TemperatureUnit = UnitsNet.Units.TemperatureUnit;

namespace Melvalio.Android
{
    [Activity(Label = "WindAzimuthActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WindAzimuthActivity : BaseActivity {
        /// <summary>
        /// Smoothing factor for LowPass: each step moves the output 5% of the way toward the input.
        /// </summary>
        readonly float ALPHA = 0.05f;

        bool isReadingCompass = false;
        /// <summary>
        /// Angle and previousAngle belong to touch dragging; the label is rewritten only when the
        /// whole-degree angle changes.
        /// </summary>
        int Angle;
        int previousAngle = 0;
        /// <summary>
        /// Unit the wind speed was in before CustomUnitsActivity opened, used to convert the speed
        /// when that activity returns.
        /// </summary>
        SpeedUnit oldSpeedUnit;

        public ImageButton btnBack { get; set; }
        public ImageView imgCompass { get; set; }
        public RelativeLayout rlCompass { get; set; }
        public TextView lblDegrees { get; set; }
        public TextView lblInstructions { get; set; }
        public Button btnSave { get; set; }
        public Button btnStartStop { get; set; }
        public RelativeLayout rlStartStop { get; set; }

        bool showWindSpeed { get; set; }
        bool useRelativeCalc { get; set; }
        public Button btnOverride { get; set; }
        HorizontalDialView hdvWindSpeed { get; set; }
        UnitOfMeasure InputUnits { get; set; }
        UnitOfMeasure OutputUnits { get; set; }
        float windSpeed { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // A window feature must be requested before content is set, so this precedes
            // SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_windazimuth);
            // SetupViewBindings uses the view properties filled here, so it runs afterwards.
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings() {
            showWindSpeed = this.Intent.GetBooleanExtra("ShowSpeed", false);
            // Defaults: speed dial hidden, relative calculation on, and a speed of 5 when none is
            // stored.
            useRelativeCalc = this.Intent.GetBooleanExtra("UseRelativeCalc", true);
            windSpeed = Preferences.Get("WindSpeed", 5f);

            if (!showWindSpeed) {
                hdvWindSpeed.Visibility = ViewStates.Gone;
            }

            btnBack.Click += OnBackButtonClick;

            // Attaches the handler only while none is set, so running this again does not add a
            // second one.
            if(hdvWindSpeed.ItemSelected == null) {
                hdvWindSpeed.ItemSelected += Hdv_Scroll;
            }
            var inputs = new Inputs(InputUnits, OutputUnits);

            // Offers whole-number speeds from 0 to WindSpeedMax inclusive; a maximum of 30 gives
            // 31 entries, 0 through 30.
            hdvWindSpeed.SetValues("WIND SPEED", inputs.WindSpeedUnit, Enumerable.Range(0, (int)inputs.WindSpeedMax + 1).Select(m => (float)m).ToList());
            hdvWindSpeed.SetSelection(windSpeed);
            // Relative mode starts from the stored absolute azimuth, otherwise from the stored
            // WindDirection, with 90 degrees when nothing is saved.
            float windDirection = useRelativeCalc ? Preferences.Get("WindDirectionAzimuth", (float)90) 
                : Preferences.Get("WindDirection", (float)90);

            hdvWindSpeed.RightLabelClicked = () => {
                oldSpeedUnit = (SpeedUnit)Preferences.Get("UserWindSpeedUnit", 15);
                var intent = new Intent(this, typeof(CustomUnitsActivity));
                // Request code 8 is matched in OnActivityResult to convert the speed into the
                // newly chosen unit.
                this.StartActivityForResult(intent, 8);
            };

            bool isSupported = Compass.Default.IsSupported;
            // The image is turned by the negative of the direction, the same convention the
            // compass readings and the override dialog use.
            imgCompass.Rotation = -windDirection;
            lblDegrees.Text = $"{windDirection.ToString("0")}{(char)0x00B0}";

            // Without a compass the start/stop control is hidden, and a notice shows until Ok is
            // tapped. Dragging the compass image then sets the angle instead.
            if (!isSupported) {
                rlStartStop.Visibility = ViewStates.Invisible;
                if(Preferences.Get("ShowNoCompass", true)) {

                    var alert = new AlertDialog.Builder(this);
                    alert.SetTitle("No compass");
                    alert.SetMessage("Your device does not have a compass. You can still adjust the wind azimuth manually by dragging the compass");
                    alert.SetPositiveButton("Ok", (senderAlert, args) => {
                        Preferences.Set("ShowNoCompass", false);
                    });
                    alert.Show();
                }

                lblInstructions.Text = "Point the device toward the wind source and drag to align the 0 marker to magnetic north.";
                rlCompass.Touch += Compass_Touch;
            }

            // Readings only arrive after Start, which BtnStartStop_Click and OnResume call.
            Compass.Default.ReadingChanged += Compass_ReadingChanged;

            btnSave.Click += BtnSave_Click;
            btnStartStop.Click += BtnStartStop_Click;
            btnOverride.Click += OnOverrideButtonClick;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            
            if (requestCode == 8) {
                var inputs = new Inputs(InputUnits, OutputUnits);
                var currentWindSpeed = (SpeedUnit)Preferences.Get("UserWindSpeedUnit", 15);
                // Converts the stored speed from the unit in force before the settings screen to
                // the unit now chosen, so the same physical speed stays selected.
                var newWindSpeed = (float)UnitsNet.Speed.From((double)windSpeed, oldSpeedUnit).As(currentWindSpeed);
                
                hdvWindSpeed.SetValues("WIND SPEED", inputs.WindSpeedUnit, Enumerable.Range(0, (int)inputs.WindSpeedMax + 1).Select(m => (float)m).ToList());
                hdvWindSpeed.SetSelection(newWindSpeed, false);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Resumes the sensor only if the user had started it, since OnPause stops it in every
            // case.
            if (isReadingCompass)
            {
                Compass.Default.Start(SensorSpeed.UI);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            Compass.Default.Stop();
        }

        protected override void OnDestroy()
        {
            // Removes the handler from the shared compass instance so the event no longer
            // references this activity.
            Compass.Default.ReadingChanged -= Compass_ReadingChanged;
            base.OnDestroy();
        }

        float[] LowPass(float[] input, float[] output)
        {
            // With no previous output the raw input is returned. Otherwise output is updated in
            // place: old 100 and new 120 give 100 + 0.05 × 20 = 101.
            if (output == null) return input;

            for (int i = 0; i < input.Length; i++)
            {
                output[i] = output[i] + ALPHA * (input[i] - output[i]);
            }
            return output;
        }

        private void OnBackButtonClick(object? sender, EventArgs e)
        {
            Finish();
        }

        private void Hdv_Scroll(object? sender, float e) {
            // Truncates the selected speed to a whole number.
            windSpeed = (int)hdvWindSpeed.SelectedItem;
        }
        
        private void Compass_Touch(object sender, View.TouchEventArgs e)
        {
            // Coordinates are taken relative to the compass center, with y growing downward.
            float x = e.Event.GetX() - rlCompass.Width / 2;
            float y = e.Event.GetY() - rlCompass.Height / 2;
            float hyp = (float)Math.Sqrt(x * x + y * y);
            // b is the clockwise angle from straight up: a touch directly right of center gives
            // acos(0), which is 90.
            double b = (float)((Math.Acos(-y / hyp) * 180) / Math.PI);
            // acos only covers 0 to 180, so touches left of center are mirrored into 180 to 360. A
            // touch directly left gives 270, and Angle then becomes 90.
            b = (x < 0) ? 180 + (180 - b) : b;
            imgCompass.Rotation = (float)b;
            Angle = 360 - (int)b;
            if(Angle != previousAngle)
            {
                lblDegrees.Text = Angle.ToString() + (char)0x00B0;
            }
            previousAngle = Angle;
        }

        private void Compass_ReadingChanged(object? sender, CompassChangedEventArgs e)
        {
            // The heading is rounded to one decimal here, and the label then formats it with no
            // decimals.
            var direction = (float)Math.Round(e.Reading.HeadingMagneticNorth, 1, MidpointRounding.AwayFromZero);
            imgCompass.Rotation = -direction;
            lblDegrees.Text = $"{direction.ToString("0")}{(char)0x00B0}";
        }

        private void BtnSave_Click(object? sender, EventArgs args)
        {
            // Depends on every writer of the label leaving an integer followed only by the degree
            // sign.
            var value = int.Parse(lblDegrees.Text.Replace($"{(char)0x00B0}", ""));
            // Relative mode subtracts the stored azimuth of fire and wraps into 0 to 359: wind at
            // 30 with fire at 90 gives 30 + 360 − 90 = 300. Otherwise, adding 360 and taking the
            // remainder just normalises the reading.
            var relativeValue =  useRelativeCalc ? (float)Math.Round((double)(value + 360 - Preferences.Get("AzimuthOfFire", (float)0)), 0, MidpointRounding.AwayFromZero) % 360
                                : (float)Math.Round((double)(value + 360), 0, MidpointRounding.AwayFromZero) % 360;
            // The absolute azimuth is stored on every save, so relative mode can start from it in
            // SetupViewBindings.
            Preferences.Set("WindDirectionAzimuth", (float)Math.Round((double)(value + 360), 0, MidpointRounding.AwayFromZero) % 360);
            Preferences.Set("WindDirection", relativeValue);

            if (showWindSpeed)
            {
                // Speed is stored only when the dial was shown.
                Preferences.Set("WindSpeed", windSpeed);
            }

            var intent = new Intent();
            // The caller receives the direction that matches the mode, relative or absolute.
            intent.PutExtra("WindDirection", relativeValue);
            SetResult(Result.Ok, intent);
            this.Finish();
        }

        void BtnStartStop_Click(object? sender, EventArgs e)
        {
            if (isReadingCompass)
            {
                isReadingCompass = false;
                Compass.Default.Stop();
                btnStartStop.SetText("Start", TextView.BufferType.Normal);
            }
            else
            {
                isReadingCompass = true;
                Compass.Default.Start(SensorSpeed.UI);
                btnStartStop.SetText("Stop", TextView.BufferType.Normal);
            }
        }
        
        /// <summary>
        /// The compass stops while the dialog is open. Cancel restarts it only if it had been
        /// running, and Save leaves it stopped.
        /// </summary>
        private void OnOverrideButtonClick(object? sender, EventArgs args) {
            var inputManager = (InputMethodManager)this.GetSystemService(global::Android.Content.Context.InputMethodService);
            
            Compass.Default.Stop();
            
            View view = this.LayoutInflater.Inflate(Resource.Layout.dialog_main, null);
            view.FindViewById<TextView>(Resource.Id.txtTitle).Text = "Enter Wind Azimuth in Degrees";
            ((TextView)view.FindViewById<EditText>(Resource.Id.txtInput)).Hint = "Angle";
            ((TextView)view.FindViewById<EditText>(Resource.Id.txtInput)).InputType = global::Android.Text.InputTypes.ClassNumber;
            

            var dialog = new AlertDialog.Builder(this)?
                .SetView(view)?
                .SetCancelable(false)?
                .SetNegativeButton("Cancel", (o, eventArgs) => {
                    if(isReadingCompass) { Compass.Default.Start(SensorSpeed.UI); }
                })?
                .SetPositiveButton("Save", (o, eventArgs) => {
                    // An empty field leaves the angle unchanged.
                    if (string.IsNullOrEmpty(((TextView)view.FindViewById<EditText>(Resource.Id.txtInput)).Text)) return;
                    // Wraps any integer into 0 to 359, negatives included: −30 gives −30 + 360 =
                    // 330, and 400 gives 40 + 360 = 400, then 40.
                    var value = (float)Math.Round((double)(int.Parse(((TextView)view.FindViewById<EditText>(Resource.Id.txtInput)).Text) % 360 + 360), 0, MidpointRounding.AwayFromZero) % 360;
                    imgCompass.Rotation = -value;
                    lblDegrees.Text = $"{value.ToString("0")}{(char)0x00B0}";
                })?
                .Create();
            dialog.DismissEvent += (sender2, e2) => {
                // Hides the keyboard whichever button closed the dialog.
                inputManager.HideSoftInputFromWindow(lblDegrees.WindowToken, 0);
            };
                
            dialog.ShowEvent += (sender2, e2) => {
                 var editText = view.FindViewById<EditText>(Resource.Id.txtInput);
                editText.RequestFocus();
                 // Focus and a keyboard-visible input mode are set first. After 100 ms the
                 // keyboard is shown, through the insets controller from API 30 and through
                 // InputMethodManager before that.
                 dialog.Window?.SetSoftInputMode(SoftInput.StateAlwaysVisible | SoftInput.AdjustResize);

                editText.PostDelayed(() => {
                    if (OperatingSystem.IsAndroidVersionAtLeast(30)) {
                        var controller = dialog.Window?.InsetsController;
                        controller?.Show(WindowInsets.Type.Ime());
                    } else {
                        var imm = (InputMethodManager)view.Context.GetSystemService(global::Android.Content.Context.InputMethodService);
                        imm?.ShowSoftInput(editText, ShowFlags.Forced);
                    }
                }, 100);
            };

            dialog.Show();
        }
    }

    /// <summary>
    /// Registered under a fixed Java class name so Android can refer to this managed listener.
    /// </summary>
    [Register("com.example.WindowInsetsCompatOnApplyWindowInsetsListener")]
    public class WindowInsetsCompatOnApplyWindowInsetsListener : Java.Lang.Object, AndroidX.Core.View.IOnApplyWindowInsetsListener {
        public AndroidX.Core.View.WindowInsetsCompat OnApplyWindowInsets(View v, AndroidX.Core.View.WindowInsetsCompat insets) {
            var sysBarInsets = insets.GetInsets(AndroidX.Core.View.WindowInsetsCompat.Type.SystemBars());
            var cutoutInsets = insets.GetInsets(AndroidX.Core.View.WindowInsetsCompat.Type.DisplayCutout());

            // Each side takes the larger of the system bar and cutout insets, so content clears
            // both. A 24 pixel status bar and an 80 pixel cutout give top padding 80.
            var top = Math.Max(sysBarInsets.Top, cutoutInsets.Top);
            var bottom = Math.Max(sysBarInsets.Bottom, cutoutInsets.Bottom);
            var left = Math.Max(sysBarInsets.Left, cutoutInsets.Left);
            var right = Math.Max(sysBarInsets.Right, cutoutInsets.Right);

            v.SetPadding(left, top, right, bottom);

            // Insets are returned unchanged, so child views still receive them.
            return insets;
        }
    }
}

/*
 * Lets the user set the azimuth of fire from the device's accelerometer and magnetometer, by
 * dragging the dial when Plugin.Compass reports no compass, or by typing a value in a dialog.
 * Sensor samples are low-pass filtered and combined into a rotation matrix, and the resulting
 * heading drives both the dial rotation and the degree label. Save parses the label text, so
 * whatever the label shows is the value that gets stored. The value goes to the "AzimuthOfFire"
 * setting and the result intent, and also to LocalSettings when a favorite id was passed. Sensors
 * start in OnResume and stop in OnPause, and OnDestroy removes the sensor handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DeviceMotion.Plugin;
using DeviceMotion.Plugin.Abstractions;
using Melvalio.Shared;
using Plugin.Settings;

namespace Melvalio.Android
{
    [Activity(Label = "AzimuthOfFireActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AzimuthOfFireActivity : BaseActivity
    {
        string favoriteId;

        /// <summary>
        /// Smoothing weight: each new sample moves the filtered value 5% of the way toward itself.
        /// </summary>
        readonly float ALPHA = 0.05f;

        /// <summary>
        /// Angle is the last angle from dragging; previousAngle is used to skip label updates when
        /// the whole-degree value has not changed.
        /// </summary>
        int Angle;
        int previousAngle;

        /// <summary>
        /// Kept in a field so that OnDestroy can unsubscribe the same delegate instance.
        /// </summary>
        SensorValueChangedEventHandler sensorValueChangedHandler;

        public ImageButton btnBack { get; set; }
        public ImageView imgCompass { get; set; }
        public RelativeLayout rlCompass { get; set; }
        public TextView lblDegrees { get; set; }
        public TextView lblInstructions { get; set; }
        public Button btnSave { get; set; }
        public Button btnOverride { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_azimuth_of_fire);

            this.PopulateViewProperties();
            favoriteId = Intent.GetStringExtra("FavoriteId");

            SetupViewBindings();
        }

        void SetupViewBindings()
        {
            btnBack.Click += delegate { Finish(); };
            var hasMagnometer = Plugin.Compass.CrossCompass.Current.IsSupported;
            // The dial is rotated by the negative of the stored azimuth, and the label shows that
            // azimuth rounded to whole degrees.
            imgCompass.Rotation = -CrossSettings.Current.TryGetValueOrDefault("AzimuthOfFire", 0f);
            lblDegrees.Text = CrossSettings.Current.TryGetValueOrDefault("AzimuthOfFire", 0f).ToString("0") + "°";

            if (!hasMagnometer)
            {
                // The warning appears on every visit until the user taps Ok once, which stores
                // false.
                bool showMessage = CrossSettings.Current.TryGetValueOrDefault("ShowNoCompass", true);
                if (showMessage)
                {
                    new AlertDialog.Builder(this)
                   .SetTitle("No compass")
                   .SetMessage("Your device does not have a compass. You can still adjust the azimuth of fire manually by dragging the compass")
                   .SetPositiveButton("Ok", (sender, e) =>
                   {
                       CrossSettings.Current.AddOrUpdateValue("ShowNoCompass", false);
                   }).Show();
                }
                lblInstructions.Text = "Point the bullet toward the target and drag to align the 0 marker to magnetic north.";
                rlCompass.Touch += (sender, e) =>
                {
                    // Touch offsets are taken from the centre of the compass layout, so an angle
                    // can be computed around the dial's middle.
                    float x = e.Event.GetX() - rlCompass.Width / 2;
                    float y = e.Event.GetY() - rlCompass.Height / 2;
                    float v = (float)Math.Sqrt(x * x + y * y);
                    // Acos of -y/v gives the angle from straight up, from 0 to 180; touches left
                    // of centre are mirrored to 180–360 below. For example, a touch directly right
                    // of centre gives 90, and a touch straight up gives 0.
                    float rad = (float)Math.Acos(-y / v);
                    double angle = rad * 180 / Math.PI;
                    angle = x < 0 ? 180 + (180 - angle) : angle;
                    imgCompass.Rotation = (float)angle;

                    // The displayed value runs opposite to the image rotation: a rotation of 90
                    // shows 270°, and a rotation of 0 shows 360°.
                    Angle = 360 - (int)angle;
                    if (Angle != previousAngle)
                    {
                        lblDegrees.Text = Angle.ToString() + "°";
                    }
                    previousAngle = Angle;
                };
            }

            // These are captured by the handler and stay null until each sensor's first sample
            // arrives, which seeds the filter unchanged.
            float[] accelVals = null;
            float[] compassVals = null;

            sensorValueChangedHandler = (sender, e) =>
            {
                if (e.SensorType == MotionSensorType.Accelerometer)
                {
                    var acc = e.Value as MotionVector;
                    accelVals = LowPass(new float[] { (float)acc.X, (float)acc.Y, (float)acc.Z }, accelVals);
                }
                if (e.SensorType == MotionSensorType.Magnetometer)
                {
                    var mag = e.Value as MotionVector;
                    compassVals = LowPass(new float[] { (float)mag.X, (float)mag.Y, (float)mag.Z }, compassVals);
                }
                // A heading needs both gravity and magnetic readings; until both exist, samples
                // only update the filters.
                if (accelVals != null && compassVals != null)
                {
                    float[] R = new float[9];
                    float[] I = new float[9];

                    // When this returns false the dial and label keep their previous values.
                    bool success = SensorManager.GetRotationMatrix(R, I, accelVals, compassVals);

                    if (success)
                    {
                        float[] orientVals = new float[3];
                        SensorManager.GetOrientation(R, orientVals);
                        // Element 0 of the orientation is the azimuth in radians, from -π to π.
                        float azimuth = orientVals[0];

                        // Adding 360 before the modulo maps negative headings into 0–360; for
                        // example -0.5 rad is -28.65°, plus 360 gives 331.35, which rounds to
                        // 331.4 and is shown as "331°".
                        float degree = (float)(Math.Round((double)(azimuth * 180 / Math.PI +360)%360, 1, MidpointRounding.AwayFromZero));
                        imgCompass.Rotation = -degree;
                        lblDegrees.Text = degree.ToString("0") + "°";
                    }
                }
            };
            // Subscribed once here; readings only flow while OnResume has started the sensors.
            CrossDeviceMotion.Current.SensorValueChanged += sensorValueChangedHandler;

            btnSave.Click += (sender, args) =>
            {
                // The label always holds a whole number plus "°", so int.Parse succeeds; a heading
                // of 359.6 is shown as "360" and is saved as 360.
                float degrees = int.Parse(lblDegrees.Text.Replace("°", ""));
                SaveValue(degrees);

                CrossSettings.Current.AddOrUpdateValue("AzimuthOfFire", degrees);
                Intent returnIntent = new Intent();
                // AdvancedEditActivity starts this screen without requesting a result and instead
                // rereads the setting in OnResume.
                returnIntent.PutExtra("AzimuthOfFire", degrees);
                SetResult(Result.Ok, returnIntent);
                Finish();
            };

            btnOverride.Click += (sender, args) =>
            {
                InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);

                // Only the Compass plugin is paused while the dialog is open; the
                // CrossDeviceMotion sensors started in OnResume keep running.
                Plugin.Compass.CrossCompass.Current.Stop();
                View view = LayoutInflater.Inflate(Resource.Layout.input_alert_text, null);
                view.FindViewById<TextView>(Resource.Id.lblTitle).Text = "Enter Azimuth of Fire in Degrees";
                view.FindViewById<EditText>(Resource.Id.txtInput).Hint = "Angle";
                view.FindViewById<EditText>(Resource.Id.txtInput).InputType = global::Android.Text.InputTypes.ClassNumber;
                var alert = new AlertDialog.Builder(this)
                .SetView(view)
                .SetCancelable(false)
                .SetNegativeButton("Cancel", (o, eventArgs) =>
                {
                    Plugin.Compass.CrossCompass.Current.Start();
                })
                .SetPositiveButton("Save", (o, eventArgs) =>
                {
                    // Empty input saves nothing.
                    if (string.IsNullOrEmpty(view.FindViewById<EditText>(Resource.Id.txtInput).Text))
                    {
                        return;
                    }
                    // Whole-number input is wrapped into 0–359; for example 725 becomes 5.
                    float degrees = int.Parse(view.FindViewById<EditText>(Resource.Id.txtInput).Text) % 360f;
                    SaveValue(degrees);

                    CrossSettings.Current.AddOrUpdateValue("AzimuthOfFire", degrees);
                    Intent returnIntent = new Intent();
                    returnIntent.PutExtra("AzimuthOfFire", degrees);
                    SetResult(Result.Ok, returnIntent);
                    Finish();
                })
                .Create();

                // The keyboard is shown when the dialog appears and hidden via lblDegrees' window
                // token when it closes.
                alert.DismissEvent += (sender2, e2) =>
                {
                    inputManager.HideSoftInputFromWindow(lblDegrees.WindowToken, HideSoftInputFlags.None);
                };
                alert.ShowEvent += (sender2, e2) =>
                {
                    inputManager.ShowSoftInput(view.FindViewById<EditText>(Resource.Id.txtInput), ShowFlags.Implicit);
                };

                alert.Show();
            };
        }

        /// <summary>
        /// The first call adopts the input array itself as the filter state; later calls update
        /// that state in place. For example, a state of 10 and an input of 20 gives 10 + 0.05 × 10
        /// = 10.5.
        /// </summary>
        float[] LowPass(float[] input, float[] output)
        {
            if (output == null)
            {
                return input;
            }

            for (int i = 0; i < input.Length; i++)
            {
                output[i] = output[i] + ALPHA * (input[i] - output[i]);
            }
            return output;
        }


        /// <summary>
        /// The value is only written to the HUD settings when this screen was opened for a
        /// favorite.
        /// </summary>
        void SaveValue(float value)
        {
            if (!string.IsNullOrEmpty(favoriteId))
            {
                LocalSettings.SaveHudShootingAzimuth(value);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Game delay gives frequent samples; both sensors are needed for the rotation matrix.
            CrossDeviceMotion.Current.Start(MotionSensorType.Accelerometer, MotionSensorDelay.Game);
            CrossDeviceMotion.Current.Start(MotionSensorType.Magnetometer, MotionSensorDelay.Game);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stopping here means no readings arrive while the screen is paused; OnResume starts
            // them again.
            CrossDeviceMotion.Current.Stop(MotionSensorType.Accelerometer);
            CrossDeviceMotion.Current.Stop(MotionSensorType.Magnetometer);
        }

        protected override void OnDestroy()
        {
            // Unsubscribing before base.OnDestroy stops the shared CrossDeviceMotion instance from
            // keeping a reference to this activity.
            CrossDeviceMotion.Current.SensorValueChanged -= sensorValueChangedHandler;

            base.OnDestroy();
        }
    }
}

/*
 * Reads the phone's tilt from the accelerometer, shows it as a smoothed whole-degree angle, and
 * lets the user save that reading or type one in. Intent extras read in OnCreate decide where the
 * result goes. In range-card mode the value goes back to the caller as the "Value" extra.
 * Otherwise it is written to the "ShootingAngle" setting, and also to the HUD angle store when a
 * favorite id was passed. The sensor handler is attached once during setup, the accelerometer runs
 * only between OnResume and OnPause, and the handler is detached in OnDestroy.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using DeviceMotion.Plugin;
using DeviceMotion.Plugin.Abstractions;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Newtonsoft.Json;
using Melvalio.Shared.Helpers;

namespace Melvalio.Android.Activities
{
	[Activity(Label = "ShootingAngleActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]			
	public class ShootingAngleActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public TextView lblAngle { get; set; }
		public TextView lblInstructions { get; set; }
		public Button btnSave { get; set; }
		public Button btnOverride { get; set; }

		/// <summary>
		/// Recent pitch readings in degrees; the label shows the average of whatever it holds, and
		/// it is created with a size of 10 in SetupViewBindings.
		/// </summary>
		FixedSizeQueue<double> queue;

		bool _isStandard;
		string favoriteId;

		bool _isRangeCard;
		float _rangeCardAngle;

		SensorValueChangedEventHandler sensorValueChangedHandler;

        protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);

			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.ShootingAngle);

			this.PopulateViewProperties();

			favoriteId = this.Intent.GetStringExtra("FavoriteId");
			_isStandard = this.Intent.GetBooleanExtra("IsStandard", false);

			_isRangeCard = this.Intent.GetBooleanExtra("IsRangeCard", false);
			// Only used in range-card mode, where it seeds the label before the first sensor
			// reading; defaults to 0.
			_rangeCardAngle = this.Intent.GetFloatExtra("RangeCardAngle", 0);

			SetupViewBindings();
		}

		void SetupViewBindings()
		{
			this.btnBack.Click += (sender, e) =>
			{
				this.Finish();
			};

			queue = new FixedSizeQueue<double>(10);

			if (_isRangeCard)
			{
				// Until the first accelerometer event arrives, this starting text is what Save
				// would parse.
				lblAngle.Text = _rangeCardAngle.ToString("0") + "°";
			}
			else
			{
				lblAngle.Text = Plugin.Settings.CrossSettings.Current.TryGetValueOrDefault("ShootingAngle", 0f).ToString("0") + "°";
			}

			sensorValueChangedHandler = (sender, e) =>
			{
				if (e.SensorType == MotionSensorType.Accelerometer)
				{
					var value = e.Value as MotionVector;

					//Calculate Angle
					var x = value.X;
					var y = value.Y;
					var z = value.Z;
					// Pitch is the angle of the Y axis above the plane of X and Z. Example: y = 5,
					// x = 0, z = 5 gives atan(1) = 45°. With x and z both 0, the double division
					// yields infinity and atan returns π/2, so the result is 90° and no exception
					// is thrown.
					var pitch = Math.Atan(y / Math.Sqrt((x * x) + (z * z)));
                    var angle = pitch * 180 / Math.PI;

					queue.Enqueue(angle);

					// Sensor events may arrive off the UI thread, so the label update is
					// marshalled back to it.
					this.RunOnUiThread(() =>
					{
						lblAngle.Text = queue.Average().ToString("0") + "°";
					});
				}
			};
			CrossDeviceMotion.Current.SensorValueChanged += sensorValueChangedHandler;

			this.btnSave.Click += (sender, args) =>
			{
				// Parses the label, which holds a whole number and a degree sign, so Save stores
				// the displayed average rather than a fresh reading; ObnoliaMath.Clamp is given
				// the bounds -65 and 65.
				var rounded = (float)ObnoliaMath.Clamp(float.Parse(lblAngle.Text.Replace("°", "")), -65, 65, 0);

				if (_isRangeCard)
				{
					Intent resultIntent = new Intent();
					resultIntent.PutExtra("Value", rounded);
					this.SetResult(Result.Ok, resultIntent);
				}
				else
				{
					// Both calls run outside range-card mode: SaveValue writes only when a
					// favorite id was passed, while the shared setting is always updated.
					SaveValue(rounded);

                    Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("ShootingAngle", rounded);
                }
				this.Finish();
			};

			this.btnOverride.Click += (sender, args) =>
			{
                // get the keyboard manager
                var inputManager = (global::Android.Views.InputMethods.InputMethodManager)this.GetSystemService(Context.InputMethodService);

                //Create the view for each pop up
                var view = this.LayoutInflater.Inflate(Resource.Layout.CustomValueCalculatorPopUp, null);

                //Set the label
                var label = view.FindViewById<TextView>(Resource.Id.tvPopUpLabel);
                label.Text = "Enter Shooting Angle in Degrees";

                var edit = view.FindViewById<EditText>(Resource.Id.txtCustomValue) as TextView;
                edit.Hint = "Angle";
                edit.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;

                // Not cancelable, so it closes only through its two buttons.
                Dialog alert = new AlertDialog.Builder(this)
                    .SetView(view)
                    .SetCancelable(false)
                    .SetNegativeButton("Cancel", (o, eventArgs) =>
                    {
                    })
                    .SetPositiveButton("Save", (o, eventArgs) =>
                    {
                        // Empty or non-integer input just returns, so the dialog closes and the
                        // activity stays open with its current value.
                        if (string.IsNullOrEmpty(view.FindViewById<EditText>(Resource.Id.txtCustomValue).Text))
                            return;

                        if (!int.TryParse(view.FindViewById<EditText>(Resource.Id.txtCustomValue).Text, out var entered))
                            return;

                        //Map
						var angle = (float)ObnoliaMath.Clamp((entered % 360), -65, 65, 0);

                        //Save
						if (_isRangeCard)
						{
							Intent resultIntent = new Intent();
							resultIntent.PutExtra("Value", angle);
							this.SetResult(Result.Ok, resultIntent);
						}
						else
						{
							SaveValue(angle);
							
							Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("ShootingAngle", angle);
						}

                        this.Finish();
                    })
                .Create();

                // Keyboard visibility follows the dialog's lifecycle: it is shown when the dialog
                // appears and hidden whenever either button closes it.
                alert.DismissEvent += (sender2, e2) =>
                {
                    //Hides keyboard
                    inputManager.HideSoftInputFromWindow(lblAngle.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
                };

                alert.ShowEvent += (sender2, e2) =>
                {
                    //Show keyboard
                    inputManager.ShowSoftInput(view.FindViewById<EditText>(Resource.Id.txtCustomValue), global::Android.Views.InputMethods.ShowFlags.Implicit);
                };

                alert.Show();
            };
		}

		void SaveValue(float value)
		{
			if (!string.IsNullOrEmpty(favoriteId))
			{
				LocalSettings.SaveHudShootingAngle(_isStandard, value);
			}
		}

        protected override void OnResume()
        {
            base.OnResume();

            // Sampling runs only while the activity is in the foreground, paired with the Stop in
            // OnPause.
            CrossDeviceMotion.Current.Start(MotionSensorType.Accelerometer, (MotionSensorDelay)30);
        }

        protected override void OnPause()
        {
            base.OnPause();

            CrossDeviceMotion.Current.Stop(MotionSensorType.Accelerometer);
        }

        protected override void OnDestroy()
        {
            // Removes the single subscription made in SetupViewBindings, so the shared motion
            // service stops calling into this destroyed activity.
            CrossDeviceMotion.Current.SensorValueChanged -= sensorValueChangedHandler;

            base.OnDestroy();
        }
	}
}

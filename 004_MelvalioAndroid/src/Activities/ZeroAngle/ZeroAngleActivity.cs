/*
 * Builds a column of SliderView inputs from InputHelper.GetInputsForZeroRange, passes their values
 * and a bore diameter to ZeroAngleEngine.Calculate, and returns the zero angle plus the slider
 * values to the caller. Starting values come from Intent extras, and a connected BLE meter can
 * push live weather readings into the sliders. IsStandard turns the screen into an
 * atmospheric-zero mode that hides gun and wind inputs and fixes them at 0. The sliderViews
 * dictionary, keyed by input name, is the state every method reads, and SaveInputs copies it into
 * CrossSettings. Bore diameter is picked through ListSelectionActivity (request 1), and unit
 * changes go through CustomImpactUnitsActivity (request 2).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Settings;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Melvalio.Shared;
using Android.Widget;
using Plugin.BLE;
using Melvalio.Shared.Helpers;
using Android.Views;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using UnitsNet;
using Plugin.Dialog;
using Android.Views.InputMethods;

namespace Melvalio.Android.Activities.ZeroAngle
{
    [Activity(Label = "ZeroAngleActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysVisible)]
    public class ZeroAngleActivity : BaseActivity
    {
        private bool UsePresetInputs;
        private float InputMuzzelVelocity;
        private float InputAxialFormFactor;
        private float InputSightHeight;
        private float InputBoreDiamter;
        private float InputBarralTwist;
        private bool IsStandard;
        private AlertDialog alertDialog;
        /// <summary>
        /// Sorted in SetupViewBindings so entries with a diameter of -1 come last.
        /// </summary>
        List<BoreDiameter> diameters = new List<BoreDiameter>();
        /// <summary>
        /// Filled once per input name; Add throws if a name repeats, and later lookups throw for
        /// names that were never added.
        /// </summary>
        Dictionary<string, SliderView> sliderViews = new Dictionary<string, SliderView>();
        /// <summary>
        /// Set from the label in FindZeroAngle or from the picked option in OnActivityResult
        /// request 1.
        /// </summary>
        private float BoreDiameter;
        private string bulletId;
        private string ammoId;
        private UnitOfMeasure units;
		private UnitOfMeasure outputUnits;
		private ResultsIn resultsIn;
		private View view;

		public ImageButton btnBack { get; set; }
		public Button btnFindZeroAngle { get; set; }
		public Button btnPairMeter { get; set; }
		public LinearLayout llBoreDiameter { get; set; }
		public RelativeLayout rlFindZeroAngle { get; set; }
		public TextView lblBoreDiameter { get; set; }
		public RelativeLayout rlBoreDiameter { get; set; }
		public ImageButton btnBoreDiameterInfo { get; set; }
		public RelativeLayout rlUnits { get; set; }
		public Button btnUnits { get; set; }
		public TextView lblTitle { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
        {
			// Window features have to be requested before any content view is set.
			RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
			this.SetContentView(Resource.Layout.ZeroAngleActivity);
            bulletId = Intent.GetStringExtra("BulletId");            
            // A missing unit extra becomes whatever UnitOfMeasure member has the value 0.
            units = (UnitOfMeasure)Intent.GetIntExtra("InputUnits", 0);
            outputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);
            UsePresetInputs = Intent.GetBooleanExtra("UsePresetInputs", false);
            InputMuzzelVelocity = Intent.GetFloatExtra("InputMuzzelVelocity", 0);
            InputAxialFormFactor = Intent.GetFloatExtra("InputAxialFormFactor", 0);
            InputSightHeight = Intent.GetFloatExtra("InputSightHeight", 0);
            InputBoreDiamter = Intent.GetFloatExtra("InputBoreDiamter", 0);
            InputBarralTwist = Intent.GetFloatExtra("InputBarralTwist", 0);
            resultsIn = (ResultsIn)Intent.GetIntExtra("ResultsIn", 0);
            IsStandard = Intent.GetBooleanExtra("IsStandard", false);
            ammoId = Intent.GetStringExtra("AmmoId");
            new ImpactUnitsHelper().SetDefaultUserUnits();
			this.PopulateViewProperties();
            SetupViewBindings();
        }

        void SetupViewBindings()
        {
            btnBoreDiameterInfo.Click += (sender, args) => { ShowHelp("BoreDiameter"); };
            diameters = BoreDiameters.ToList(this);
			// Entries with DiameterInInches of -1 sort as int.MaxValue, so 0.308, -1, 0.224
			// becomes 0.224, 0.308, -1.
			diameters = diameters.OrderBy(m => m.DiameterInInches == -1 ? int.MaxValue : m.DiameterInInches).ToList();
			btnBack.Click += (sender, e) =>
			{
                // Finishing without SetResult gives the caller a cancelled result, but slider
                // values are still saved.
                SaveInputs();
                Finish();
            };

			if (IsStandard)
            {
				lblTitle.Text = "Find Atmospheric Zero";
				btnUnits.Text = "HEIGHT UNITS";
				CrossSettings.Current.AddOrUpdateValue("InputUnits", (int)units);
            }

			btnFindZeroAngle.Click += (sender, e) =>
			{
                FindZeroAngle();
            };
            
            var inputs = new Inputs(units, outputUnits);
			var sliderViewGroup = FindViewById<LinearLayout>(Resource.Id.sliderViewGroup);
            // In standard mode ImpactWindage is dropped, so later reads of that key check
            // ContainsKey first.
            var inputList = InputHelper.GetInputsForZeroRange(inputs);
            if (IsStandard)
            {
                inputList = inputList.Where(m => m.InputName != "ImpactWindage").ToList();
            }

			foreach (var input in inputList)
			{
				var slider = LayoutInflater.Inflate(Resource.Layout.SliderView, null) as SliderView;
                slider.InfoClicked = ShowHelp;
                
                if (input.InputName == "Altitude")
                {
                    // The callback looks up "Pressure" at change time and sets it from the
                    // altitude, clamped to the pressure min, max and precision of inputs.
                    slider.Initialize(input, false, false, () =>
                    {
                        var altitude = sliderViews["Altitude"].GetValue();
                        sliderViews["Pressure"].SetValue((float)(ObnoliaMath.Clamp(ObnoliaMath.CalculatePressureFromAltitude(altitude), inputs.PressureMin, inputs.PressureMax, inputs.PressurePrecision)));
                    }, false);
                    
                    slider.EnableChangedEvent(true);
                }
                else if (input.InputName == "MaxRange")
                {
                    // Stores the distance with its output unit. Change events for this slider are
                    // switched on only after the stored distance is loaded below.
                    slider.Initialize(input, false, false, () =>
                    {
                        CrossSettings.Current.AddOrUpdateValue("ZeroTargetDistance", sliderViews["MaxRange"].GetValue());
                        CrossSettings.Current.AddOrUpdateValue("ZeroTargetDistanceUnits", (int)outputUnits);
                    }, false);
                }
                else
                {                    
                    slider.Initialize(input, false, false, null, false);
                }

                sliderViews.Add(input.InputName, slider);

                // Hidden but still in sliderViews, so its value still reaches the engine and
                // SaveInputs.
                if (input.InputName == "AxialFormFactor")
				{
					slider.Visibility = ViewStates.Gone;
				}

                sliderViewGroup.AddView(slider);
				// Impact sliders start at 0 on every opening, whatever value was stored before.
				if (input.InputName == "ImpactHeight" || input.InputName == "ImpactWindage")
                {
					slider.SetValue(0);
                }
            }

			// Assumes "MaxRange" is among the generated inputs; the indexer throws otherwise.
			sliderViews["MaxRange"].lblTitle.Text = "ZERO TARGET DISTANCE";

			var zeroTargetDistance = LocalSettings.GetZeroTargetDistance(outputUnits);
            
			sliderViews["MaxRange"].SetValue(zeroTargetDistance);
			sliderViews["MaxRange"].EnableChangedEvent(true);

			// Bore diameter in inches, from the bullet record when a BulletId was passed, else
			// from the Intent. For metric input it is converted to millimetres, so 0.308 becomes
			// 7.8232.
			float cbz = 0;
            if (!string.IsNullOrEmpty(bulletId))
            {
                cbz = (float)Bullets.FirstOrDefault(this, m => m.Id == bulletId).BoreDiameter;
            }
            else
            {
                cbz = (float)InputBoreDiamter;
            }
            if (units == UnitOfMeasure.Metric)
            {
                cbz = (float)Length.FromInches(cbz).Millimeters;
            }

            // In preset mode InputBoreDiamter is passed to ToName as given, while the other branch
            // uses the converted cbz.
            if (UsePresetInputs)
            {
				sliderViews["MVelocity"].SetValue(InputMuzzelVelocity);
				sliderViews["AxialFormFactor"].SetValue(InputAxialFormFactor);
				sliderViews["SightHeight"].SetValue(InputSightHeight);
				sliderViews["BarrelTwist"].SetValue(InputBarralTwist);
                lblBoreDiameter.Text = Melvalio.Shared.BoreDiameter.ToName(diameters, (float)InputBoreDiamter, units);
            }
            else
            {
                lblBoreDiameter.Text = Melvalio.Shared.BoreDiameter.ToName(diameters, cbz, units);
            }

            // If the label matches no named diameter, "Custom" is preselected and the label text
            // goes along as "Custom". The choice comes back in OnActivityResult with request code
            // 1.
            rlBoreDiameter.Click += (sender, args) =>
            {
                var intent = new Intent(this, typeof(Activities.ListSelection.ListSelectionActivity));
                var selected = lblBoreDiameter.Text;
                var diameter = diameters.FirstOrDefault(m => m.Name == selected);
                intent.PutExtra("Option", diameter?.Name ?? "Custom");
                intent.PutExtra("Custom", selected);
                intent.PutExtra("Options", diameters.Select(m => m.Name).ToArray());
                StartActivityForResult(intent, 1);
            };
            
            llBoreDiameter.Visibility = ViewStates.Gone;

            btnPairMeter.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(SetupDeviceActivity));
                intent.PutExtra("InputUnits", (int)units);
                StartActivity(intent);
            };

            // Always subscribed here and removed in OnDestroy. Data collection starts only when
            // UseKestrel is enabled and at least one device is connected.
            BleHelper.Current.ValuesUpdated += UpdateKestrelValues;
            if (CrossSettings.Current.TryGetValueOrDefault<bool>("UseKestrel", false) && CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
            {
                BleHelper.Current.StartGettingData();
            }
            AddUnitsClickEvent();
            SetupAtmosphericZero();
        }
        private void SetupAtmosphericZero()
        {
            // Hidden angle and wind sliders are set to 0 so the engine still receives defined
            // values for them.
            if (IsStandard)
            {
                sliderViews["MVelocity"].Visibility = ViewStates.Gone;
                sliderViews["SightHeight"].Visibility = ViewStates.Gone;
                sliderViews["BarrelTwist"].Visibility = ViewStates.Gone;
                sliderViews["ShootingAngle"].Visibility = ViewStates.Gone;
                sliderViews["WindSpeed"].Visibility = ViewStates.Gone;
                sliderViews["WindDirection"].Visibility = ViewStates.Gone;
                sliderViews["ShootingAngle"].SetValue(0);
                sliderViews["WindSpeed"].SetValue(0);
                sliderViews["WindDirection"].SetValue(0);

                btnFindZeroAngle.Text = "Save Atmospheric Zero";
            }
        }

        void AddUnitsClickEvent()
        {
            btnUnits.Click += (sender, e) =>
            {
                // The current impact height is stored before the units screen opens. On return,
                // request 2 re-initialises the impact sliders.
                CrossSettings.Current.AddOrUpdateValue("ImpactHeight", sliderViews["ImpactHeight"].GetValue());
                var intent = new Intent(this, typeof(Activities.CustomImpactUnits.CustomImpactUnitsActivity));
                intent.PutExtra("Distance", sliderViews["MaxRange"].GetValue());
                intent.PutExtra("InputUnits", (int)units);
                intent.PutExtra("OutputUnits", (int)outputUnits);
                intent.PutExtra("IsStandard", IsStandard);
                StartActivityForResult(intent, 2);
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Rechecked on every resume, so the label updates after returning from
            // SetupDeviceActivity.
            if (CrossSettings.Current.TryGetValueOrDefault<bool>("UseKestrel", false) && CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
            {
                btnPairMeter.Text = "METER PAIRED";
            }
            else
            {
                btnPairMeter.Text = "PAIR METER";
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unhooking stops meter callbacks from reaching a destroyed activity.
            BleHelper.Current.ValuesUpdated -= UpdateKestrelValues;
            BleHelper.Current.StopGettingData();
        }

		public void UpdateKestrelValues(object sender, BleData data)
		{
			// Readings are ignored once the activity is finishing. Slider updates are posted to
			// the UI thread because they touch views.
			if (!IsFinishing)
			{
				RunOnUiThread(() =>
				{
					if (units == UnitOfMeasure.Metric)
					{
						// Converted before formatting so the readings match the sliders' unit
						// system.
						data.ConvertToMetric();
					}


					// Each reading is guarded by its own setting, which defaults to enabled;
					// altitude and wind direction also need their availability flags.
					if (data.IsAltitudeAvailable && CrossSettings.Current.TryGetValueOrDefault<bool>("MeterAltitudeEnabled", true))
					{
						sliderViews["Altitude"].SetValue(data.Altitude.ToString("0"));
					}
					if (data.IsWindDirectionAvailable && CrossSettings.Current.TryGetValueOrDefault<bool>("MeterWindEnabled", true))
					{
						sliderViews["WindDirection"].SetValue(data.WindDirection.ToString("0"));
					}
					if (CrossSettings.Current.TryGetValueOrDefault<bool>("MeterHumidityEnabled", true))
					{
						sliderViews["Humidity"].SetValue(data.Humidity.ToString("0.##"));
					}
					if (CrossSettings.Current.TryGetValueOrDefault<bool>("MeterPressureEnabled", true))
					{
						sliderViews["Pressure"].SetValue(data.Pressure.ToString("0.##"));
					}
					if (CrossSettings.Current.TryGetValueOrDefault<bool>("MeterTempEnabled", true))
					{
						sliderViews["Temperature"].SetValue(data.Temperature.ToString("0.##"));
					}
					if (CrossSettings.Current.TryGetValueOrDefault<bool>("MeterWindSpeedEnabled", true))
					{
						sliderViews["WindSpeed"].SetValue(data.WindSpeed.ToString("0"));
					}




				});
			}
		}
        private async void FindZeroAngle(float zeroAngle = -1)
        {
            // Either lookup yields null when no record has a matching id.
            var bullet = Bullets.FirstOrDefault(this, m => m.Id == bulletId);
            var ammo = Ammunitions.FirstOrDefault(this, m => m.Id == ammoId);
            // Recomputed from the label text on every calculation, so the label is the source of
            // truth for the diameter.
            BoreDiameter = Melvalio.Shared.BoreDiameter.ToDiameter(diameters, lblBoreDiameter.Text, units);
            var impactWindage = "0";
            // Defaults to "0" when the ImpactWindage slider was not created, as in standard mode.
            if (sliderViews.ContainsKey("ImpactWindage"))
            {
                impactWindage = sliderViews["ImpactWindage"].GetStringValue();
            }
            // The lambda passed as the error action shows an error dialog on the UI thread.
            var result = await ZeroAngleEngine.Calculate(
                bullet,
                units,
                outputUnits,
                sliderViews["Altitude"].GetStringValue(),
                sliderViews["Temperature"].GetStringValue(),
                sliderViews["Humidity"].GetStringValue(),
                sliderViews["MVelocity"].GetStringValue(),
                sliderViews["ShootingAngle"].GetStringValue(),
                sliderViews["SightHeight"].GetStringValue(),
                sliderViews["WindSpeed"].GetStringValue(),
                sliderViews["Pressure"].GetStringValue(),
                sliderViews["WindDirection"].GetStringValue(),
                sliderViews["BarrelTwist"].GetStringValue(),
                sliderViews["AxialFormFactor"].GetStringValue(),
                sliderViews["MaxRange"].GetStringValue(),
                BoreDiameter,
                sliderViews["ImpactHeight"].GetStringValue(),
                impactWindage,
                () => {
                    RunOnUiThread(() =>
                    {
                        CrossDialog.Current.Show("Error", "Please check that all inputs are valid");
                    });
                },
                ammo);
            RunOnUiThread(() =>
            {
                // Only results above float.MinValue are handled; otherwise the screen stays open
                // with nothing returned.
                if (result.ZeroAngle > float.MinValue)
                {
                    if (result.ZeroAngle < 0 || result.ZeroAngle > 2) //zero angle should not go outside this range (outside of this range generally means wrong gun info was input or extremely bad weather)
                    {
                        new AlertDialog.Builder(this).SetTitle("Check Inputs").SetMessage("Zero angle is not valid please check all inputs for accuracy.").SetPositiveButton("Ok", (s, e) => {}).Show();
                        return;
                    }
					var intent = new Intent();
					intent.PutExtra("ZeroAngle", result.ZeroAngle);
					intent.PutExtra("MuzzleVelocity", sliderViews["MVelocity"].GetValue());
					intent.PutExtra("SightHeight", sliderViews["SightHeight"].GetValue());
					intent.PutExtra("BarrelTwist", sliderViews["BarrelTwist"].GetValue());
					intent.PutExtra("Distance", sliderViews["MaxRange"].GetValue());
					intent.PutExtra("Altitude", sliderViews["Altitude"].GetValue());
					intent.PutExtra("Pressure", sliderViews["Pressure"].GetValue());
					intent.PutExtra("Temperature", sliderViews["Temperature"].GetValue());
					intent.PutExtra("Humidity", sliderViews["Humidity"].GetValue());
                    intent.PutExtra("ImpactHeight", sliderViews["ImpactHeight"].GetValue());
                    // The result's windage is read as inches and re-expressed in MOA at the zero
                    // target distance.
                    var impactWindageWithResultsIn = ResultsInConversion.From(ResultsIn.Inches, result.Windage, units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, sliderViews["MaxRange"].GetValue()).As(ResultsIn.MOA, sliderViews["MaxRange"].GetValue(), units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric); //we get back an impact speed value for impact windage so we have to convert back to windage
                    intent.PutExtra("ImpactWindage", impactWindageWithResultsIn);
					SetResult(Result.Ok, intent);
					// Inputs are saved only once a result within range has been set.
					SaveInputs();
					Finish();
                }
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == 1)
                {
                    var result = data.GetStringExtra("Option");
                    var diameter = diameters.FirstOrDefault(m => m.Name == result);
                    // A name not found in the list is parsed as a number, so "0.284" gives 0.284
                    // and an empty result gives 0.
                    BoreDiameter = (float)(diameter == null ? float.Parse(string.IsNullOrEmpty(result) ? "0" : result) : diameter.DiameterInInches);
                    lblBoreDiameter.Text = result;
                }
                if (requestCode == 2)
                {
                    var inputs = new Inputs(units, outputUnits);
                    // Only impact sliders that exist in sliderViews are re-initialised from a
                    // freshly built Inputs after the units screen.
                    var impactInputItems = InputHelper.GetInputsForZeroRange(inputs).Where(m => (m.InputName == "ImpactWindage" || m.InputName == "ImpactHeight") && sliderViews.ContainsKey(m.InputName));
                    foreach (var input in impactInputItems)
                    {
                        var slider = sliderViews[input.InputName];
                        slider.InfoClicked = ShowHelp;
                        slider.Initialize(input, false, false);                        
                    }
                }
            }
        }

        public override void OnBackPressed()
        {
            // Slider views are still readable after base.OnBackPressed, so saving afterwards still
            // captures their values.
            base.OnBackPressed();
            SaveInputs();
        }

        private void SaveInputs()
        {
            foreach (var sliderView in sliderViews)
            {
                // Each value is stored under its slider's InputName, overwriting the previous
                // entry.
                CrossSettings.Current.AddOrUpdateValue(sliderView.Value.InputName, sliderView.Value.GetValue());
            }

        }
    }
}

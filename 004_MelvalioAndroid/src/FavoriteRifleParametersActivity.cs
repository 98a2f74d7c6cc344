/*
 * Lets the user edit a favorite rifle's parameters and hands them back to the calling activity as
 * result extras. OnCreate reads every value from the launching intent's extras. SetupViewBindings
 * then builds one SliderView per input from InputHelper, stores each in sliderViews under its
 * input name, and wires the selectors that open child activities. Children report back through
 * OnActivityResult under request codes 1 (bore diameter), 2 (axial form factor) and 3 (zero
 * angle); each updates labels or fields and sets unsavedChanges. The back button, the hidden save
 * button and the system back key all go through Save, which may ask for confirmation before
 * PerformSave packs the values and finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Content = Android.Content;
using R = Melvalio.Android.Resource;

namespace Melvalio.Android
{
	[Activity(Label = "FavoriteRifleParametersActivity", WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class FavoriteRifleParametersActivity : BaseActivity
	{
		public Button btnSave { get; set; }
		public ImageButton btnBack { get; set; }
		public TextView lblAxialFormFactor { get; set; }
		public TextView lblBoreDiameter { get; set; }
		public RelativeLayout rlAxialFormFactor { get; set; }
		public RelativeLayout rlBoreDiameter { get; set; }
		public LinearLayout llAxialFormFactor { get; set; }
		public LinearLayout llWindageOffset { get; set; }
		public TextView lblWindageOffset { get; set; }
		public LinearLayout llBoreDiameter { get; set; }
		public ImageButton btnBoreDiameterInfo { get; set; }
		public ImageButton btnAxialFormFactorInfo { get; set; }

		//// Left Hand Twist
		private Switch swLeftTwist { get; set; }
		private LinearLayout llLeftTwist { get; set; }
		private LinearLayout llContainer { get; set; }
		private LinearLayout llAtmosphericZeroInputs { get; set; }

		public TextView lblDistance { get; set; }
		public TextView lblAltitude { get; set; }
		public TextView lblPressure { get; set; }
		public TextView lblTemp { get; set; }
		public TextView lblHumidity { get; set; }
		public TextView lblImpactHeight { get; set; }

		/// <summary>
		/// Filled by SetupViewBindings, with each slider keyed by its InputName. Later code indexes
		/// the keys MVelocity, ZeroRange, SightHeight, BarrelTwist and ImpactWindage directly, so a
		/// missing key throws KeyNotFoundException.
		/// </summary>
		Dictionary<string, SliderView> sliderViews = new Dictionary<string, SliderView>();

		float MuzzleVelocity;
		float ZeroRange;
		float SightHeight;
		float BoreDiameter;
		float AxialFormFactor;
		float BarrelTwist;
		float sensitivityFactor;
		bool useSensitivityFactor;
		float BaselineTemperature;
		bool isLeftHandTwist;
		bool fromHud;
		string bulletId;
		string ammoId;
		bool IsStandard;
		public float Distance { get; set; }
		public float Altitude { get; set; }
		public float Pressure { get; set; }
		public float Temperature { get; set; }
		public float Humidity { get; set; }
		public float ImpactHeight { get; set; }
		UnitOfMeasure units;

		List<Melvalio.Shared.BoreDiameter> diameters = new List<Melvalio.Shared.BoreDiameter>();
		/// <summary>
		/// Held in MOA. It is read from the ImpactWindage extra, converted from MOA into ResultsIn
		/// only for display, and returned unchanged when the zero angle mode is in use.
		/// </summary>
		float WindageOffset;
		ResultsIn ResultsIn;
		UnitOfMeasure outputUnits;
		private bool useZeroAngle;
		/// <summary>
		/// Set by every slider change callback and by every OK child result, then returned to the
		/// caller as the UnsavedChanges extra.
		/// </summary>
		private bool unsavedChanges;
		private string favoriteId;


		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Window features must be requested before content is set, so this call comes ahead of
			// SetContentView.
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.RifleParameters);
			this.PopulateViewProperties();

			// Any missing extra falls back to 0 or false. The unit and ResultsIn enums are cast
			// from ints, so a missing one becomes the enum's zero value.
			MuzzleVelocity = Intent.GetFloatExtra(nameof(MuzzleVelocity), 0);
			ZeroRange = Intent.GetFloatExtra(nameof(ZeroRange), 0);
			SightHeight = Intent.GetFloatExtra(nameof(SightHeight), 0);
			BoreDiameter = Intent.GetFloatExtra(nameof(BoreDiameter), 0);
			AxialFormFactor = Intent.GetFloatExtra(nameof(AxialFormFactor), 0);
			BarrelTwist = Intent.GetFloatExtra(nameof(BarrelTwist), 0);

			bulletId = Intent.GetStringExtra("BulletId");
			ammoId = Intent.GetStringExtra("AmmoId");
			useZeroAngle = Intent.GetBooleanExtra("UseZeroAngle", false);

			units = (UnitOfMeasure)Intent.GetIntExtra("Units", 0);
			outputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);
			IsStandard = Intent.GetBooleanExtra(nameof(IsStandard), false);
			fromHud = Intent.GetBooleanExtra("FromHud", false);
			WindageOffset = Intent.GetFloatExtra("ImpactWindage", 0);
			ResultsIn = (ResultsIn)Intent.GetIntExtra(nameof(ResultsIn), 0);
			sensitivityFactor = Intent.GetFloatExtra("SensitivityFactor", 0);
			useSensitivityFactor = Intent.GetBooleanExtra("UseSensitivityFactor", false);
			BaselineTemperature = Intent.GetFloatExtra(nameof(BaselineTemperature), 0);
			isLeftHandTwist = Intent.GetBooleanExtra("LeftHandTwist", false);
			Distance = Intent.GetFloatExtra(nameof(Distance), 0);
			Altitude = Intent.GetFloatExtra(nameof(Altitude), 0);
			Pressure = Intent.GetFloatExtra(nameof(Pressure), 0);
			Temperature = Intent.GetFloatExtra(nameof(Temperature), 0);
			Humidity = Intent.GetFloatExtra(nameof(Humidity), 0);
			ImpactHeight = Intent.GetFloatExtra(nameof(ImpactHeight), 0);
			// Runs last because it reads the fields filled from the extras above.
			SetupViewBindings();
		}
		private void SetAtmosphericInputs()
		{
			lblDistance.Text = Distance.ToString();
			lblAltitude.Text = Altitude.ToString();
			lblPressure.Text = Pressure.ToString();
			lblTemp.Text = Temperature.ToString();
			lblHumidity.Text = Humidity.ToString();
			lblImpactHeight.Text = ImpactHeight.ToString();
		}
		private void SetupViewBindings()
		{
			diameters = BoreDiameters.ToList(this).ToList();
			// Entries with DiameterInInches of -1 sort to the end. For example, 0.308, -1 and
			// 0.224 become 0.224, 0.308, -1.
			diameters = diameters.OrderBy(m => m.DiameterInInches == -1 ? int.MaxValue : m.DiameterInInches).ToList();
			btnBack.Click += (object sender, EventArgs e) =>
			{
				Save();
			};
			SetAtmosphericInputs();
			// The atmospheric zero inputs are used only for standard mode.
			if (!IsStandard)
			{
				llAtmosphericZeroInputs.Visibility = ViewStates.Gone;
			}
			var inputs = new Inputs(units, outputUnits, IsStandard, ResultsIn);

			llContainer = FindViewById<LinearLayout>(Resource.Id.llContainer);

			var inputList = InputHelper.GetInputsForRifleParameters(inputs);

			foreach (var input in inputList)
			{
				var c = LayoutInflater.Inflate(Resource.Layout.SliderBorder, null) as SliderView;

				// Only the ZeroRange slider gets the mode callbacks. Zero angle mode shows the
				// windage label and hides the windage slider; zero range mode does the reverse.
				if (input.InputName == "ZeroRange")
				{
					c.UseZeroRangeSet = () =>
					{
						llWindageOffset.Visibility = ViewStates.Gone;

						if (sliderViews.ContainsKey("ImpactWindage"))
						{
							sliderViews["ImpactWindage"].Visibility = ViewStates.Visible;
						}


						if (IsStandard)
						{
							llAtmosphericZeroInputs.Visibility = ViewStates.Gone;
						}
					};

					c.UseZeroAngleSet = () =>
					{
						llWindageOffset.Visibility = ViewStates.Visible;
						if (sliderViews.ContainsKey("ImpactWindage"))
						{
							sliderViews["ImpactWindage"].Visibility = ViewStates.Gone;
						}

						if (IsStandard)
						{
							llAtmosphericZeroInputs.Visibility = ViewStates.Visible;
						}
					};

					// Any value change on the slider sets unsavedChanges.
					c.Initialize(input, true, useZeroAngle, () => unsavedChanges = true, IsStandard);
					// Sends the current slider, label and bore diameter values to the zero angle
					// screen under request code 3. The sliders it reads are all created by the end
					// of this loop, so it is safe to click once setup has finished.
					c.FindZeroAngle = () =>
					{
						var intent = new Intent(this, typeof(Melvalio.Android.Activities.ZeroAngle.ZeroAngleActivity));
						intent.PutExtra("BulletId", bulletId);
						intent.PutExtra("InputUnits", (int)units);
						intent.PutExtra("OutputUnits", (int)outputUnits);
						intent.PutExtra("UsePresetInputs", true);
						intent.PutExtra("InputMuzzelVelocity", sliderViews["MVelocity"].GetValue());
						intent.PutExtra("InputAxialFormFactor", float.Parse(lblAxialFormFactor.Text));
						intent.PutExtra("InputSightHeight", sliderViews["SightHeight"].GetValue());
						intent.PutExtra("InputBoreDiamter", Melvalio.Shared.BoreDiameter.ToDiameter(diameters, lblBoreDiameter.Text, units));
						intent.PutExtra("InputBarralTwist", sliderViews["BarrelTwist"].GetValue());
						intent.PutExtra("ResultsIn", (int)ResultsIn);
						intent.PutExtra("IsStandard", IsStandard);
						intent.PutExtra("AmmoId", ammoId);
						StartActivityForResult(intent, 3);
					};
				}
				else
				{
					c.Initialize(input, false, false, () => unsavedChanges = true, false);
				}
				// Dictionary.Add throws if two inputs share a name.
				sliderViews.Add(input.InputName, c);

				if (input.InputName == "ImpactWindage")
				{
					// The windage slider starts hidden only when the mode is not standard and the
					// zero angle mode is on.
					c.Visibility = !IsStandard && useZeroAngle ? ViewStates.Gone : ViewStates.Visible;
					sliderViews["ImpactWindage"].lblTitle.Text = "WINDAGE OFFSET";
				}

				c.InfoClicked = ShowHelp;
				llContainer.AddView(c);

				if (IsStandard && input.InputName == "ZeroRange")
				{
					// Moves the atmospheric panel out of its layout slot to directly follow the
					// ZeroRange slider. It is shown only in zero angle mode.
					llAtmosphericZeroInputs.Visibility = useZeroAngle ? ViewStates.Visible : ViewStates.Gone;
					(llAtmosphericZeroInputs.Parent as ViewGroup).RemoveView(llAtmosphericZeroInputs);
					llContainer.AddView(llAtmosphericZeroInputs);
				}
				// Runs on every pass, so the windage label and slider visibility are reapplied
				// after each slider is added. Once the ImpactWindage slider exists, it is covered
				// too.
				if (useZeroAngle)
				{
					llWindageOffset.Visibility = ViewStates.Visible;
					if (sliderViews.ContainsKey("ImpactWindage"))
					{
						sliderViews["ImpactWindage"].Visibility = ViewStates.Gone;
					}
				}
				else
				{
					llWindageOffset.Visibility = ViewStates.Gone;
					if (sliderViews.ContainsKey("ImpactWindage"))
					{
						sliderViews["ImpactWindage"].Visibility = ViewStates.Visible;
					}
				}
			}

			btnBoreDiameterInfo.Click += (object sender, EventArgs args) =>
			{
				ShowHelp("BoreDiameter");
			};

			btnAxialFormFactorInfo.Click += (object sender, EventArgs args) =>
			{
				ShowHelp("AxialFormFactor");
			};

			// Initial values are pushed into the sliders before EnableChangedEvent is switched on
			// in the loop below.
			sliderViews["MVelocity"].SetValue(MuzzleVelocity);
			sliderViews["ZeroRange"].SetValue(ZeroRange);

			sliderViews["SightHeight"].SetValue(SightHeight);
			sliderViews["BarrelTwist"].SetValue(BarrelTwist);
			// The stored MOA offset is converted into the chosen ResultsIn unit at the current
			// zero range value before it is shown on the slider.
			sliderViews["ImpactWindage"].SetValue(
				Melvalio.Shared.UnitConversion.ResultsInConversion.From(ResultsIn.MOA, WindageOffset, units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, sliderViews["ZeroRange"].GetValue())
							   .As(ResultsIn, sliderViews["ZeroRange"].GetValue(), units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric));

			// Switched on only after the initial SetValue calls above.
			foreach (var sliderView in sliderViews)
			{
				sliderView.Value.EnableChangedEvent(true);
			}

			// Opens the list selection screen under request code 1. If the label text matches no
			// diameter name, the option is sent as "Custom" and the label text is passed as the
			// custom value.
			rlBoreDiameter.Click += (object sender, EventArgs args) =>
			{
				var intent = new Intent(this, typeof(Melvalio.Android.Activities.ListSelection.ListSelectionActivity));
				var selected = lblBoreDiameter.Text;
				var value = diameters.FirstOrDefault(m => m.Name == selected);
				intent.PutExtra("Option", value?.Name ?? "Custom");
				intent.PutExtra("Custom", selected);
				intent.PutExtra("Options", diameters.Select(m => m.Name).ToArray());
				StartActivityForResult(intent, 1);
			};

			// Opens the form factor screen under request code 2. It passes the BoreDiameter field,
			// which a code 1 result keeps up to date.
			rlAxialFormFactor.Click += (object sender, EventArgs args) =>
			{
				var intent = new Intent(this, typeof(Melvalio.Android.Activities.AxialFormFactorType.AxialFormFactorTypeActivity));
				intent.PutExtra("MuzzleVelocity", sliderViews["MVelocity"].GetValue());
				intent.PutExtra("BoreDiameter", (float)BoreDiameter);
				intent.PutExtra("AxialFormFactor", float.Parse(lblAxialFormFactor.Text));
				intent.PutExtra("SightHeight", sliderViews["SightHeight"].GetValue());
				intent.PutExtra("BarrelTwist", sliderViews["BarrelTwist"].GetValue());
				intent.PutExtra("ZeroRange", sliderViews["ZeroRange"].GetValue());
				intent.PutExtra("SensitivityFactor", sensitivityFactor);
				intent.PutExtra("UseSensitivityFactor", useSensitivityFactor);
				intent.PutExtra("BaselineTemperature", BaselineTemperature);
				intent.PutExtra("Units", (int)units);
				intent.PutExtra("OutputUnits", (int)outputUnits);
				intent.PutExtra("BulletId", bulletId);
				intent.PutExtra("UseZeroAngle", sliderViews["ZeroRange"].UsingZeroAngle);
				intent.PutExtra("ResultsIn", (int)ResultsIn);
				StartActivityForResult(intent, 2);
			};

			lblBoreDiameter.Text = Melvalio.Shared.BoreDiameter.ToName(diameters, BoreDiameter, units);
			lblAxialFormFactor.Text = AxialFormFactor.ToString("0.00#");
			// The offset is shown negated.
			lblWindageOffset.Text = Melvalio.Shared.Helpers.ImpactUnitsHelper.DisplayString(ResultsIn, -WindageOffset, units, outputUnits);

			// The save button is hidden, but its handler stays attached.
			btnSave.Visibility = ViewStates.Gone;
			btnSave.Click += (object sender, EventArgs e) =>
			{
				Save();
			};

			// Standard mode hides the bore diameter, form factor and windage offset rows, even if
			// the loop made the windage row visible.
			if (IsStandard)
			{
				llAxialFormFactor.Visibility = ViewStates.Gone;
				llBoreDiameter.Visibility = ViewStates.Gone;
				llWindageOffset.Visibility = ViewStates.Gone;
			}
			SetupLeftTwist();
		}

		private void SetupLeftTwist()
		{
			// false = right hand
			swLeftTwist.Checked = isLeftHandTwist == false;

			// Warn the user in leftTwist is turned on
			swLeftTwist.CheckedChange += (sender, e) =>
			{
				// going to a left hand twist
				if (swLeftTwist.Checked == false)
				{
					// Shown when the switch turns unchecked, which means left hand twist. Cancel
					// re-checks the switch. That fires CheckedChange again with Checked true, so
					// no second dialog appears.
					new AlertDialog.Builder(this)
						.SetTitle("Left Hand Twist Confirmation")
						.SetMessage("The majority of firearms are right hand twist, only custom firearms have left hand twist. Are you sure you want to use left hand twist?")
						.SetNegativeButton("Cancel", (o, eventArgs) => { swLeftTwist.Checked = true; })
						.SetPositiveButton("Use Left Twist", (o, eventArgs) => { })
						.Show();
				}
			};

			// if hand twist is hidden, hide
			ViewGroup parentView = (ViewGroup)llLeftTwist.Parent;
			// Detaches the twist row from its layout slot so it can be placed directly after the
			// BarrelTwist slider.
			parentView.RemoveView(llLeftTwist);

			// IndexOfChild returns -1 when the slider is not in llContainer. In that case the
			// twist row stays detached.
			var index = llContainer.IndexOfChild(sliderViews["BarrelTwist"]);
			if (index != -1)
			{
				llContainer.AddView(llLeftTwist, index + 1);
				// Hides the twist row whenever its barrel twist slider is hidden.
				if (sliderViews["BarrelTwist"].Visibility == ViewStates.Gone)
				{
					llLeftTwist.Visibility = ViewStates.Gone;
				}
			}
		}

		private void Save()
		{
			// Coming from the HUD, the user must confirm. Cancel finishes without calling
			// SetResult, so the caller receives a canceled result and no values.
			if (fromHud)
			{
				new AlertDialog.Builder(this)
							   .SetTitle("Confirm")
							   .SetMessage("Do you want to save your changes?")
							   .SetPositiveButton("Save", (s, e) =>
							   {
								   PerformSave();
							   })
							   .SetNegativeButton("Cancel", (s, e) =>
							   {
								   Finish();
							   })
							   .Show();
			}
			else
			{
				PerformSave();
			}
		}

		private void PerformSave()
		{
			Intent returnIntent = new Intent();
			returnIntent.PutExtra("MuzzleVelocity", sliderViews["MVelocity"].GetValue());
			// Recomputed from the label, because a code 1 result or the initial ToName call may
			// have changed the shown text.
			BoreDiameter = Melvalio.Shared.BoreDiameter.ToDiameter(diameters, lblBoreDiameter.Text, units);
			returnIntent.PutExtra("BoreDiameter", (float)BoreDiameter);
			returnIntent.PutExtra("AxialFormFactor", float.Parse(lblAxialFormFactor.Text));
			returnIntent.PutExtra("SightHeight", sliderViews["SightHeight"].GetValue());
			returnIntent.PutExtra("BarrelTwist", sliderViews["BarrelTwist"].GetValue());
			returnIntent.PutExtra("ZeroRange", sliderViews["ZeroRange"].GetValue());
			returnIntent.PutExtra("UseZeroAngle", sliderViews["ZeroRange"].UsingZeroAngle);
			// The switch is checked for right hand twist, so an unchecked switch is returned as
			// LeftHandTwist true.
			returnIntent.PutExtra("LeftHandTwist", swLeftTwist.Checked == false);

			returnIntent.PutExtra("Distance", Distance);
			returnIntent.PutExtra("Altitude", Altitude);
			returnIntent.PutExtra("Pressure", Pressure);
			returnIntent.PutExtra("Temperature", Temperature);
			returnIntent.PutExtra("Humidity", Humidity);
			returnIntent.PutExtra("ImpactHeight", ImpactHeight);
			// In zero angle mode the stored MOA offset is returned as is. Otherwise the slider
			// value is converted from ResultsIn back to MOA at the current zero range, matching
			// the unit read in from the extras.
			if (sliderViews["ZeroRange"].UsingZeroAngle)
			{
				returnIntent.PutExtra("ImpactWindage", WindageOffset);
			}
			else
			{
				var impactWindage = Melvalio.Shared.UnitConversion.ResultsInConversion.From(
					ResultsIn,
					sliderViews["ImpactWindage"].GetValue(),
					units == UnitOfMeasure.Metric,
					outputUnits == UnitOfMeasure.Metric,
					sliderViews["ZeroRange"].GetValue()
				).As(ResultsIn.MOA, sliderViews["ZeroRange"].GetValue(), units == UnitOfMeasure.Metric,
					outputUnits == UnitOfMeasure.Metric);
				returnIntent.PutExtra("ImpactWindage", impactWindage);
			}

			returnIntent.PutExtra("UnsavedChanges", unsavedChanges);

			SetResult(Result.Ok, returnIntent);
			var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
			// The soft keyboard is hidden before the activity finishes.
			imm.HideSoftInputFromWindow(btnBack.WindowToken, HideSoftInputFlags.None);
			Finish();
		}

		public override void OnBackPressed()
		{
			// The system back key follows the same save path as the back button.
			Save();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{

			// Results other than OK leave all state untouched.
			if (resultCode == Result.Ok)
			{
				if (requestCode == 1)
				{

					string result = data.GetStringExtra("Option");
					var value = diameters.FirstOrDefault(m => m.Name == result);
					// A name in the list takes its diameter in inches. Any other text is parsed as
					// a custom number, and a null or empty result gives 0.
					BoreDiameter = (float)(value?.DiameterInInches ?? float.Parse(string.IsNullOrEmpty(result) ? "0" : result));
					lblBoreDiameter.Text = result;

					unsavedChanges = true;
				}

				if (requestCode == 2)
				{
					string result = data.GetStringExtra("Option");
					// Stored as returned. It is parsed later with float.Parse by PerformSave and
					// by the launchers.
					lblAxialFormFactor.Text = result;

					unsavedChanges = true;
				}
				if (requestCode == 3)
				{
					// The returned ZeroAngle value is written into the ZeroRange slider.
					var zeroAngle = data.GetFloatExtra("ZeroAngle", 0);
					sliderViews["ZeroRange"].SetValue(zeroAngle);
					sliderViews["MVelocity"].SetValue(data.GetFloatExtra("MuzzleVelocity", 0));
					sliderViews["SightHeight"].SetValue(data.GetFloatExtra("SightHeight", 0));
					sliderViews["BarrelTwist"].SetValue(data.GetFloatExtra("BarrelTwist", 0));
					WindageOffset = data.GetFloatExtra("ImpactWindage", 0);
					// The label is rebuilt from the MOA offset at a fixed range of 100, shown
					// negated with at most two decimals and followed by the unit's display name.
					lblWindageOffset.Text = $"{-Melvalio.Shared.UnitConversion.ResultsInConversion.From(ResultsIn.MOA, WindageOffset, units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, 100.0f).As(ResultsIn, 100, units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric):0.##} {ResultsIn.GetDisplayName()}";

					Distance = data.GetFloatExtra("Distance", 0);
					Altitude = data.GetFloatExtra("Altitude", 0);
					Pressure = data.GetFloatExtra("Pressure", 0);
					Temperature = data.GetFloatExtra("Temperature", 0);
					Humidity = data.GetFloatExtra("Humidity", 0);
					ImpactHeight = data.GetFloatExtra("ImpactHeight", 0);
					// Updates the atmospheric labels so they show the values just returned.
					SetAtmosphericInputs();
					unsavedChanges = true;
				}
			}
		}
	}
}

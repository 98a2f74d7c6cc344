/*
 * Implements a numeric input row whose text box, seek bar and up/down buttons edit one value held
 * between Min and Max, with an optional switch into a zero-angle mode using a fixed 0 to 2 range.
 * Initialize looks up the child views, copies limits from an InputItem, wires handlers and calls
 * SetupInput last, so the other members rely on it having run. The text box holds the value:
 * typing moves the seek bar, touching the bar rewrites the text, and the buttons step the text.
 * Handlers read Min, Max and Precision when they fire, so a mode switch needs no rewiring.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Helpers;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using ME.Grantland.Widget;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Melvalio.Android
{
	public class SliderView : LinearLayout
	{
		#region Properties
		/// <summary>
		/// Normal-mode limits, saved just before switching into zero-angle mode and copied back by
		/// UseZeroRange.
		/// </summary>
		float _zeroRangeMax;
		float _zeroRangeMin;
		int _zeroRangePrecision;
		int _zeroRangeButtonPrecision;

		public float Max { get; set; }
		public float Min { get; set; }
		/// <summary>
		/// Decimal places of the value; seek bar progress is the value times 10^Precision, offset
		/// by Min times the same factor.
		/// </summary>
		public int Precision { get; set; }
		/// <summary>
		/// Snapping step for seek bar touches: above 1 the value is rounded to a multiple of it,
		/// otherwise to as many decimal places as it has.
		/// </summary>
		public float SliderIncrement { get; set; }
		/// <summary>
		/// The up/down step is 10^-ButtonPrecision, e.g. 2 gives 0.01.
		/// </summary>
		public int ButtonPrecision { get; set; }
		/// <summary>
		/// Settings key for the stored value, and the key handed to InfoClicked.
		/// </summary>
		public string InputName { get; set; }
		public float DefaultValue { get; set; }
		public TextView lblTitle { get; set; }
		public TextView lblUnits { get; set; }
		public AutofitTextView lblKestrel { get; set; }
		public ImageButton btnInfo { get; set; }
		public Button btnDown { get; set; }
		public Button btnUp { get; set; }
		public EditText txtValue { get; set; }
		public SeekBar sbValue { get; set; }
		public RelativeLayout rlSlider { get; set; }
		ImageView imgFunnel { get; set; }
		public TextView btnUseZeroAngle { get; set; }
		public Button btnFindZeroAngle { get; set; }
		public Switch swUseZeroAngle { get; set; }
		/// <summary>
		/// While true, SetupInput reads the "ZeroAngle" setting instead of InputName and SetDefault
		/// writes 0.
		/// </summary>
		public bool UsingZeroAngle { get; set; }

		public Action FindZeroAngle { get; set; }
		public Action<string> InfoClicked { get; set; }

		Action _changed;
		/// <summary>
		/// Starts false, so the changed callback stays silent until EnableChangedEvent, letting
		/// callers fill in values first.
		/// </summary>
		bool changedEventEnabled = false;
		public Action UseZeroAngleSet;
		public Action UseZeroRangeSet;

		public bool IsStandard { get; set; }
		#endregion

		#region Constructors
		public SliderView(Context context) : base(context) { }
		public SliderView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,transfer) { }
		public SliderView(Context context, IAttributeSet set) : base(context, set) { }
		public SliderView(Context context, IAttributeSet set, int defStyleAttr) : base(context, set, defStyleAttr) { }

		/// <summary>
		/// Passing false does the same as DisableChangeEvent.
		/// </summary>
		public void EnableChangedEvent(bool enabled = true)
		{
			changedEventEnabled = enabled;
		}
		public void DisableChangeEvent()
		{
			changedEventEnabled = false;
		}

		void InvokeChangeEvent()
		{
			if(changedEventEnabled) _changed?.Invoke();
		}
		#endregion

		/// <summary>
		/// Handlers are added with +=, so this must run only once per view or every event would be
		/// handled twice.
		/// </summary>
		void SetupInput()
		{
			txtValue.SetSelectAllOnFocus(true);

			var precision = Math.Pow(10, Precision);

			// Seek bar range in steps, e.g. Min -10, Max 10, Precision 1 gives 200.
			sbValue.Max = (int)(((Max) * precision) - ((Min) * precision));

			txtValue.TextChanged += (object sender, TextChangedEventArgs e) => { TextChanged(sender as EditText, sbValue, Min, Max, Precision); };

			txtValue.FocusChange += (object sender, View.FocusChangeEventArgs e) => { FocusChanged(sender, e, Min, Max, Precision); };

			// Handled = false lets the SeekBar still process the drag; every touch event pushes
			// the current progress into the text.
			sbValue.Touch += (object sender, View.TouchEventArgs e) => { e.Handled = false; ProgressChanged(txtValue, sbValue.Progress, Min, Max, Precision); };

			// Stored value clamped into range, e.g. a stored 150 with Max 100 becomes 100; the
			// zero-angle value below is not clamped.
			var value = Math.Max(Math.Min(Max, Plugin.Settings.CrossSettings.Current.TryGetValueOrDefault<float>(InputName, DefaultValue)), Min);
			if(UsingZeroAngle)
			{
				value = Plugin.Settings.CrossSettings.Current.TryGetValueOrDefault<float>("ZeroAngle", 0f);
			}
			// Setting Text runs TextChanged, which positions the seek bar.
			txtValue.Text = value.ToString();

			//Tint the seekbar on KitKat and below.
			if ((int)Build.VERSION.SdkInt <= (int)BuildVersionCodes.Kitkat)
			{
				sbValue.ProgressDrawable.SetColorFilter(new Color(236, 27, 46), PorterDuff.Mode.SrcIn);
			}

			System.Timers.Timer tDown = new System.Timers.Timer();

			System.Timers.Timer tUp = new System.Timers.Timer();
			tUp.Interval = 50;
			// System.Timers.Timer raises Elapsed on a thread pool thread, so Post moves each step
			// onto the UI thread.
			tUp.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
			{
				Post(() => Increment());
			};

			btnUp.Click += (object sender, EventArgs args) =>
			{
				Increment();
			};
			btnUp.LongClick += (sender, args) =>
			{
				//Start our increments by 50 milliseconds
				tUp.Start();
			};
			btnUp.Touch += (object sender, View.TouchEventArgs args) =>
			{
				//Let the touch take normal effect.
				args.Handled = false;
				//If the user touch eneded the cancel the timer.
				if (args.Event.Action == MotionEventActions.Up || args.Event.Action == MotionEventActions.Cancel)
				{
					//End incrementing
					tUp.Stop();
					// Both timers stop on release, so lifting either button ends any repeat.
					tDown.Stop();
				}
			};

			tDown.Interval = 50;
			tDown.Elapsed += (object sender, System.Timers.ElapsedEventArgs e) =>
			{
				Post(() => Decrement());
			};

			btnDown.Click += (object sender, EventArgs args) =>
			{
				Decrement();
			};
			btnDown.LongClick += (sender, args) =>
			{
				//Start our increments by 50 milliseconds
				tDown.Start();
			};
			btnDown.Touch += (object sender, View.TouchEventArgs args) =>
			{
				//Let the touch take normal effect.
				args.Handled = false;
				//If the user touch eneded the cancel the timer.
				if (args.Event.Action == MotionEventActions.Up || args.Event.Action == MotionEventActions.Cancel)
				{
					//End incrementing
					tDown.Stop();
					tUp.Stop();
				}
			};

			// Passes true, so the switch toggles the mode even when showZeroAngle was false.
			swUseZeroAngle.Click += (object sender, EventArgs e) => ZeroAngleClick(true);
		}

		public void Enable()
		{
			imgFunnel.Alpha = 1;
			txtValue.Enabled = true;
			txtValue.Alpha = 1;
			// Hidden on every Enable, whatever input.ShowKestrel said in Initialize.
			lblKestrel.Visibility = ViewStates.Gone;
			lblUnits.Visibility = ViewStates.Visible;
			sbValue.Enabled = true;
		}

		/// <summary>
		/// Dims the row and swaps the units label for lblKestrel; the up/down buttons keep working.
		/// </summary>
		public void Disable()
		{
			var disabledAlpha = .35f;
			imgFunnel.Alpha = disabledAlpha;
			txtValue.Enabled = false;
			txtValue.Alpha = disabledAlpha;
			lblKestrel.Visibility = ViewStates.Visible;
			lblUnits.Visibility = ViewStates.Gone;
			sbValue.Enabled = false;
		}

		/// <summary>
		/// Text that does not parse, such as an empty box, is left unchanged; otherwise the step,
		/// e.g. 0.1 for ButtonPrecision 1, is added and the sum goes through ObnoliaMath.Clamp with
		/// Min, Max and Precision.
		/// </summary>
		void Increment()
		{
			var buttonIncrement = 1 / Math.Pow(10, ButtonPrecision);

			double currentValue;
			var parseSuccess = double.TryParse(txtValue.Text, out currentValue);
			if (parseSuccess)
			{
				var nextValue = ObnoliaMath.Clamp(currentValue + buttonIncrement, Min, Max, Precision);
				// Format "0.#####" keeps at most five decimals and drops trailing zeros, e.g. 5.10
				// is written as "5.1".
				txtValue.Text = nextValue.ToString(string.Format("0." + "".PadLeft(5, '#')));
			}
		}

		void Decrement()
		{
			var buttonIncrement = 1 / Math.Pow(10, ButtonPrecision);

			double currentValue;
			var parseSuccess = double.TryParse(txtValue.Text, out currentValue);
			if (parseSuccess)
			{
				var nextValue = ObnoliaMath.Clamp(currentValue - buttonIncrement, Min, Max, Precision);
				txtValue.Text = nextValue.ToString(string.Format("0." + "".PadLeft(5, '#')));
			}
		}

		/// <summary>
		/// Both overloads only set the text; TextChanged then moves the seek bar.
		/// </summary>
		public void SetValue(float value)
		{
			this.txtValue.Text = value.ToString();
		}

		public void SetValue(string value)
		{
			this.txtValue.Text = value;
		}

		public float GetValue()
		{
			return this.txtValue.Text.ToFloat();
		}

		public string GetStringValue()
		{
			return this.txtValue.Text;
		}

		/// <summary>
		/// Writes a default straight into the text without clamping or reading settings;
		/// independent-unit inputs take theirs from InputNames.
		/// </summary>
		public void SetDefault()
		{
			if (UsingZeroAngle)
			{
				this.txtValue.Text = 0.ToString();
			}
			else
			{
				if (InputHelper.IsindependentUnitInput(InputName))
				{
					this.txtValue.Text = InputNames.GetIndenpendentUnitDefault(InputName).ToString();
				}
				else
				{
					this.txtValue.Text = DefaultValue.ToString();
				}
			}
		}

		/// <summary>
		/// Runs only when focus is lost: empty text, a value below minimum or float.MaxValue
		/// becomes minimum, a value above maximum becomes maximum, e.g. with range 0 to 2, "3"
		/// becomes "2" and "" becomes "0".
		/// </summary>
		void FocusChanged(object sender, View.FocusChangeEventArgs e, float minimum, float maximum, int precision)
		{
			var editText = sender as EditText;

			if (!e.HasFocus)
			{
				new EditTextDecimalHelper().AdjustDecimalIfNecessary(editText, false);

				if (string.IsNullOrEmpty(editText.Text) || editText.Text.ToFloat() < minimum || editText.Text.ToFloat() == float.MaxValue)
				{
					editText.Text = minimum.ToString();
				}
				else if (editText.Text.ToFloat() > maximum)
				{
					editText.Text = maximum.ToString();
				}
			}
		}

		/// <summary>
		/// Maps the text onto seek bar progress: with Min -10, Precision 1 and text "2.5", 25 minus
		/// -100 gives progress 125. Out-of-range text, typical while typing, leaves the bar alone
		/// and fires no change. Setting Progress here does not reach ProgressChanged, which is tied
		/// to touch, so the two never feed each other.
		/// </summary>
		void TextChanged(EditText editText, SeekBar seekbar, float minimum, float maxium, int precision)
		{
			new EditTextDecimalHelper().AdjustDecimalIfNecessary(editText, true);

			var value = editText.Text.ToFloat();

			// float.MaxValue from ToFloat is treated as unusable text, so the bar keeps its
			// position.
			if (value == float.MaxValue) return;

			double factor = Math.Pow(10.0, precision);

			var intFromRecord = (int)Math.Round(Math.Round((double)value * factor, 0, MidpointRounding.AwayFromZero) - ((double)minimum * factor), precision, MidpointRounding.AwayFromZero);


			if (intFromRecord >= 0 && intFromRecord <= seekbar.Max)
			{
				seekbar.Progress = intFromRecord;
				InvokeChangeEvent();
			}
		}

		/// <summary>
		/// Inverse of TextChanged: with Min -10 and Precision 1, progress 125 gives (125 - 100) /
		/// 10 = 2.5.
		/// </summary>
		void ProgressChanged(EditText input, int sbValue, float minimum, float maxium, int precision)
		{
			double factor = Math.Pow(10.0, precision);

			var value = Math.Round((double)(sbValue + ((double)minimum * factor)) / factor, precision, MidpointRounding.AwayFromZero);

			decimal currentValue;
			// Trailing dots are trimmed so "2." compares as 2; when the text already equals the
			// value, nothing is rewritten, keeping the cursor still during repeated touches.
			if (!decimal.TryParse(input.Text.TrimEnd(".".ToCharArray()), out currentValue) || currentValue != decimal.Parse(value.ToString(), System.Globalization.NumberStyles.Float))
			{
				if (SliderIncrement > 1)
				{
					// Snaps to the increment and clamps, e.g. step 100 turns 1234 into 1200.
					value = Math.Max(Math.Min(Math.Round(value / SliderIncrement, 0, MidpointRounding.AwayFromZero) * SliderIncrement, maxium), minimum);
				}
				else
				{
					// Element 3 of Decimal.GetBits holds the scale in bits 16 to 23; on
					// little-endian platforms byte 2 is that scale, the decimal places of
					// SliderIncrement as printed, e.g. 0.01 gives 2.
					var precisionFromStep = BitConverter.GetBytes(
						Decimal.GetBits(Decimal.Parse(SliderIncrement.ToString()))[3])[2];

					value = Math.Round(value, precisionFromStep, MidpointRounding.AwayFromZero);
				}
				InvokeChangeEvent();
				// Setting Text runs TextChanged, which may invoke the changed callback a second
				// time.
				input.Text = value.ToString();

				input.SetSelection(input.Text.Length);
			}
		}

		/// <summary>
		/// Fixed range 0 to 2 with five decimals gives sbValue.Max 200000; the bar's Max is set
		/// before the text so TextChanged checks "0.05" against the new range.
		/// </summary>
		void UseZeroAngle()
		{
			UsingZeroAngle = true;
			((btnFindZeroAngle.Parent as ViewGroup)).Visibility = ViewStates.Visible;
			lblUnits.Visibility = ViewStates.Gone;
			txtValue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
			this.Precision = 5;
			this.ButtonPrecision = 5;
			this.Max = 2;
			this.Min = 0f;
			swUseZeroAngle.Checked = true;
			var precision = Math.Pow(10, Precision);
			sbValue.Max = (int)(((Max) * precision) - ((Min) * precision));

			txtValue.TextSize = 11;
			txtValue.Text = "0.05";
			SliderIncrement = 0.01f;

			this.UseZeroAngleSet?.Invoke();
			if (IsStandard) rlSlider.Visibility = ViewStates.Gone;
		}

		/// <summary>
		/// Restores the limits saved before entering zero-angle mode, recomputes the bar's Max,
		/// then resets the text and snapping step to 100.
		/// </summary>
		void UseZeroRange()
		{
			((btnFindZeroAngle.Parent as ViewGroup)).Visibility = ViewStates.Gone;
            lblUnits.Visibility = ViewStates.Visible;
            txtValue.InputType = InputTypes.ClassNumber;
			Max = _zeroRangeMax;
			Min = _zeroRangeMin;
			Precision = _zeroRangePrecision;
			ButtonPrecision = _zeroRangeButtonPrecision;
			swUseZeroAngle.Checked = false;
			var precision = Math.Pow(10, Precision);
			sbValue.Max = (int)(((Max) * precision) - ((Min) * precision));
			txtValue.TextSize = 13;
			UsingZeroAngle = false;
			txtValue.Text = "100";
			SliderIncrement = 100f;

			this.UseZeroRangeSet?.Invoke();
			if (IsStandard) rlSlider.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Needs the row layout already inflated into this view, because every child is found with
		/// this.FindViewById.
		/// </summary>
		public void Initialize(InputItem input, bool showZeroAngle = false, bool useZeroAngle = false, Action changed = null, bool isStandard = false)
		{
			_changed = changed;
			UsingZeroAngle = useZeroAngle;
			IsStandard = isStandard;

			lblTitle = this.FindViewById<TextView>(Resource.Id.lblTitle);
			lblUnits = this.FindViewById<TextView>(Resource.Id.lblUnits);
			lblKestrel = this.FindViewById<AutofitTextView>(Resource.Id.lblKestrel);
			btnInfo = this.FindViewById<ImageButton>(Resource.Id.btnInfo);
			btnDown = this.FindViewById<Button>(Resource.Id.btnDown);
			btnUp = this.FindViewById<Button>(Resource.Id.btnUp);
			txtValue = this.FindViewById<EditText>(Resource.Id.txtValue);
			sbValue = this.FindViewById<SeekBar>(Resource.Id.sbValue);
			imgFunnel = this.FindViewById<ImageView>(Resource.Id.imgFunnel);
			btnFindZeroAngle = this.FindViewById<Button>(Resource.Id.btnFindZeroAngle);
			btnUseZeroAngle = this.FindViewById<TextView>(Resource.Id.btnUseZeroAngle);
			swUseZeroAngle = this.FindViewById<Switch>(Resource.Id.swUseZeroAngle);
			rlSlider = this.FindViewById<RelativeLayout>(Resource.Id.rlSlider);

			Min = input.Min;
			Max = input.Max;
			Precision = input.Precision;
			InputName = input.InputName;
			ButtonPrecision = input.IncrementPrecision;
			SliderIncrement = input.SliderIncrement;

			// Precision 0 allows integers only; a negative Min adds the sign flag, e.g. Min -5
			// with Precision 1 gives decimal plus signed input.
			if (Precision == 0)
			{
				this.txtValue.InputType = InputTypes.ClassNumber;

				if (Min < 0)
				{
					this.txtValue.InputType = txtValue.InputType | InputTypes.NumberFlagSigned;
				}
			}
			else
			{
				this.txtValue.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;

				if (Min < 0)
				{
					this.txtValue.InputType = txtValue.InputType | InputTypes.NumberFlagSigned;
				}
			}



			DefaultValue = input.Default;

			if (!input.ShowInfo)
				btnInfo.Visibility = ViewStates.Gone;

			if (!input.ShowKestrel)
				lblKestrel.Visibility = ViewStates.Gone;

			lblUnits.Text = input.Units;
			lblTitle.Text = input.Title;

			lblKestrel.SetTypeface(ActivityExtensions.AvenirBlack, TypefaceStyle.Normal);
			lblKestrel.SetMinTextSize(8);
			txtValue.SetTypeface(ActivityExtensions.AvenirBlack, TypefaceStyle.Normal);
			btnFindZeroAngle.SetTypeface(ActivityExtensions.AvenirBlack, TypefaceStyle.Normal);
			if (IsStandard)
			{
				this.btnFindZeroAngle.Text = "ATM ZERO INPUT";
				this.btnUseZeroAngle.Text = "ATMOSPHERIC ZERO";
			}

			if (!showZeroAngle)
			{
				((btnFindZeroAngle.Parent as ViewGroup)).Visibility = ViewStates.Gone;
				btnUseZeroAngle.Visibility = ViewStates.Gone;
			}
			else
			{
				btnInfo.SetScaleType(ImageView.ScaleType.FitStart);
				// Title width of 50 dp converted to pixels, e.g. 100 px at density 2.
				lblTitle.LayoutParameters.Width = (int)(50 * this.Resources.DisplayMetrics.Density);
			}

			if (!useZeroAngle)
			{
				((btnFindZeroAngle.Parent as ViewGroup)).Visibility = ViewStates.Gone;
			}
			else
			{
				lblUnits.Visibility = ViewStates.Gone;
				// Saves the normal-mode limits before UseZeroAngle overwrites them, so a later
				// toggle can restore them.
				this._zeroRangeMax = Max;
				this._zeroRangeMin = Min;
				this._zeroRangePrecision = Precision;
				this._zeroRangeButtonPrecision = ButtonPrecision;
				_zeroRangeButtonPrecision = ButtonPrecision;
				UseZeroAngle();
			}

			// Both the label and its parent toggle the mode; with showZeroAngle false the click
			// does nothing.
			btnUseZeroAngle.Click += (object sender, EventArgs e) => 
			{
				ZeroAngleClick(showZeroAngle);
			};

			((btnUseZeroAngle.Parent as ViewGroup)).Click += (object sender, EventArgs e) => 
			{
				ZeroAngleClick(showZeroAngle);
			};
			btnFindZeroAngle.Click += (object sender, EventArgs e) => { this.FindZeroAngle?.Invoke(); };
			btnInfo.Click += (object sender, EventArgs args) => 
			{
				// & evaluates both sides but gives the same result as &&; a standard ZeroRange
				// input reports "AtmosphericZero" instead of its name.
				if (InputName == "ZeroRange" & isStandard)
				{
					this.InfoClicked?.Invoke("AtmosphericZero");
				}
				else
				{
					this.InfoClicked?.Invoke(input.InputName);
				}
			};

			swUseZeroAngle.Visibility = showZeroAngle ? ViewStates.Visible : ViewStates.Gone;
			swUseZeroAngle.Checked = useZeroAngle;

			SetupInput();
		}

		/// <summary>
		/// Toggles between the modes; Max, Min and the precisions still hold normal-mode values
		/// when not using zero angle, so they are saved before switching.
		/// </summary>
		void ZeroAngleClick(bool showZeroAngle)
		{
			if (showZeroAngle)
			{
				if (UsingZeroAngle)
				{
					UseZeroRange();
				}
				else
				{
					this._zeroRangeMax = Max;
					this._zeroRangeMin = Min;
					this._zeroRangePrecision = Precision;
					this._zeroRangeButtonPrecision = ButtonPrecision;
					UseZeroAngle();
				}
			}
		}
	}
}

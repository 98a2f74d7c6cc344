/*
 * Collects a set of shot readings, averages them, and computes an axial form factor from that
 * average plus the ballistic setup passed in the launching Intent. The readings are either total
 * come-up values or impact offsets, where each offset carries a high or low sign. OnCreate reads
 * the extras, configures the screen for the chosen mode and wires the handlers. Row edits and the
 * switch feed the shared _average field, which the Calculate button sends with the selected
 * ResultsIn unit to one of two AxialFormFactorCalculationResult methods. The result is returned to
 * the caller as an "Option" string extra. The units picker round-trips through
 * ListSelectionActivity with request code 3, which also refreshes the displayed current come-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Graphics;
using Melvalio.Shared.Models;
using Android.Views.InputMethods;
using Melvalio.Shared;

namespace Melvalio.Android.Activities.CalculateAxialFormFactor
{
    /// <summary>
    /// AdjustPan pans the window so the focused field stays visible above the keyboard, instead of
    /// resizing the layout; orientation is locked to portrait.
    /// </summary>
    [Activity(Label = "CalculateAxialFormFactorActivity", Theme = "@style/Theme.MyTheme", WindowSoftInputMode = global::Android.Views.SoftInput.AdjustPan, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class CalculateAxialFormFactorActivity : BaseActivity
    {
        #region Properties
        ImageButton btnBack { get; set; }
        ImageButton btnAdd { get; set; }
        Button btnCalculate { get; set; }
        ListView lvShots { get; set; }
        TextView lblDescription { get; set; }
        TextView lblUnits { get; set; }
        TextView lblTableHeader { get; set; }
        Switch swToggle { get; set; }
        EditText txtAverage { get; set; }
        LinearLayout llUnits { get; set; }
        TextView lblTitle { get; set; }

        TextView lblHighLow { get; set; }
        TextView lblComeUp { get; set; }
        RadioButton btnHigh { get; set; }
        RadioButton btnLow { get; set; }
        RadioGroup rgToggle { get; set; }

        /// <summary>
        /// Selects the mode for the whole screen. When true, values are come-up readings averaged
        /// as entered. When false, values are impact locations whose sign comes from a high/low
        /// choice.
        /// </summary>
        private bool IsTotalComeUp { get; set; }
        private float SightHeight { get; set; }
        private float BarrelTwist { get; set; }
        private float BoreDiameter { get; set; }
        private float MuzzleVelocity { get; set; }
        private float ZeroRange { get; set; }
        private float BaselineTemperature { get; set; }
        private bool UseZeroAngle { get; set; }
        private float SensitivityFactor { get; set; }
        private bool UseSensitivityFactor { get; set; }
        private UnitOfMeasure InputUnits { get; set; }
        private UnitOfMeasure OutputUnits { get; set; }
        private string bulletId { get; set; }

        /// <summary>
        /// Defaults to 1.0 when the caller supplies no extra. It is copied into every Favorite
        /// built for the current come-up and for the calculation.
        /// </summary>
        private float AxialFormFactor { get; set; }
        #endregion

        #region Lifecycle
        /// <summary>
        /// Display names offered by the units picker, in the order MOA, MRADS, Inches. This is
        /// distinct from _resultsIn, which holds the selected enum value.
        /// </summary>
        List<string> resultsIn;
        private CustomListAdapter<AxialFormFactorNumbers> _adapter;
        public CalculateAxialFormFactorActivity()
        {
            this.resultsIn = new List<string>
            {
                ResultsInHelper.GetDisplayName(ResultsIn.MOA),
                ResultsInHelper.GetDisplayName(ResultsIn.MRADS),
                ResultsInHelper.GetDisplayName(ResultsIn.Inches),
            };
        }

        /// <summary>
        /// Null until a value is parsed or at least one row has a value. In impact mode the sign
        /// encodes direction: positive means high, negative means low.
        /// </summary>
        private float? _average;
        private ResultsIn _resultsIn;

        /// <summary>
        /// RequestWindowFeature has to run before SetContentView, because Android rejects window
        /// features once content is added. GetData reads IsTotalComeUp and writes the unit labels,
        /// so it must follow PopulateViewProperties and precede the mode-dependent setup. SetupList
        /// creates _adapter, which the handlers wired by the other setup calls use.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(global::Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.CalculateAxialFormFactorActivity);
            this.PopulateViewProperties();

            GetData();
            SetupCalculationType();
            AddBackClick();
            AddAddClick();
            AddCalculateClick();
            SetupList();
            SetupSwitch();
            SetupUnitsPicker();
            SetupAverage();
            SetupHighLowToggle();
            GetCurrentHudComeUp();
        }
        #endregion

        #region Logic
        private void GetData()
        {
            // Missing numeric extras fall back to zero and missing flags to false; bulletId is
            // null if "BulletId" is absent.
            MuzzleVelocity = Intent.GetFloatExtra("MuzzleVelocity", 0.0f);
            ZeroRange = Intent.GetFloatExtra("ZeroRange", 0.0f);
            SightHeight = Intent.GetFloatExtra("SightHeight", 0.0f);
            BoreDiameter = Intent.GetFloatExtra("BoreDiameter", 0.0f);
            BarrelTwist = Intent.GetFloatExtra("BarrelTwist", 0.0f);
            bulletId = Intent.GetStringExtra("BulletId");
            UseZeroAngle = Intent.GetBooleanExtra("UseZeroAngle", false);
            // Enum values arrive as ints, so a missing extra becomes whichever UnitOfMeasure
            // member has value 0.
            InputUnits = (UnitOfMeasure)Intent.GetIntExtra("Units", 0);
            OutputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);
            SensitivityFactor = Intent.GetFloatExtra("SensitivityFactor", 0.0f);
            UseSensitivityFactor = Intent.GetBooleanExtra("UseSensitivityFactor", false);
            BaselineTemperature = Intent.GetFloatExtra("BaselineTemperature", 0.0f);
            AxialFormFactor = Intent.GetFloatExtra("AxialFormFactor", 1.0f);
            IsTotalComeUp = Intent.GetBooleanExtra("IsTotalComeUp", false);
            // Initial display unit for readings. Like the units above, it falls back to the member
            // with value 0.
            _resultsIn = (ResultsIn)Intent.GetIntExtra("ResultsIn", 0);

            SetUnitsText();
        }

        /// <summary>
        /// These handlers belong to the top-level toggle used when the average is typed directly.
        /// They only flip the sign of _average so it matches the pressed button. For example, 2.5
        /// with Low pressed becomes -2.5, and pressing Low again leaves it at -2.5. A null _average
        /// fails both comparisons and stays null.
        /// </summary>
        private void SetupHighLowToggle()
        {
            btnHigh.Click += (sender, e) =>
            {
                if (_average < 0)
                {
                    this._average = this._average * -1;
                }

                SetButtonStates(true, btnHigh, btnLow);
            };

            btnLow.Click += (sender, e) =>
            {
                if (_average > 0)
                {
                    this._average = this._average * -1;
                }

                SetButtonStates(false, btnHigh, btnLow);
            };
        }

        private void SetupAverage()
        {
            txtAverage.TextChanged += (sender, e) =>
            {
                // This also fires when CalculateAverages writes txtAverage.Text, and when the
                // parse fails the previous _average is kept. In impact mode that write is the
                // absolute value, so the sign is restored from btnLow. For example, an average of
                // -1.5 checks btnLow, writes "1.5", and this handler parses 1.5 and negates it
                // back to -1.5.
                var val = float.TryParse(txtAverage.Text, out var avg);
                if (val)
                {
                    if (IsTotalComeUp)
                    {
                        _average = avg;
                        return;
                    }

                    _average = avg;
                    // in the case that the user has low on + inputting a high
                    if (btnLow.Checked) this._average = this._average * -1;
                }
            };
        }

        /// <summary>
        /// In come-up mode the high/low controls are hidden and the layout's own title and
        /// description stay. In impact mode the texts are replaced and only the label is hidden;
        /// rgToggle's visibility is then changed only by the switch.
        /// </summary>
        private void SetupCalculationType()
        {
            if (IsTotalComeUp)
            {
                lblHighLow.Visibility = global::Android.Views.ViewStates.Gone;
                rgToggle.Visibility = global::Android.Views.ViewStates.Gone;

                return;
            }

            lblTitle.Text = "Impact Location";
            lblDescription.Text = "Input individual impacts to calculate Average Impact Location. Or enter the average if already caluculated. Positive values for high impacts, negative values for low impacts.";
            lblHighLow.Visibility = global::Android.Views.ViewStates.Gone;
        }

        private void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }

        /// <summary>
        /// Checking the switch means the average is typed directly. The field is enabled while
        /// every row control is disabled. In impact mode the editable radio group replaces the
        /// read-only High/Low label. NotifyDataSetChanged rebinds the rows so GetView applies the
        /// enabled and alpha states.
        /// </summary>
        private void SetupSwitch()
        {
            swToggle.CheckedChange += (sender, e) =>
            {
                if (!IsTotalComeUp)
                {
                    lblHighLow.Visibility = swToggle.Checked ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
                    rgToggle.Visibility = swToggle.Checked ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
                    // make sure shows in correct state when turning switch off again
                    SetButtonStates(_average >= 0, btnHigh, btnLow);
                }

                txtAverage.Enabled = swToggle.Checked;

                if (swToggle.Checked)
                {
                    txtAverage.BackgroundTintList = null;
                }
                else
                {
                    // 255 - 15 gives RGB(240, 240, 240), a light grey tint marking the field as
                    // disabled.
                    txtAverage.BackgroundTintList = global::Android.Content.Res.ColorStateList.ValueOf(new global::Android.Graphics.Color(255 - 15, 255 - 15, 255 - 15));
                }
                btnAdd.Enabled = !swToggle.Checked;
                btnAdd.Alpha = swToggle.Checked ? 0.4f : 1;
                _adapter.NotifyDataSetChanged();
            };

            // Applies the add button state once at startup, since CheckedChange fires only on
            // later changes.
            btnAdd.Enabled = !swToggle.Checked;
            btnAdd.Alpha = swToggle.Checked ? 0.4f : 1;
        }

        /// <summary>
        /// Sends the current display name and all options. Request code 3 is the only one
        /// OnActivityResult accepts.
        /// </summary>
        private void SetupUnitsPicker()
        {
            this.llUnits.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(Melvalio.Android.Activities.ListSelection.ListSelectionActivity));
                intent.PutExtra("Option", ResultsInHelper.GetDisplayName(this._resultsIn));
                intent.PutExtra("Options", resultsIn.ToArray());
                StartActivityForResult(intent, 3);
            };
        }

        /// <summary>
        /// The new row is empty, and CalculateAverages skips rows without a value, so the average
        /// is recomputed but unchanged.
        /// </summary>
        private void AddAddClick()
        {
            btnAdd.Click += (sender, e) =>
            {
                _adapter.items.Add(new AxialFormFactorNumbers());
                _adapter.NotifyDataSetChanged();

                CalculateAverages();
            };
        }

        /// <summary>
        /// The list starts with five empty rows. The null check keeps an existing adapter and its
        /// entered values from being replaced.
        /// </summary>
        private void SetupList()
        {
            if (_adapter == null)
            {
                var items = Enumerable.Range(0, 5).Select(m => new AxialFormFactorNumbers()).ToList();
                _adapter = new CustomListAdapter<AxialFormFactorNumbers>(
                    items, GetView, null, null
                    );

                lvShots.Adapter = _adapter;

                _adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Handlers are attached only when a new row view is inflated, and recycled views keep
        /// them. Each handler finds its item through view.Tag, which is reset to the current
        /// position on every bind. A handler therefore always acts on the item the row currently
        /// shows, not the one it was created for.
        /// </summary>
        public global::Android.Views.View GetView(AxialFormFactorNumbers item, int position, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent)
        {
            var view = convertView;

            if (view == null)
            {
                if (IsTotalComeUp)
                {
                    view = LayoutInflater.Inflate(Resource.Layout.ShotViewNoToggle, null);
                }
                else
                {
                    view = LayoutInflater.Inflate(Resource.Layout.ShotView, null);
                    view.FindViewById<RadioButton>(Resource.Id.btnHigh).Click += (sender, e) =>
                    {
                        var i = _adapter.items[(int)view.Tag];
                        i.IsHigh = true;
                        // ui states
                        SetButtonStates(i.IsHigh, view.FindViewById<RadioButton>(Resource.Id.btnHigh), view.FindViewById<RadioButton>(Resource.Id.btnLow));
                        CalculateAverages();
                    };
                    view.FindViewById<RadioButton>(Resource.Id.btnLow).Click += (sender, e) =>
                    {
                        var i = _adapter.items[(int)view.Tag];
                        i.IsHigh = false;
                        // ui states
                        SetButtonStates(i.IsHigh, view.FindViewById<RadioButton>(Resource.Id.btnHigh), view.FindViewById<RadioButton>(Resource.Id.btnLow));
                        CalculateAverages();
                    };
                }

                // Setting Text while binding also raises this handler. Comparing with the stored
                // value avoids a recalculation when the text only echoes the item's own value.
                // Clearing the field parses as a failure and sets the value to null.
                view.FindViewById<EditText>(Resource.Id.txtComeUp).TextChanged += (sender, e) =>
                {
                    var i = _adapter.items[(int)view.Tag];
                    if (float.TryParse(((TextView)(sender as EditText)).Text, out var eValue))
                    {
                        if (i.Value != eValue)
                        {
                            i.Value = eValue;
                            CalculateAverages();
                        }
                        return;
                    }

                    // clears out the value if the input is empty / not float
                    if (i.Value.HasValue)
                    {
                        i.Value = null;
                        CalculateAverages();
                    }
                };

                // Removing by Tag shifts the later items down one position. NotifyDataSetChanged
                // rebinds the visible rows so their Tags match the new indexes.
                view.FindViewById<ImageButton>(Resource.Id.btnDelete).Click += (sender, e) =>
                {
                    _adapter.items.RemoveAt((int)view.Tag);
                    _adapter.NotifyDataSetChanged();

                    CalculateAverages();
                };
            }
            // This has to precede setting Text below. That assignment triggers the TextChanged
            // handler, which looks up its item by Tag, so a stale Tag would write this item's
            // value into the item previously shown by a recycled row.
            view.Tag = position;

            view.FindViewById<EditText>(Resource.Id.txtComeUp).Text = item.Value?.ToString();
            view.FindViewById<EditText>(Resource.Id.txtComeUp).Enabled = !swToggle.Checked;
            if (swToggle.Checked)
            {
                view.FindViewById<EditText>(Resource.Id.txtComeUp).BackgroundTintList = global::Android.Content.Res.ColorStateList.ValueOf(new global::Android.Graphics.Color(255 - 15, 255 - 15, 255 - 15));
            }
            else
            {
                view.FindViewById<EditText>(Resource.Id.txtComeUp).BackgroundTintList = null;
            }
            view.FindViewById<ImageButton>(Resource.Id.btnDelete).Enabled = !swToggle.Checked;
            view.FindViewById<ImageButton>(Resource.Id.btnDelete).Alpha = swToggle.Checked ? 0.4f : 1;
            // A recycled row keeps the previous item's radio selection and colours. The checked
            // button and text colours are reapplied from item.IsHigh on every bind.
            if (!IsTotalComeUp)
            {
                view.FindViewById<RadioButton>(Resource.Id.btnHigh).Enabled = !swToggle.Checked;
                view.FindViewById<RadioButton>(Resource.Id.btnLow).Enabled = !swToggle.Checked;
                view.FindViewById<RadioGroup>(Resource.Id.rgToggle).Alpha = swToggle.Checked ? 0.4f : 1;
                // ui states
                if (item.IsHigh)
                {
                    view.FindViewById<RadioGroup>(Resource.Id.rgToggle).Check(Resource.Id.btnHigh);
                }
                else
                {
                    view.FindViewById<RadioGroup>(Resource.Id.rgToggle).Check(Resource.Id.btnLow);
                }
                SetButtonStates(item.IsHigh, view.FindViewById<RadioButton>(Resource.Id.btnHigh), view.FindViewById<RadioButton>(Resource.Id.btnLow));
            }

            return view;
        }

        /// <summary>
        /// Only text colours change here. The pressed side is white and the other side is red (210,
        /// 38, 48), while the checked state is set by the caller or by the user's click.
        /// </summary>
        private void SetButtonStates(bool isHigh, RadioButton high, RadioButton low)
        {
            if (isHigh)
            {
                high.SetTextColor(global::Android.Graphics.Color.White);
                low.SetTextColor(new global::Android.Graphics.Color(210, 38, 48));
            }
            else
            {
                high.SetTextColor(new global::Android.Graphics.Color(210, 38, 48));
                low.SetTextColor(global::Android.Graphics.Color.White);
            }
        }

        /// <summary>
        /// Averages only the rows that have a value. With no such rows, LINQ's nullable Average
        /// yields null. Come-up mode takes the plain mean and shows it, or empty text for null.
        /// Impact mode signs each value by IsHigh, so rows 2 high and 1 low give (2 + -1) / 2 =
        /// 0.5, shown as "High" and "0.5". The "0.####" format keeps up to four decimals, and a
        /// null average is displayed as "0".
        /// </summary>
        private void CalculateAverages()
        {
            if (IsTotalComeUp)
            {
                _average = _adapter.items.Where(m => m.Value.HasValue).Select(m => (float?)m.Value).Average();
                txtAverage.Text = _average?.ToString("0.####");
                return;
            }

            _average = _adapter.items.Where(m => m.Value.HasValue).Select(m => ((float?)((m.Value) * (m.IsHigh ? 1 : -1)))).Average();

            lblHighLow.Text = _average < 0 ? "Low" : "High";
            rgToggle.Check(_average > 0 ? Resource.Id.btnHigh : Resource.Id.btnLow);

            SetButtonStates((_average > 0), btnHigh, btnLow);

            txtAverage.Text = Math.Abs((_average ?? 0)).ToString("0.####");
        }

        /// <summary>
        /// The bullet lookup and the calculation run off the UI thread. The Favorite is built from
        /// the Intent values, and the current signed _average is sent together with the selected
        /// unit. The mode decides which of the two calculation methods is used.
        /// </summary>
        private void AddCalculateClick()
        {
            btnCalculate.Click += (sender, e) =>
            {
                System.Threading.Tasks.Task.Run(async () =>
                {
                    try
                    {
                        var fav = new Favorite
                        {
                            SightHeight = SightHeight,
                            BarrelTwist = BarrelTwist,
                            MVelocity = MuzzleVelocity,
                            BoreDiameter = BoreDiameter,
                            ZeroRange = ZeroRange,

                            InputUnits = (int)InputUnits,
                            OutputUnits = (int)OutputUnits,
                            UseZeroAngle = UseZeroAngle,
                            SensitivityFactor = SensitivityFactor,
                            HasSensitivityFactor = UseSensitivityFactor,
                            AxialFormFactor = AxialFormFactor,
                            BaselineTemperature = BaselineTemperature,
                        };

                        var bullet = await Bullets.LookupAsync(bulletId);

                        AxialFormFactorCalculationResult result = null;
                        var _numbers = new AxialFormFactorNumbers { Value = _average, Units = this._resultsIn };
                        if (IsTotalComeUp)
                        {
                            result = AxialFormFactorCalculationResult.GetAxialFormFactorFromActualComeUp(
                                bullet,
                                fav,
                                _numbers
                                );
                        }
                        else
                        {
                            result = AxialFormFactorCalculationResult.GetAxialFormFactorFromImpactLocation(
                                bullet,
                                fav,
                                _numbers
                            );
                        }
                        // The views, the keyboard and the modal have to be touched on the UI
                        // thread. The keyboard is hidden before the modal appears.
                        RunOnUiThread(() =>
                        {
                            var inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                            inputManager.HideSoftInputFromWindow(txtAverage.WindowToken, HideSoftInputFlags.None);

                            var modal = new Melvalio.Android.CustomViews.AxialFormFactorResultModal(this);
                            modal.SetResult(result.AxialFormFactor, result.IsSolutionValid);
                            // Saving returns the factor as a string under "Option" with Result.Ok
                            // and closes this screen. Dismissing without saving leaves the screen
                            // open.
                            modal.Saved = () =>
                            {
                                var i = new Intent();
                                i.PutExtra("Option", result.AxialFormFactor.ToString());
                                SetResult(Result.Ok, i);
                                Finish();
                            };

                            modal.Show();
                        });
                    }
                    catch
                    {
                    }
                });
            };
        }

        /// <summary>
        /// Computes the come-up for the current setup with CalculateHud4Dof, using the selected
        /// ResultsIn, and shows ComeUpSelected in lblComeUp. It runs at startup and again after the
        /// unit changes. The "0.00#" format gives two or three decimals: 3.14159 shows as "3.142"
        /// and 2.5 as "2.50".
        /// </summary>
        private void GetCurrentHudComeUp()
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                var fav = new Favorite
                {
                    SightHeight = SightHeight,
                    BarrelTwist = BarrelTwist,
                    MVelocity = MuzzleVelocity,
                    BoreDiameter = BoreDiameter,
                    ZeroRange = ZeroRange,

                    InputUnits = (int)InputUnits,
                    OutputUnits = (int)OutputUnits,
                    UseZeroAngle = UseZeroAngle,
                    SensitivityFactor = SensitivityFactor,
                    HasSensitivityFactor = UseSensitivityFactor,
                    BaselineTemperature = BaselineTemperature,
                    AxialFormFactor = AxialFormFactor,
                };

                var bullet = await Bullets.LookupAsync(bulletId);

                var result = new HteHelper().CalculateHud4Dof(bullet, fav, _resultsIn, null);

                RunOnUiThread(() =>
                {
                    this.lblComeUp.Text = result.ComeUpSelected.ToString("0.00#");
                });
            });
        }
        #endregion

        #region ListSelectionActivity delegation

        /// <summary>
        /// Maps the picked display name back to the enum, then refreshes the labels and the current
        /// come-up. Values already entered in the rows are not converted; only the unit sent with
        /// them at calculation changes.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if(resultCode == Result.Ok && requestCode == 3)
            {
                var result = data.GetStringExtra("Option");
                _resultsIn = ResultsInHelper.FromDisplayName(result);
                SetUnitsText();
                GetCurrentHudComeUp();
            }
        }

        /// <summary>
        /// The unit label and the table header always show the same unit name.
        /// </summary>
        void SetUnitsText()
        {
            this.lblUnits.Text = ResultsInHelper.GetDisplayName(this._resultsIn);
            this.lblTableHeader.Text = ResultsInHelper.GetDisplayName(this._resultsIn);
        }
        #endregion
    }
}

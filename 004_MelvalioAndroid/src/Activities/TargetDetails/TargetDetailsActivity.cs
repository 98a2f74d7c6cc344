/*
 * Lets the user edit one target on a range card: its distance, wind speed, wind direction,
 * shooting angle, firing azimuth and name, and step to the previous or next target on the same
 * card. The target is loaded from LocalSettings into _model; dial handlers, BLE meter readings and
 * results from child activities all write into _model, and SetUiValues copies _model back onto the
 * dials and labels. The edited target is saved to the range card before leaving or switching
 * targets. Set All buttons apply one value to every target on the card after a confirmation
 * dialog. Meter updates are received only while the activity is resumed.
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
using Android.Widget;
using Android.Views.InputMethods;
using Android.Text;
using System.Threading.Tasks;

using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.Settings;
using UnitsNet;
using UnitsNet.Units;
using Android.Text.Method;
using Melvalio.Android.Activities.CustomUnits;

namespace Melvalio.Android.Activities.TargetDetails
{
    [Activity(Label = "TargetDetailsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TargetDetailsActivity : BaseActivity
    {
        /// <summary>
        /// The target being edited; it is replaced with a different target object when the user
        /// steps to the previous or next one.
        /// </summary>
        private RangeCardTargetViewModel _model;
        private String RangeCardId;
        private String TargetId;
        private RangeCardViewModel _rangeCard;
        /// <summary>
        /// The wind speed unit in settings just before the custom units screen opens, kept so the
        /// result handler can convert stored speeds from it to the new unit.
        /// </summary>
        private SpeedUnit oldSpeedUnit;

        private ImageButton btnBack { get; set; }
        private Button btnRemove { get; set; }
        private EditText txtTitle { get; set; }
        private ImageButton btnPrevious { get; set; }
        private ImageButton btnNext { get; set; }
        private DialView dvDistance { get; set; }
        private HorizontalDialView hdvWindSpeed { get; set; }
        private CircleDialView cdWindDirection { get; set; }
        private CustomScrollView svScroller { get; set; }
        private TextView lblDialWindDirection { get; set; }
        private Button btnWindDirectionSetAll { get; set; }
        private Button btnWindSpeedSetAll { get; set; }
        private TextView lblShootingAngle { get; set; }
        private Button btnShootingAngleSetAll { get; set; }
        private Button btnCapture { get; set; }
        private Button btnFiringAzimuthSetAll { get; set; }
        private Button btnAzimuthCapture { get; set; }
        private Button btnEarthEffects { get; set; }
        private TextView lblFiringAzimuth { get; set; }
        private TextView lblFiringAzimuthWarning { get; set; }
        private UnitOfMeasure InputUnits { get; set; }
        private UnitOfMeasure OutputUnits { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // RequestWindowFeature has to run before SetContentView, or Android rejects it.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_target_details);
            // The view properties have to be filled before SetViewBindings, because every handler
            // it attaches uses them.
            this.PopulateViewProperties();
            SetViewBindings();
        }

        private void SetViewBindings()
        {
            RangeCardId = Intent.GetStringExtra("RangeCardId");
            TargetId = Intent.GetStringExtra("TargetId");
            // A missing extra falls back to 0, cast to UnitOfMeasure; the dial setup reads these
            // units, so they are set before SetupLinearDials runs.
            InputUnits = (UnitOfMeasure)Intent.GetIntExtra("InputUnits", 0);
            OutputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);
            // The range card is loaded before the handlers are attached because every save, remove
            // and Set All action goes through it.
            _rangeCard = Melvalio.Shared.LocalSettings.GetRangeCard(RangeCardId);

            AddBackClickEvent();
            AddPreviousClickEvent();
            AddNextClickEvent();
            AddWindDirectionSetAllClickEvent();
            AddWindSpeedSetAllClickEvent();
            AddShootingAngleSetAllClickEvent();
            AddFiringAzimuthSetAllClickEvent();
            AddShootingAngleClickEvent();
            AddFiringAzimuthClickEvent();
            AddEarthBasedEffectsClickEvent();
            SetupLinearDials();
            AddRemoveClickEvent();

            SetupCircleDial();

            SetupTitle();
            // GetData runs last, after all handlers are in place, so that SetUiValues fills dials
            // that are already bound.
            GetData();
        }


        protected override void OnResume()
        {
            base.OnResume();
            // The subscription runs only while the activity is in the foreground; OnPause removes
            // the same handler, so resuming many times does not add duplicate handlers.
            BleHelper.Current.ValuesUpdated += UpdateKestreValues;
        }

        protected override void OnPause()
        {
            base.OnPause();
            BleHelper.Current.ValuesUpdated -= UpdateKestreValues;
        }

        private void AddWindSpeedSetAllClickEvent()
        {
            btnWindSpeedSetAll.Click += delegate
            {
                new AlertDialog.Builder(this).SetTitle("Confirm").SetMessage("Apply this wind speed to all targets on this range card?")
                    .SetPositiveButton("Set All", (s, e2) =>
                    {
                        // The value is read from _model when the user confirms, not when the
                        // button is pressed.
                        _rangeCard.SetWindSpeedAll(_model.WindSpeed);
                    })
                    .SetNegativeButton("Cancel", (s, e2) => { return; }).Show();
            };
        }

        private void AddShootingAngleClickEvent()
        {
            btnCapture.Click += delegate
            {
                var intent = new Intent(this, typeof(ShootingAngleActivity));
                intent.PutExtra("IsRangeCard", true);
                // The current angle is sent so the capture screen can start from it; the result
                // comes back under request code 1.
                intent.PutExtra("RangeCardAngle", _model.ShootingAngle);
                
                StartActivityForResult(intent, 1);
            };
        }

        private void AddFiringAzimuthClickEvent()
        {
            btnAzimuthCapture.Click += delegate
            {
                var intent = new Intent(this, typeof(AzimuthOfFireActivity));
                // The FavoriteId extra this activity received is passed on unchanged; the result
                // comes back under request code 0.
                intent.PutExtra("FavoriteId", Intent.GetStringExtra("FavoriteId"));
                StartActivityForResult(intent, 0);
            };
        }

        private void AddEarthBasedEffectsClickEvent()
        {
            btnEarthEffects.Click += delegate
            {
                var intent = new Intent(this, typeof(AdvancedEditActivity));
                intent.PutExtra("FavoriteId", Intent.GetStringExtra("FavoriteId"));
                // Request code 2 only refreshes the UI when it returns, because the advanced
                // screen's changes are not read from the returned intent.
                StartActivityForResult(intent, 2);
            };
        }

        private void AddWindDirectionSetAllClickEvent()
        {
            btnWindDirectionSetAll.Click += delegate
            {
                new AlertDialog.Builder(this).SetTitle("Confirm").SetMessage("Apply this wind direction to all targets on this range card?")
                    .SetPositiveButton("Set All", (s, e2) =>
                    {
                        _rangeCard.SetWindDirectionAll(_model.WindDirection);
                    })
                    .SetNegativeButton("Cancel", (s, e2) => { return; }).Show();
            };
        }

        private void AddShootingAngleSetAllClickEvent()
        {
            btnShootingAngleSetAll.Click += delegate
            {
                new AlertDialog.Builder(this).SetTitle("Confirm").SetMessage("Apply this shooting angle to all targets on this range card?")
                    .SetPositiveButton("Set All", (s, e2) =>
                    {
                        _rangeCard.SetShootingAngleAll(_model.ShootingAngle);
                    })
                    .SetNegativeButton("Cancel", (s, e2) => { return; }).Show();
            };
        }

        private void AddFiringAzimuthSetAllClickEvent()
        {
            btnFiringAzimuthSetAll.Click += delegate
            {
                new AlertDialog.Builder(this).SetTitle("Confirm").SetMessage("Apply this firing azimuth to all targets on this range card?")
                    .SetPositiveButton("Set All", (s, e2) =>
                    {
                        // The second argument is the wind direction plus the azimuth, wrapped into
                        // 0–359; for example, wind 300 and azimuth 90 give 390 % 360 = 30.
                        _rangeCard.SetFiringAzimuthAll(_model.AzimuthOfFire, (_model.WindDirection + _model.AzimuthOfFire) % 360);
                    })
                    .SetNegativeButton("Cancel", (s, e2) => { return; }).Show();
            };
        }

        private void AddRemoveClickEvent()
        {
            btnRemove.Click += delegate
            {
                // The target is removed without saving the current edits first, because the
                // activity closes straight afterwards.
                _rangeCard.RemoveTarget(_model);
                Finish();
            };
        }

        private void SetupTitle()
        {
            txtTitle.TextChanged += delegate
            {
                // This also fires when SetUiValues assigns txtTitle.Text, which just writes the
                // same name back into _model.
                _model.Name = txtTitle.Text;
            };
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += delegate
            {
                // The target is saved before the activity closes so edits made on this screen
                // persist; the second argument is passed as true in every save path here.
                _rangeCard.UpdateTarget(_model, true);
                Finish();
            };
        }
        private void AddPreviousClickEvent()
        {
            btnPrevious.Click += delegate
            {
                // The current target is saved before _model is replaced, or its edits would be
                // lost when the view switches.
                _rangeCard.UpdateTarget(_model, true);
                _model = LocalSettings.GetPreviousTarget(RangeCardId, _model.Id);
                SetUiValues();
            };
        }
        private void AddNextClickEvent()
        {
            btnNext.Click += delegate
            {
                _rangeCard.UpdateTarget(_model, true);
                _model = LocalSettings.GetNextTarget(RangeCardId, _model.Id);
                SetUiValues();
            };
        }

        private void GetData()
        {
            // _model is set at once, so handlers that fire before the deferred UI refresh already
            // have a target.
            _model = LocalSettings.GetTarget(RangeCardId, TargetId);
            
            // The refresh is queued from a background task back onto the UI thread, so it runs
            // after the current UI-thread work such as OnCreate has finished.
            Task.Run(async () => {
                await Task.Delay(1);
                RunOnUiThread(SetUiValues);
            });
            
        }

        private void SetUiValues()
        {
            dvDistance.SetSelection(_model.Distance, true);
            hdvWindSpeed.SetSelection(_model.WindSpeed, true);
            cdWindDirection.SetAngle(_model.WindDirection);
            // The shooting angle is rounded to whole degrees for display, while the azimuth below
            // uses the default float formatting and can show decimals.
            lblShootingAngle.Text = _model.ShootingAngle.ToString("0") + "°";
            txtTitle.Text = _model.Name;
            lblFiringAzimuth.Text = _model.AzimuthOfFire.ToString() + "°";
            // The warning shows only while the EarthEffects setting is off, which is also its
            // default.
            lblFiringAzimuthWarning.Visibility = CrossSettings.Current.GetValueOrDefault("EarthEffects", false) ? ViewStates.Gone : ViewStates.Visible;

            // SetUiValues runs on load, on each previous or next step and on each meter update, so
            // this null check attaches the selection handlers only on the first call. The distance
            // handler is grouped under the same check.
            if (hdvWindSpeed.ItemSelected == null) {
                hdvWindSpeed.ItemSelected += delegate (object sender, float e)
                {
                    // A selected wind speed is truncated to an int before it is stored.
                    _model.WindSpeed = (int)hdvWindSpeed.SelectedItem;
                };

                dvDistance.ItemSelected += delegate (object sender, float e)
                {
                    _model.Distance = dvDistance.SelectedItem;
                };
            }
        }

        private void SetupLinearDials()
        {
            // Inputs supplies the dial ranges and the wind speed unit label for the current input
            // and output units.
            var inputs = new Inputs(InputUnits, OutputUnits);

            // Both branches build the same list and differ only in the unit label.
            if(OutputUnits == UnitOfMeasure.Imperial)
            {
                // Range(min, max - min + 1) gives every whole number from min to max inclusive;
                // for example, min 100 and max 1000 give 901 values.
                dvDistance.SetValues("Distance", "Yards",
                Enumerable.Range((int)inputs.MaxRangeMin, (int)inputs.MaxRangeMax - (int)inputs.MaxRangeMin + 1).Select(m => (float)m).ToList());
            }
            else
            {
                dvDistance.SetValues("Distance", "Meters",
                Enumerable.Range((int)inputs.MaxRangeMin, (int)inputs.MaxRangeMax - (int)inputs.MaxRangeMin + 1).Select(m => (float)m).ToList());
            }

            // Wind speed choices run from 0 up to WindSpeedMax in steps of 1.
            hdvWindSpeed.SetValues("WIND SPEED", inputs.WindSpeedUnit,
                Enumerable.Range(0, (int)inputs.WindSpeedMax + 1).Select(m => (float)m).ToList());


            hdvWindSpeed.RightLabelClicked = () =>
            {
                // The unit is read before the units screen opens, so the result handler under
                // request code 8 can convert from it. The fallback 15 is cast straight to
                // SpeedUnit.
                oldSpeedUnit = (SpeedUnit)CrossSettings.Current.GetValueOrDefault("UserWindSpeedUnit", 15);
                var intent = new Intent(this, typeof(CustomUnitsActivity));
                StartActivityForResult(intent, 8);
            };



            dvDistance.ViewClick += delegate {
                var inputManager = (InputMethodManager)GetSystemService(InputMethodService);
                var view = LayoutInflater.Inflate(Resource.Layout.manual_distance_entry, null);
                view.FindViewById<TextView>(Resource.Id.first).Text = "Enter Distance";
                view.FindViewById<EditText>(Resource.Id.input1).Hint = "Distance";
                view.FindViewById<EditText>(Resource.Id.input1).InputType = InputTypes.ClassNumber;
                Action saveDistance = () =>
                {
                    // An empty entry closes the dialog and leaves the distance unchanged.
                    if (string.IsNullOrEmpty(view.FindViewById<EditText>(Resource.Id.input1).Text))
                    {
                        return;
                    }
                    int intVal;
                    // Text that does not parse is ignored. A number that parses is clamped into
                    // the dial's range before it is selected; for example, 5000 with a maximum of
                    // 1000 is clamped to 1000.
                    if (Int32.TryParse(view.FindViewById<EditText>(Resource.Id.input1).Text, out intVal))
                    {
                        intVal = (int)ObnoliaMath.Clamp(intVal, inputs.MaxRangeMin, inputs.MaxRangeMax, inputs.MaxRangePrecision);
                        dvDistance.SetSelection(intVal, true);
                    }
                };

                var dialog = new AlertDialog.Builder(this)
                    .SetView(view)
                    .SetCancelable(false)
                    .SetNegativeButton("Cancel", delegate (Object o, DialogClickEventArgs eventArgs) {
                        return;
                    })
                    .SetPositiveButton("Save", (o, eventArgs) =>
                    {
                        saveDistance();
                    }).Create();

                view.FindViewById<EditText>(Resource.Id.input1).EditorAction += (sender3, e3) =>
                {
                    // Pressing the keyboard's action key saves the entry just like the Save
                    // button, then closes the dialog itself.
                    saveDistance();
                    dialog.Dismiss();
                };

                dialog.DismissEvent += (sender2, e2) =>
                {
                    // The keyboard is hidden in a posted action so the call runs after the
                    // dismissal has finished; it uses the title field's window token.
                    btnBack.Post(() => { inputManager.HideSoftInputFromWindow(txtTitle.WindowToken, 0); });
                };

                dialog.ShowEvent += (sender2, e2) =>
                {
                    // The keyboard opens once the dialog is showing, so the user can type straight
                    // away.
                    inputManager.ShowSoftInput(view.FindViewById<EditText>(Resource.Id.input1), ShowFlags.Implicit);
                };

                dialog.Show();
            };
        }

        private void SetupCircleDial()
        {
            // The angle unit setting is read once here, so a change made later does not reach this
            // dial until the activity is created again.
            var unitSettings = CrossSettings.Current.GetValueOrDefault("DialAngleUnits", (int)DialAngleUnit.Degrees);

            cdWindDirection.AngleChanged += delegate (object sender, float e)
            {
                if (unitSettings == (int)DialAngleUnit.Degrees)
                {
                    lblDialWindDirection.Text = cdWindDirection.Angle.ToString("0°");
                }
                else
                {
                    lblDialWindDirection.Text = DialAngleUnitHelper.FromDegreesToHoursMinute(cdWindDirection.Angle);
                }

                // Each change of the dial angle is written into _model along with the updated
                // label.
                _model.WindDirection = cdWindDirection.Angle;
            };

            cdWindDirection.SetNewBackgroundResource();
            // The dial is given the scroll view so that dragging the dial and scrolling the page
            // can be told apart.
            cdWindDirection.SetScrollView(svScroller);
        }

        private void UpdateKestreValues(object sender, BleData e2)
        {
            // Meter updates may arrive off the UI thread, so all view and model changes are moved
            // onto it. Each reading is first saved through LocalSettings in the input units.
            RunOnUiThread(() => {
                LocalSettings.SaveDeviceValues(e2, InputUnits);

                // When meter wind speed is enabled (it is on by default), the speed dial is locked
                // and the reading replaces the target's speed, truncated to an int.
                if (CrossSettings.Current.TryGetValueOrDefault("MeterWindSpeedEnabled", true))
                {
                    hdvWindSpeed.SetDisabled(true);
                    _model.WindSpeed = (int)e2.WindSpeed;
                }
                else
                {
                    hdvWindSpeed.SetDisabled(false);
                }

                // The direction dial is locked only when the meter is enabled and actually reports
                // a direction; otherwise it stays editable.
                if (CrossSettings.Current.TryGetValueOrDefault("MeterWindEnabled", true) && e2.IsWindDirectionAvailable)
                {
                    cdWindDirection.SetDisabled(true);
                    if (e2.IsWindDirectionAvailable)
                    {
                        _model.WindDirection = (float)e2.WindDirection;
                    }
                }
                else
                {
                    cdWindDirection.SetDisabled(false);
                }

                // Each rangefinder value replaces the model value only when its own flag reports
                // it as available, so values that are missing leave the earlier ones in place.
                if (e2.IsRangeFinderAvailable)
                {
                    if (e2.IsRangeAvailable)
                    {
                        _model.Distance = e2.Range;
                    }
                    if (e2.IsElevationAvailable)
                    {
                        _model.ShootingAngle = e2.Elevation;
                    }
                    if (e2.IsAzimuthAvailable)
                    {
                        _model.AzimuthOfFire = e2.Azimuth;
                    }
                }

                // SetUiValues copies the new model values onto the dials in one pass.
                SetUiValues();
            });
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                if (requestCode == 0)
                {
                    // A missing extra gives an azimuth of 0.
                    _model.AzimuthOfFire = data.GetFloatExtra("AzimuthOfFire", 0f);
                    lblFiringAzimuth.Text = _model.AzimuthOfFire.ToString() + "°";
                }
                else if (requestCode == 1)
                {
                    _model.ShootingAngle = data.GetFloatExtra("Value", 0f);
                    lblShootingAngle.Text = _model.ShootingAngle.ToString("0") + "°";
                }
                else if (requestCode == 2)
                {
                    SetUiValues();
                }
                else if (requestCode == 8)
                {
                    // The Inputs object is built again so the dial's range and unit label reflect
                    // the unit just chosen.
                    var i = new Inputs(InputUnits, OutputUnits);
                    var newSpeedUnit = (SpeedUnit)CrossSettings.Current.GetValueOrDefault("UserWindSpeedUnit", 15);
                    // Every target's stored wind speed is converted to the new unit, and the
                    // current one is converted separately for display; for example, 10 from miles
                    // per hour to kilometers per hour gives about 16.09.
                    _rangeCard.ConvertAllTargetWindSpeed(oldSpeedUnit, newSpeedUnit);
                    var selectedValue = (float)Speed.From(_model.WindSpeed, oldSpeedUnit).As(newSpeedUnit);
                    hdvWindSpeed.SetValues("WIND SPEED", i.WindSpeedUnit,
                        Enumerable.Range(0, (int)i.WindSpeedMax + 1).Select(m => (float)m).ToList());
                    // The dial was rebuilt with new values, so the converted speed is selected
                    // again.
                    hdvWindSpeed.SetSelection(selectedValue, false);
                }
            }
        }
    }
}

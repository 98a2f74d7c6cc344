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
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Android.Activities.SelectBullet;
using Melvalio.Android.Activities.ZeroAngle;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using Plugin.BLE;
using Plugin.Settings;
using Melvalio.Android.Activities.CustomUnits;
using UnitsNet;

namespace Melvalio.Android
{
    [Activity(Label = "EditInputActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditInputActivity : BaseActivity
    {
        /// <summary>
        /// Holds one slider per input, keyed by the input's InputName. Most methods index it with a
        /// literal key, so a key missing from InputHelper.GetInputsForHud would throw
        /// KeyNotFoundException.
        /// </summary>
        Dictionary<string, SliderView> sliderViews = new Dictionary<string, SliderView>();

        /// <summary>
        /// Stays null unless a FavoriteId extra is given and the lookup finds it. When set, most
        /// bullet and rifle rows are hidden, and the setting of the windage offset is not saved.
        /// </summary>
        Favorite favorite;

        /// <summary>
        /// Read from the IsStandard intent extra in OnCreate. It picks which bullets are eligible
        /// as the default, which rows are shown, and which default and limit set Inputs builds.
        /// </summary>
        bool IsStandard;
        /// <summary>
        /// Id of the selected bullet. It comes from settings or from the first eligible bullet, is
        /// replaced by the bullet picker's result, and is written back to settings on Save.
        /// </summary>
        string bulletId;
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public Button btnSetDefault { get; set; }
        public RelativeLayout rlToggle { get; set; }
        public RelativeLayout rlBullet { get; set; }
        public TextView lblBullet { get; set; }
        public RelativeLayout rlDragFunction { get; set; }
        public TextView lblDragFunction { get; set; }
        public RadioButton btnShot { get; set; }
        public RadioButton btnRifle { get; set; }

        public LinearLayout llResultsIn { get; set; }
        public TextView lblResultsIn { get; set; }
        public RelativeLayout rlResultsIn { get; set; }

        public LinearLayout llBoreDiameter { get; set; }
        public TextView lblBoreDiameter { get; set; }
        public ImageButton btnBoreDiameterInfo { get; set; }
        public RelativeLayout rlBoreDiameter { get; set; }
        public RelativeLayout rlInputUnits { get; set; }
        public RelativeLayout rlOutputUnits { get; set; }
        public LinearLayout llEditUnits { get; set; }
        public Button btnEditUnits { get; set; }
        public TextView lblInputUnits { get; set; }
        public TextView lblOutputUnits { get; set; }

        LinearLayout llWindageOffset { get; set; }
        TextView lblWindageOffset { get; set; }

        LinearLayout llContainer { get; set; }

        /// <summary>
        /// Assigned in SetupViewItems. The back and save handlers use it to hide the soft keyboard.
        /// </summary>
        InputMethodManager inputManager;
        /// <summary>
        /// Sorted in GetData so that the entry with DiameterInInches of -1 comes last. Its names
        /// fill the bore diameter picker and map the label text to and from a number.
        /// </summary>
        private List<BoreDiameter> diameters = new List<BoreDiameter>();

        /// <summary>
        /// Pending ballistic coefficient data. It is loaded in GetData, replaced by the drag
        /// function picker result, and written to settings only when Save is pressed.
        /// </summary>
        float _weight;
        string _dragFunction;
        float _ballisticCoefficient;
        int _bcBulletOption;
        string _bcGeneralId;
        string _bcCustomBulletName;
        float _windSpeed;
        float _distance;

        /// <summary>
        /// Display names offered by the results-in picker. The picker returns one of these strings,
        /// and ResultsInHelper.FromDisplayName turns it back into the enum.
        /// </summary>
        List<string> resultsIn = new List<string>
        {
            ResultsInHelper.GetDisplayName(ResultsIn.MOA),
            ResultsInHelper.GetDisplayName(ResultsIn.MRADS),
            ResultsInHelper.GetDisplayName(ResultsIn.Inches)
        };

        /// <summary>
        /// Display names offered by both the input and output unit pickers.
        /// </summary>
        List<string> units = new List<string>
        {
            UnitOfMeasureHelper.GetDisplayName(UnitOfMeasure.English),
            UnitOfMeasureHelper.GetDisplayName(UnitOfMeasure.Metric)
        };

        /// <summary>
        /// Unit systems currently in effect. A favorite's own units win over the stored settings,
        /// and the unit pickers change them while the screen is open.
        /// </summary>
        UnitOfMeasure _inputUnits;
        UnitOfMeasure _outputUnits;

        LinearLayout llLeftTwist { get; set; }
        Switch swLeftTwist { get; set; }

        /// <summary>
        /// Starts in rifle mode. The shot and rifle radio buttons flip it, and SetVisibleParameters
        /// uses it to pick which rows are shown.
        /// </summary>
        bool IsRifle = true;

        /// <summary>
        /// The no-title window feature is requested before base.OnCreate and SetContentView,
        /// because Android accepts window features only before content is added.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.editinput);

            this.PopulateViewProperties();

            // This flag must be read before SetupViewBindings, because GetData and SetupInputs
            // both use it to choose defaults and inputs.
            IsStandard = Intent.GetBooleanExtra("IsStandard", false);

            // Everything else is built from the loaded data, so the binding order inside
            // SetupViewBindings matters.
            SetupViewBindings();
        }

        /// <summary>
        /// GetData runs first because the favorite, the units and the diameters it loads are used
        /// by every later step. SetupInputs must run before SetupViewItems and SetWindageOffset,
        /// because both index sliderViews. AddResultsInClickEvent fills lblResultsIn before
        /// SetWindageOffset parses it. SetupLeftTwist runs last so it can place its row after the
        /// barrel twist slider and copy that slider's visibility.
        /// </summary>
        void SetupViewBindings()
        {
            GetData();
            SetupBulletView();
            AddBackClickEvent();
            AddSaveClickEvent();
            AddSetDefaultClickEvent();
            SetupHelp();
            SetupInputs();
            SetupViewItems();
            AddDragFunctionClickEvent();
            AddBoreDiameterClickEvent();
            AddResultsInClickEvent();
            SetWindageOffset();
            AddInputOutputUnitsClickeEvents();
            AddEditUnitsClickEvent();

            SetupLeftTwist();
        }

        /// <summary>
        /// Shows the stored windage offset, kept in MOA, in the unit chosen for results. It fills
        /// both the ImpactWindage slider and the read-only label.
        /// </summary>
        void SetWindageOffset()
        {
            // When a favorite is being edited, the offset label is hidden. The slider value is
            // still set below.
            if (favorite != null)
            {
                llWindageOffset.Visibility = ViewStates.Gone;
            }

            // The results-in label, filled earlier by AddResultsInClickEvent, gives the target
            // unit.
            var resultsInParse = ResultsInHelper.FromDisplayName(lblResultsIn.Text);
            // The setting defaults to 0.0 MOA when nothing has been saved yet.
            var windageSetting = CrossSettings.Current.GetValueOrDefault("ImpactWindage", 0.0f);
            // Converts from MOA to the results-in unit, with 100 passed to both conversion steps,
            // then rounds to two decimals with midpoint away from zero. For example, 0.125 becomes
            // 0.13 rather than the 0.12 that banker's rounding would give.
            sliderViews["ImpactWindage"].SetValue((float)Math.Round(ResultsInConversion.From(ResultsIn.MOA, windageSetting,
                _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric, 100).As(resultsInParse, 100,
                _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric), 2, MidpointRounding.AwayFromZero));

            // The label is built from the raw MOA setting, not from the rounded slider value.
            lblWindageOffset.Text = ImpactUnitsHelper.DisplayString(resultsInParse, windageSetting, _inputUnits, _outputUnits);
        }

        /// <summary>
        /// The switch is checked for right-hand twist, the reverse of the stored LeftHandTwist
        /// flag. A stored false shows the switch checked, and Save writes back !Checked.
        /// </summary>
        void SetupLeftTwist()
        {
            // The handler is attached after Checked is set, so this first assignment does not
            // raise the confirmation dialog.
            swLeftTwist.Checked = !CrossSettings.Current.GetValueOrDefault("LeftHandTwist", false);
            swLeftTwist.CheckedChange += (sender, e) =>
            {
                // The prompt runs only when the switch moves to left-hand twist (unchecked).
                // Switching back to right-hand twist needs no confirmation.
                if (!swLeftTwist.Checked)
                {
                    new AlertDialog.Builder(this)
                        .SetTitle("Left Hand Twist Confirmation")
                        .SetMessage("The majority of firearms are right hand twist, only custom firearms have left hand twist. Are you sure you want to use left hand twist?")
                        .SetNegativeButton("Cancel", (o, eventArgs) =>
                        {
                            // Cancel puts the switch back to right-hand twist. That raises
                            // CheckedChange again, but with Checked true, so no second dialog
                            // opens.
                            swLeftTwist.Checked = true;
                        })
                        .SetPositiveButton("Use Left Twist", (o, eventArgs) =>
                        {
                        })
                        .Show();
                }
            };

            //Remove Left Twist From Original Parent
            var parent = (ViewGroup)llLeftTwist.Parent;
            // The left twist row is moved out of its layout parent so it can sit inside
            // llContainer directly below the barrel twist slider.
            parent.RemoveView(llLeftTwist);

            // IndexOfChild returns -1 when the slider is not a child of llContainer. In that case
            // AddView with -1 appends the row at the end.
            var index = llContainer.IndexOfChild(sliderViews["BarrelTwist"]);
            llContainer.AddView(llLeftTwist, index == -1 ? -1 : index + 1);
            // The row follows the barrel twist slider's visibility at creation. For example, when
            // editing a favorite that slider is Gone, so the row is hidden too.
            if(index != -1 && sliderViews["BarrelTwist"].Visibility == ViewStates.Gone)
            {
                llLeftTwist.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The custom units screen reports back under EditUnitsResult, where the altitude, pressure
        /// and temperature sliders are rebuilt.
        /// </summary>
        void AddEditUnitsClickEvent()
        {
            btnEditUnits.Click += (sender, e) => 
            {
                var intent = new Intent(this, typeof(CustomUnitsActivity));
                // The request code is how OnActivityResult tells this result apart from the other
                // pickers.
                StartActivityForResult(intent, (int)RequestCode.EditUnitsResult);
            };
        }

        /// <summary>
        /// Fills the unit labels from the fields set in GetData and wires both labels to the shared
        /// list picker.
        /// </summary>
        void AddInputOutputUnitsClickeEvents()
        {
            lblInputUnits.Text = UnitOfMeasureHelper.GetDisplayName(_inputUnits);
            lblOutputUnits.Text = UnitOfMeasureHelper.GetDisplayName(_outputUnits);

            rlInputUnits.Click += (object sender, EventArgs args) =>
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                // The preselected option comes from the stored setting, not from _inputUnits. For
                // a favorite with its own units, the picker may therefore open on a different
                // entry than the label shows.
                intent.PutExtra("Option", UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)CrossSettings.Current.TryGetValueOrDefault("InputUnits", (int)UnitOfMeasure.English)));
                intent.PutExtra("Options", units.ToArray());
                StartActivityForResult(intent, (int)RequestCode.InputUnits);
            };

            rlOutputUnits.Click += (object sender, EventArgs args) =>
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                intent.PutExtra("Option", UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)CrossSettings.Current.TryGetValueOrDefault("OutputUnits", (int)UnitOfMeasure.English)));
                intent.PutExtra("Options", units.ToArray());
                StartActivityForResult(intent, (int)RequestCode.OutputUnits);
            };
        }

        /// <summary>
        /// Runs its database lookups inside RunSync, and the values assigned there are read right
        /// after it returns. It then derives the units and defaults that the later setup steps
        /// depend on.
        /// </summary>
        void GetData()
        {
            RunSync(async () =>
            {
                if (!string.IsNullOrEmpty(Intent.GetStringExtra("FavoriteId")))
                {
                    // A FavoriteId that matches no favorite leaves favorite null, so the screen
                    // behaves as if no favorite were given.
                    favorite = await Favorites.LookupAsync(Intent.GetStringExtra("FavoriteId"));
                }

                bulletId = CrossSettings.Current.GetValueOrDefault("BulletId", "");
                // With no stored bullet, the first bullet whose Is4Dof differs from IsStandard is
                // used. If there is none, bulletId stays null.
                if (string.IsNullOrEmpty(bulletId))
                {
                    var bullets = await Bullets.Where(m => m.Is4Dof != IsStandard).ToListAsync();
                    bulletId = bullets.FirstOrDefault()?.Id;
                }

                diameters = await BoreDiameters.ToListAsync();
                // An entry with DiameterInInches of -1 sorts as int.MaxValue, placing it after
                // every real size. For example, 0.308, -1, 0.224 becomes 0.224, 0.308, -1.
                diameters = diameters.OrderBy(m => m.DiameterInInches == -1 ? int.MaxValue : m.DiameterInInches).ToList();
            });

            // If favorite is null the nullable cast yields null, so ?? falls back to the stored
            // setting, and English is used when no setting exists.
            _inputUnits = (UnitOfMeasure?)favorite?.InputUnits ?? (UnitOfMeasure)CrossSettings.Current.TryGetValueOrDefault("InputUnits", (int)UnitOfMeasure.English);
            _outputUnits = (UnitOfMeasure?)favorite?.OutputUnits ?? (UnitOfMeasure)CrossSettings.Current.TryGetValueOrDefault("OutputUnits", (int)UnitOfMeasure.English);
            // These defaults depend on the units just resolved, so these two lines must stay after
            // the unit assignments.
            _windSpeed = CrossSettings.Current.GetValueOrDefault("WindSpeed", InputNames.WindSpeedDefault(_inputUnits, IsStandard));
            _distance = CrossSettings.Current.GetValueOrDefault("Distance", InputNames.DistanceDefault(_outputUnits, IsStandard));

            // Weight and ballistic coefficient are read through LocalSettings, while the other
            // bullet data below comes from CrossSettings. Save writes all of them through
            // CrossSettings.
            _weight = LocalSettings.TryGetFloatFromStorage("Weight", 75);
            _dragFunction = CrossSettings.Current.GetValueOrDefault("DragFunction", "G1");
            _ballisticCoefficient = LocalSettings.TryGetFloatFromStorage("BallisticCoefficient", 0.5f);
            _bcBulletOption = CrossSettings.Current.GetValueOrDefault("BcBulletOption", (int)BcBulletOption.General);
            // Defaults to the bullet id resolved above, so the general BC option points at the
            // same bullet when nothing was stored.
            _bcGeneralId = CrossSettings.Current.GetValueOrDefault("BcGeneralId", bulletId);
            _bcCustomBulletName = CrossSettings.Current.GetValueOrDefault("BcCustomBulletName", "");
        }

        /// <summary>
        /// Only outside favorite editing does it fill the bullet labels, with the name of the
        /// bullet found for bulletId. The tap handler is attached in every case, though the row is
        /// later hidden for favorites and standard mode.
        /// </summary>
        void SetupBulletView()
        {
            if (favorite == null)
            {
                Bullet bullet = null;
                // A null bulletId is looked up as an empty string, and bullet then stays null when
                // nothing matches, leaving the labels empty.
                RunSync(async () => { bullet = await Bullets.LookupAsync(bulletId ?? ""); });
                lblBullet.Text = bullet?.Name;
                lblDragFunction.Text = bullet?.Name;
            }

            // The current id is passed so the picker can show it. The answer comes back under
            // RequestCode.Bullet.
            rlBullet.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(SelectBulletActivity));
                intent.PutExtra("BulletId", bulletId);
                StartActivityForResult(intent, (int)RequestCode.Bullet);
            };
        }

        /// <summary>
        /// The soft keyboard is hidden using the window token of the first slider's text field,
        /// then the screen closes without saving.
        /// </summary>
        void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) =>
            {
                inputManager.HideSoftInputFromWindow(sliderViews.FirstOrDefault().Value.txtValue.WindowToken, 0);
                Finish();
            };
        }

        /// <summary>
        /// Copies the edited values into CrossSettings, converts units where needed, and closes the
        /// screen. Values that come from a connected meter are skipped.
        /// </summary>
        void AddSaveClickEvent()
        {
            btnSave.Click += (sender, e) =>
            {
                // Focus is moved to the first slider so that a text field still being edited gives
                // up focus before the values are read.
                sliderViews.FirstOrDefault().Value.RequestFocus();
                inputManager.HideSoftInputFromWindow(sliderViews.FirstOrDefault().Value.txtValue.WindowToken, 0);

                // A value is written when at least one of these holds: its meter flag is off
                // (default on), no BLE device is connected, or the meter-use setting is off
                // (default off). Example: flag on, one device connected and meter-use on makes all
                // three tests false, so the temperature is not saved. The same test guards
                // humidity, altitude, pressure and wind speed below.
                if (!CrossSettings.Current.TryGetValueOrDefault("MeterTempEnabled", true) || 
                    !CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any() || 
                    !CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false))
                {
                    CrossSettings.Current.AddOrUpdateValue("Temperature", sliderViews["Temperature"].GetValue());
                }

                if (!CrossSettings.Current.TryGetValueOrDefault("MeterHumidityEnabled", true) || 
                    !CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any() || 
                    !CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false))
                {
                    CrossSettings.Current.AddOrUpdateValue("Humidity", sliderViews["Humidity"].GetValue());
                }

                if (!CrossSettings.Current.TryGetValueOrDefault("MeterAltitudeEnabled", true) || 
                    !CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any() || 
                    !CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false))
                {
                    CrossSettings.Current.AddOrUpdateValue("Altitude", sliderViews["Altitude"].GetValue());
                }

                if (!CrossSettings.Current.TryGetValueOrDefault("MeterPressureEnabled", true) || 
                    !CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any() || 
                    !CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false))
                {
                    CrossSettings.Current.AddOrUpdateValue("Pressure", sliderViews["Pressure"].GetValue());
                }

                if (!CrossSettings.Current.TryGetValueOrDefault("MeterWindSpeedEnabled", true) || 
                    !CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any() || 
                    !CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false))
                {
                    // Wind speed has no slider here. The value written back is the _windSpeed
                    // loaded in GetData, which nothing on this screen changes.
                    CrossSettings.Current.AddOrUpdateValue("WindSpeed", _windSpeed);
                }

                // Shooting angle is saved only in standard mode, the mode in which
                // SetVisibleParameters can show that slider.
                if (IsStandard)
                {
                    CrossSettings.Current.AddOrUpdateValue("ShootingAngle", sliderViews["ShootingAngle"].GetValue());
                }

                CrossSettings.Current.AddOrUpdateValue("HasUpdatedPressureInput", true);

                // The distance is the value from GetData, converted only when the output units
                // change.
                CrossSettings.Current.AddOrUpdateValue("Distance", _distance);

                // The ZeroRange slider holds either a zero range or a zero angle. The mode flag is
                // saved first, and the value goes under the key that matches the mode.
                CrossSettings.Current.AddOrUpdateValue("UseZeroAngle", sliderViews["ZeroRange"].UsingZeroAngle);
                CrossSettings.Current.AddOrUpdateValue("MVelocity", sliderViews["MVelocity"].GetValue());
                // For example, with UsingZeroAngle true the value is stored under ZeroAngle, and
                // the stored ZeroRange is left untouched.
                CrossSettings.Current.AddOrUpdateValue(sliderViews["ZeroRange"].UsingZeroAngle ? "ZeroAngle" : "ZeroRange", sliderViews["ZeroRange"].GetValue());

                CrossSettings.Current.AddOrUpdateValue("SightHeight", sliderViews["SightHeight"].GetValue());

                // The label holds a diameter name or a typed custom value. ToDiameter maps it back
                // to a number using the list and the current input units.
                var diameterInIn = BoreDiameter.ToDiameter(diameters, lblBoreDiameter.Text, _inputUnits);
                CrossSettings.Current.AddOrUpdateValue("BoreDiameter", diameterInIn);

                CrossSettings.Current.AddOrUpdateValue("BarrelTwist", sliderViews["BarrelTwist"].GetValue());
                CrossSettings.Current.AddOrUpdateValue("AxialFormFactor", sliderViews["AxialFormFactor"].GetValue());
                CrossSettings.Current.AddOrUpdateValue("BallisticCoefficient", _ballisticCoefficient);
                CrossSettings.Current.AddOrUpdateValue("Weight", _weight);
                CrossSettings.Current.AddOrUpdateValue("DragFunction", _dragFunction);
                CrossSettings.Current.AddOrUpdateValue("BcBulletOption", _bcBulletOption);
                CrossSettings.Current.AddOrUpdateValue("BcGeneralId", _bcGeneralId);
                CrossSettings.Current.AddOrUpdateValue("BcCustomBulletName", _bcCustomBulletName);

                // Inverted because a checked switch means right-hand twist. Checked gives
                // LeftHandTwist false.
                CrossSettings.Current.AddOrUpdateValue("LeftHandTwist", !swLeftTwist.Checked);

                //If FavoriteId Is Not Empty
                if (!string.IsNullOrEmpty(Intent.GetStringExtra("FavoriteId")))
                {
                    // This tests the intent extra rather than favorite, so it also runs when the
                    // lookup in GetData found nothing.
                    LocalSettings.SaveHudAltitude(IsStandard, sliderViews["Altitude"].GetValue());
                    LocalSettings.SaveHudPressure(IsStandard, sliderViews["Pressure"].GetValue());
                    LocalSettings.SaveHudTemperature(IsStandard, sliderViews["Temperature"].GetValue());
                    LocalSettings.SaveHudHumidity(IsStandard, sliderViews["Humidity"].GetValue());
                }

                //If Its Shooting And Not A Favorite
                if (!IsStandard && favorite == null)
                {
                    // The reverse of SetWindageOffset: the slider value is converted from the
                    // displayed results-in unit back to MOA, with the same 100 argument, so the
                    // setting is always kept in MOA.
                    var windageOffset = ResultsInConversion.From(ResultsInHelper.FromDisplayName(lblResultsIn.Text), sliderViews["ImpactWindage"].GetValue(),
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric, 100).As(ResultsIn.MOA, 100,
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric);

                    CrossSettings.Current.AddOrUpdateValue("ImpactWindage", windageOffset);
                }

                // Units go last. SavedOutputUnits gets the same value as OutputUnits.
                CrossSettings.Current.AddOrUpdateValue("InputUnits", (int)_inputUnits);
                CrossSettings.Current.AddOrUpdateValue("OutputUnits", (int)_outputUnits);
                CrossSettings.Current.AddOrUpdateValue("SavedOutputUnits", (int)_outputUnits);
                CrossSettings.Current.AddOrUpdateValue("BulletId", bulletId);

                // Finish closes the screen without calling SetResult.
                Finish();
            };
        }

        /// <summary>
        /// Resets sliders to their defaults. Outside favorite editing every slider is reset. When
        /// editing a favorite only the visible ones are, so hidden rifle sliders keep their values.
        /// </summary>
        void AddSetDefaultClickEvent()
        {
            btnSetDefault.Click += (sender, e) =>
            {
                // Example: with a favorite, MVelocity is Gone, so it is skipped while visible
                // sliders such as Temperature are reset.
                var visibleSliders = sliderViews.Where(m => favorite == null || m.Value.Visibility == ViewStates.Visible).ToList();
                foreach (var slider in visibleSliders)
                {
                    slider.Value.SetDefault();
                }

                if (IsStandard)
                {
                    // In standard mode the drag function label is only cleared. The pending _bc*
                    // fields are not reset, so Save still writes the previous choice.
                    lblDragFunction.Text = "";
                }

                if (favorite == null && !IsStandard)
                {
                    Bullet bullet = null;
                    RunSync(async () => { bullet = await Bullets.LookupAsync(bulletId ?? ""); });
                    // The bore diameter label goes back to the selected bullet's diameter. With no
                    // bullet it uses the minimum bore diameter from Inputs for the current units.
                    lblBoreDiameter.Text = BoreDiameter.ToName(diameters, (float?)bullet?.BoreDiameter ?? new Inputs(_inputUnits, _outputUnits, IsStandard).BoreDiamterMin, _inputUnits);
                }
            };
        }

        /// <summary>
        /// The info button shows the help entry keyed BoreDiameter. The slider info buttons reach
        /// ShowHelp through InfoClicked in SetupInputs.
        /// </summary>
        void SetupHelp()
        {
            btnBoreDiameterInfo.Click += (object sender, EventArgs args) =>
            {
                ShowHelp("BoreDiameter");
            };
        }

        /// <summary>
        /// Builds one slider per input returned by InputHelper.GetInputsForHud. Limits and defaults
        /// come from the current units, the mode and the stored results-in unit, and every slider
        /// is added to both sliderViews and llContainer.
        /// </summary>
        void SetupInputs()
        {
            // The stored results-in unit is passed so the ImpactWindage slider gets limits for
            // that unit. Changing it later rebuilds only that slider in OnActivityResult.
            var inputs = new Inputs(_inputUnits, _outputUnits, IsStandard, (ResultsIn)CrossSettings.Current.TryGetValueOrDefault("ResultsIn", (int)ResultsIn.MOA));
            var itemsForHud = InputHelper.GetInputsForHud(inputs);
            foreach (var input in itemsForHud)
            {
                // Each slider is inflated without a parent and added to llContainer at the end of
                // the loop, so sliders appear in the order the helper returns them.
                var item = LayoutInflater.Inflate(Resource.Layout.sliderView, null) as SliderView;

                if (input.InputName == "ZeroRange")
                {
                    // The zero range slider is set up in zero-range/zero-angle mode, with the
                    // stored UseZeroAngle choice. Its find-angle action and mode callbacks are
                    // wired to this activity.
                    item.Initialize(input, true, CrossSettings.Current.TryGetValueOrDefault("UseZeroAngle", false), null, IsStandard);
                    item.FindZeroAngle = FindZeroAngle;
                    SetupZeroAngleChangeEvents(item);
                }
                else if (input.InputName == "Altitude")
                {
                    // Moving altitude sets pressure to the value computed from that altitude,
                    // clamped to the pressure range and precision of this Inputs instance.
                    item.Initialize(input, false, false, () =>
                    {
                        var altitude = sliderViews["Altitude"].GetValue();
                        // This reads sliderViews["Pressure"] when it runs, so it needs the
                        // pressure slider to be in the dictionary by then.
                        sliderViews["Pressure"].SetValue((float)ObnoliaMath.Clamp(ObnoliaMath.CalculatePressureFromAltitude(altitude), inputs.PressureMin, inputs.PressureMax, inputs.PressurePrecision));
                    });
                    // Only the altitude slider turns on its change event, so this callback is the
                    // only slider-driven link between two inputs.
                    item.EnableChangedEvent(true);
                }
                else
                {
                    item.Initialize(input, false, false);
                }

                if (input.InputName == "ImpactWindage")
                {
                    // && binds tighter than ||. The slider is hidden when editing a favorite, or
                    // when in non-standard mode with zero-angle mode stored. Example: IsStandard
                    // false and UseZeroAngle true gives Gone.
                    item.Visibility = !IsStandard && CrossSettings.Current.TryGetValueOrDefault("UseZeroAngle", false) || favorite != null ? 
                        ViewStates.Gone : 
                        ViewStates.Visible;
                }

                // Every slider's info button routes to ShowHelp.
                item.InfoClicked = ShowHelp;

                // Dictionary.Add throws on a duplicate key, so the helper's InputName values must
                // be unique.
                sliderViews.Add(input.InputName, item);
                llContainer.AddView(item);
            }
        }

        /// <summary>
        /// Sets the typeface, the keyboard manager and the drag function label, then hides rows by
        /// favorite and standard mode. Outside favorite editing it ends by calling
        /// SetVisibleParameters, which can show some of those rows again.
        /// </summary>
        void SetupViewItems()
        {
            lblBullet.Typeface = ActivityExtensions.AvenirBlack;

            // Assigned here rather than in OnCreate. It is first needed when back or save is
            // tapped, and those handlers use it.
            inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);

            // Editing a favorite hides the bullet row and the rifle setup rows.
            if (favorite != null)
            {
                rlBullet.Visibility = ViewStates.Gone;
                sliderViews["MVelocity"].Visibility = ViewStates.Gone;
                sliderViews["SightHeight"].Visibility = ViewStates.Gone;
                llBoreDiameter.Visibility = ViewStates.Gone;
                sliderViews["BarrelTwist"].Visibility = ViewStates.Gone;
                sliderViews["ZeroRange"].Visibility = ViewStates.Gone;
                sliderViews["AxialFormFactor"].Visibility = ViewStates.Gone;
            }

            // The drag function label shows the custom bullet name, the general bullet's name, or
            // the ammunition view model's name, depending on the stored BC option. Any other
            // option value leaves the label unchanged.
            if (_bcBulletOption == (int)BcBulletOption.Custom)
            {
                lblDragFunction.Text = _bcCustomBulletName;
            }
            else if (_bcBulletOption == (int)BcBulletOption.General)
            {
                Bullet bullet = null;
                RunSync(async () => { bullet = await Bullets.LookupAsync(_bcGeneralId ?? ""); });
                lblDragFunction.Text = bullet?.Name;
            }
            else if (_bcBulletOption == (int)BcBulletOption.Ammo)
            {
                // These lookups take the activity as a parameter and are not wrapped in RunSync,
                // unlike the Bullets lookups.
                var ammo = Ammunitions.FirstOrDefault(this, m => m.Id == _bcGeneralId);
                var ammuntionTypes = AmmunitionTypes.ToList(this);
                var viewModel = new AmmunitionViewModel(ammo, ammuntionTypes);
                lblDragFunction.Text = viewModel.Name;
            }

            // Standard mode hides the bullet row and its related sliders. The other mode hides the
            // drag function row instead. Weight and BC sliders are hidden either way, because
            // those values live in the pending fields.
            if (IsStandard)
            {
                rlBullet.Visibility = ViewStates.Gone;
                sliderViews["AxialFormFactor"].Visibility = ViewStates.Gone;
                llBoreDiameter.Visibility = ViewStates.Gone;
                sliderViews["BallisticCoefficient"].Visibility = ViewStates.Gone;
                sliderViews["Weight"].Visibility = ViewStates.Gone;
            }
            else
            {
                rlDragFunction.Visibility = ViewStates.Gone;
                sliderViews["BallisticCoefficient"].Visibility = ViewStates.Gone;
                sliderViews["Weight"].Visibility = ViewStates.Gone;
            }

            // The shot and rifle toggle is active only outside favorite editing. Each tap sets the
            // mode and reapplies visibility.
            if (favorite == null)
            {
                btnShot.Click += (sender, e) =>
                {
                    IsRifle = false;
                    SetVisibleParameters();
                };

                btnRifle.Click += (sender, e) =>
                {
                    IsRifle = true;
                    SetVisibleParameters();
                };

                // Applies the default rifle mode at once, so the initial layout matches IsRifle.
                SetVisibleParameters();
            }
            else
            {
                // Favorite editing hides the toggle and the results-in row too, and never calls
                // SetVisibleParameters.
                rlDragFunction.Visibility = ViewStates.Gone;
                sliderViews["Weight"].Visibility = ViewStates.Gone;
                sliderViews["BallisticCoefficient"].Visibility = ViewStates.Gone;
                rlToggle.Visibility = ViewStates.Gone;
                llResultsIn.Visibility = ViewStates.Gone;
                
            }

        }

        /// <summary>
        /// Fills the bore diameter label from settings and opens the diameter list on tap. A label
        /// that matches no list name is passed as the Custom option.
        /// </summary>
        void AddBoreDiameterClickEvent()
        {
            rlBoreDiameter.Click += (object sender, EventArgs args) =>
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                var selected = lblBoreDiameter.Text;
                // Entries are matched by exact name. A typed custom value therefore finds no
                // entry.
                var existingDiameter = diameters.FirstOrDefault(m => m.Name == selected);
                // With no match the picker preselects "Custom" and receives the current text as
                // the custom value.
                intent.PutExtra("Option", existingDiameter?.Name ?? "Custom");
                intent.PutExtra("Custom", selected);
                intent.PutExtra("Options", diameters.Select(m => m.Name).ToArray());
                StartActivityForResult(intent, (int)RequestCode.BoreDiameter);
            };

            // The stored diameter, or the unit-dependent default, is turned back into a list name
            // for display.
            lblBoreDiameter.Text = BoreDiameter.ToName(diameters, CrossSettings.Current.TryGetValueOrDefault("BoreDiameter", InputNames.BoreDiameterDefault(_inputUnits)), _inputUnits);
        }

        /// <summary>
        /// Shows the stored results-in unit and opens the list picker on tap. The choice is stored
        /// as soon as it comes back.
        /// </summary>
        void AddResultsInClickEvent()
        {
            lblResultsIn.Text = ResultsInHelper.GetDisplayName((ResultsIn)CrossSettings.Current.TryGetValueOrDefault("ResultsIn", (int)ResultsIn.MOA));

            rlResultsIn.Click += (object sender, EventArgs args) =>
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                // As with the unit pickers, the preselected option comes from settings rather than
                // from the label.
                intent.PutExtra("Option", ResultsInHelper.GetDisplayName((ResultsIn)CrossSettings.Current.TryGetValueOrDefault("ResultsIn", (int)ResultsIn.MOA)));
                intent.PutExtra("Options", resultsIn.ToArray());
                StartActivityForResult(intent, (int)RequestCode.ResultsIn);
            };
        }

        /// <summary>
        /// Shows either the rifle rows or the shot rows. For rifle, the ZeroRange mode decides
        /// between the windage slider and the windage label. In standard mode the rifle branch
        /// returns early, so bore diameter and axial form factor keep the Gone state from
        /// SetupViewItems.
        /// </summary>
        void SetVisibleParameters()
        {
            SetButtonStates();
            if (IsRifle)
            {
                llEditUnits.Visibility = ViewStates.Gone;
                sliderViews["MVelocity"].Visibility = ViewStates.Visible;
                sliderViews["ZeroRange"].Visibility = ViewStates.Visible;
                sliderViews["SightHeight"].Visibility = ViewStates.Visible;
                sliderViews["Humidity"].Visibility = ViewStates.Gone;
                sliderViews["Altitude"].Visibility = ViewStates.Gone;
                sliderViews["Pressure"].Visibility = ViewStates.Gone;
                sliderViews["Temperature"].Visibility = ViewStates.Gone;
                sliderViews["BarrelTwist"].Visibility = ViewStates.Visible;
                llLeftTwist.Visibility = ViewStates.Visible;

                llResultsIn.Visibility = ViewStates.Visible;
                // In zero-angle mode the offset comes from the zero angle screen, so the label
                // replaces the editable slider.
                if (sliderViews["ZeroRange"].UsingZeroAngle)
                {
                    sliderViews["ImpactWindage"].Visibility = ViewStates.Gone;
                    llWindageOffset.Visibility = ViewStates.Visible;
                }
                else
                {
                    sliderViews["ImpactWindage"].Visibility = ViewStates.Visible;
                    llWindageOffset.Visibility = ViewStates.Gone;
                }

                // The early return skips the bore diameter and axial form factor rows below, which
                // standard mode never shows.
                if(IsStandard)
                {
                    sliderViews["BallisticCoefficient"].Visibility = ViewStates.Gone;
                    sliderViews["Weight"].Visibility = ViewStates.Gone;
                    sliderViews["ShootingAngle"].Visibility = ViewStates.Gone;
                    return;
                }

                llBoreDiameter.Visibility = ViewStates.Visible;
                sliderViews["AxialFormFactor"].Visibility = ViewStates.Visible;
            }
            else
            {
                // Shot mode shows the custom units button and the atmosphere sliders, and hides
                // every zeroing and barrel row.
                llEditUnits.Visibility = ViewStates.Visible;

                sliderViews["MVelocity"].Visibility = ViewStates.Gone;
                sliderViews["ZeroRange"].Visibility = ViewStates.Gone;
                sliderViews["SightHeight"].Visibility = ViewStates.Gone;
                sliderViews["BarrelTwist"].Visibility = ViewStates.Gone;
                llLeftTwist.Visibility = ViewStates.Gone;
                llBoreDiameter.Visibility = ViewStates.Gone;
                sliderViews["AxialFormFactor"].Visibility = ViewStates.Gone;
                sliderViews["Humidity"].Visibility = ViewStates.Visible;
                sliderViews["Altitude"].Visibility = ViewStates.Visible;
                sliderViews["Pressure"].Visibility = ViewStates.Visible;
                sliderViews["Temperature"].Visibility = ViewStates.Visible;
                llResultsIn.Visibility = ViewStates.Gone;
                sliderViews["ImpactWindage"].Visibility = ViewStates.Gone;
                llWindageOffset.Visibility = ViewStates.Gone;

                // Shooting angle is shown only in standard shot mode.
                if (IsStandard)
                {
                    sliderViews["ShootingAngle"].Visibility = ViewStates.Visible;
                    sliderViews["BallisticCoefficient"].Visibility = ViewStates.Gone;
                    sliderViews["Weight"].Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Opens the bullet picker in BC mode. For a custom bullet, the current custom values are
        /// sent so the picker can prefill them.
        /// </summary>
        void AddDragFunctionClickEvent()
        {
            rlDragFunction.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(SelectBulletActivity));
                // Only the custom option sends the fields. For general and ammo options just the
                // id is passed.
                if (_bcBulletOption == (int)BcBulletOption.Custom)
                {
                    intent.PutExtra("CustomBulletName", _bcCustomBulletName);
                    intent.PutExtra("CustomBulletWeight", _weight.ToString());
                    intent.PutExtra("CustomBulletG1", _dragFunction == "G1");
                    intent.PutExtra("CustomBulletBc", _ballisticCoefficient.ToString());
                    // The diameter is sent as a number derived from the label, in the current
                    // input units.
                    intent.PutExtra("CustomBoreDiameter", BoreDiameter.ToDiameter(diameters, lblBoreDiameter.Text, _inputUnits).ToString());
                }
                // IsBc marks this as the drag function pick. The answer comes back under
                // RequestCode.DragFunction.
                intent.PutExtra("IsBc", true);
                intent.PutExtra("BulletId", _bcGeneralId);
                StartActivityForResult(intent, (int)RequestCode.DragFunction);
            };
        }

        /// <summary>
        /// Shows the selected mode in white text and the other in red (RGB 210, 38, 48).
        /// </summary>
        void SetButtonStates()
        {
            if (IsRifle)
            {
                btnRifle.SetTextColor(global::Android.Graphics.Color.White);
                btnShot.SetTextColor(new global::Android.Graphics.Color(210, 38, 48));
            }
            else
            {
                btnRifle.SetTextColor(new global::Android.Graphics.Color(210, 38, 48));
                btnShot.SetTextColor(global::Android.Graphics.Color.White);
            }
        }

        /// <summary>
        /// Each time the screen resumes, it locks sliders whose values come from a connected meter
        /// and unlocks the rest.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Locking applies only when the meter-use setting is on and at least one BLE device is
            // connected. Otherwise the else branch enables all four sliders.
            if (CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false) && 
                CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
            {
                // Only the first connected device is checked.
                var isDevice = BleHelper.Current.CheckIfKestrel(CrossBluetoothLE.Current.Adapter.ConnectedDevices.FirstOrDefault());

                // Each meter flag defaults to true, so a value is locked unless its flag has been
                // turned off.
                if (CrossSettings.Current.TryGetValueOrDefault("MeterTempEnabled", true))
                {
                    sliderViews["Temperature"].Disable();
                }
                else
                {
                    sliderViews["Temperature"].Enable();
                }

                if (CrossSettings.Current.TryGetValueOrDefault("MeterHumidityEnabled", true))
                {
                    sliderViews["Humidity"].Disable();
                }
                else
                {
                    sliderViews["Humidity"].Enable();
                }

                if (CrossSettings.Current.TryGetValueOrDefault("MeterAltitudeEnabled", true))
                {
                    sliderViews["Altitude"].Disable();
                }
                else
                {
                    sliderViews["Altitude"].Enable();
                }

                if (CrossSettings.Current.TryGetValueOrDefault("MeterPressureEnabled", true))
                {
                    sliderViews["Pressure"].Disable();
                }
                else
                {
                    sliderViews["Pressure"].Enable();
                }

                //Allow Altitude To Enable If Not Kestrel
                if (!isDevice)
                {
                    // If the first connected device fails the device check, altitude stays
                    // editable even when its meter flag is on.
                    sliderViews["Altitude"].Enable();
                }
            }
            else
            {
                sliderViews["Temperature"].Enable();
                sliderViews["Humidity"].Enable();
                sliderViews["Altitude"].Enable();
                sliderViews["Pressure"].Enable();
            }
        }

        /// <summary>
        /// Handles results only when resultCode is Ok. It dispatches on the request code and
        /// updates labels, sliders and pending fields; only the results-in and unit choices are
        /// written to settings here, and the rest wait for Save.
        /// </summary>
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                // The chosen bullet replaces bulletId and the bullet label, and its bore diameter
                // becomes the diameter label.
                if (requestCode == (int)RequestCode.Bullet)
                {
                    var result = data.GetStringExtra("BulletId");

                    Bullet bullet = null;
                    RunSync(async () => { bullet = await Bullets.LookupAsync(result ?? ""); });

                    bulletId = bullet.Id;
                    lblBullet.Text = bullet.Name;
                    // The bullet's diameter is passed with English units to pick the list name.
                    lblBoreDiameter.Text = BoreDiameter.ToName(diameters, (float)bullet.BoreDiameter, UnitOfMeasure.English);
                }
                else if (requestCode == (int)RequestCode.DragFunction)
                {
                    // Three outcomes: an ammunition id selects ammo mode, a bullet id selects a
                    // general bullet, and neither means a custom bullet described by the string
                    // extras.
                    var ammoId = data.GetStringExtra("AmmunitionId");
                    if (string.IsNullOrEmpty(ammoId))
                    {
                        var result = data.GetStringExtra("BulletId");
                        if(!string.IsNullOrEmpty(result))
                        {
                            // The coefficient used is G1 or G7 according to the G1DragFunction
                            // extra, which defaults to G1 when missing.
                            var bullet = Bullets.FirstOrDefault(this, m => m.Id == result);

                            lblDragFunction.Text = bullet.Name;
                            _weight = (float)bullet.Weight;
                            _dragFunction = data.GetBooleanExtra("G1DragFunction", true) ? "G1" : "G7";
                            _ballisticCoefficient = (float)(data.GetBooleanExtra("G1DragFunction", true) ? bullet.G1Coefficient : bullet.G7Coefficient);
                            _bcBulletOption = (int)BcBulletOption.General;
                            _bcGeneralId = bullet.Id;
                            // Here the label gets the raw number as text, not a list name.
                            // BoreDiameter.ToDiameter has to read it back on Save.
                            lblBoreDiameter.Text = bullet.BoreDiameter.ToString();
                        }
                        else
                        {
                            // Custom values arrive as strings. A parse failure is swallowed, and
                            // fields assigned before the failing line keep their new values.
                            try
                            {
                                // Limits come from an English, standard-mode Inputs, so weight and
                                // BC are clamped to those ranges whatever units are in use.
                                var inputs = new Inputs(UnitOfMeasure.English, UnitOfMeasure.English, true);
                                lblDragFunction.Text = data.GetStringExtra("Name");
                                _bcBulletOption = (int)BcBulletOption.Custom;
                                _bcGeneralId = "";
                                _bcCustomBulletName = data.GetStringExtra("Name");
                                // Clamp keeps the parsed weight inside the Inputs minimum and
                                // maximum and applies its precision.
                                _weight = (float)ObnoliaMath.Clamp(double.Parse(data.GetStringExtra("Weight")), inputs.WeightMin, inputs.WeightMax, inputs.WeightPrecision);
                                _dragFunction = data.GetBooleanExtra("G1DragFunction", true) ? "G1" : "G7";
                                _ballisticCoefficient = (float)ObnoliaMath.Clamp(double.Parse(data.GetStringExtra("BallisticCoefficient")), inputs.BallisticCoefficientMin, inputs.BallisticCoefficientMax, inputs.BallisticCoefficientPrecision);

                                // The custom diameter is read in the current input units and
                                // converted to inches. If parsing fails, the label shows 0.
                                var customBoreDiameterString = data.GetStringExtra("BoreDiameter");
                                var customBoreDiameter = 0.0;
                                try
                                {
                                    if (_inputUnits == UnitOfMeasure.Metric)
                                    {
                                        // In metric the value is taken as millimetres and
                                        // converted with UnitsNet. For example, 7.62 mm becomes
                                        // 0.3 inches.
                                        customBoreDiameter = Length.FromMillimeters(double.Parse(customBoreDiameterString)).Inches;
                                    }
                                    else
                                    {
                                        customBoreDiameter = double.Parse(customBoreDiameterString);
                                    }
                                }
                                catch(Exception) { }
                                

                                lblBoreDiameter.Text = customBoreDiameter.ToString();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        // For ammunition, the view model supplies name, weight, muzzle velocity,
                        // bore diameter and BC. The drag function is fixed to G1.
                        var ammunition = Ammunitions.FirstOrDefault(this, m => m.Id == ammoId);
                        var ammuntionTypes = AmmunitionTypes.ToList(this);
                        var viewModel = new AmmunitionViewModel(ammunition, ammuntionTypes);

                        lblDragFunction.Text = viewModel.Name;
                        _weight = (float)viewModel.Weight;
                        _dragFunction = "G1";
                        // Formatting with "0" and parsing again rounds the muzzle velocity to a
                        // whole number. For example, 2820.6 becomes 2821.
                        sliderViews["MVelocity"].SetValue(float.Parse(viewModel.MuzzleVelocity.ToString("0")));
                        lblBoreDiameter.Text = BoreDiameter.ToName(diameters, (float)viewModel.BoreDiameter, _inputUnits);
                        _ballisticCoefficient = (float)viewModel.BallisticCoefficient;
                        _bcBulletOption = (int)BcBulletOption.Ammo;
                        _bcGeneralId = ammoId;
                    }
                }

                // The picker's chosen name, or the custom text, goes straight into the label and
                // is resolved to a number on Save.
                if (requestCode == (int)RequestCode.BoreDiameter)
                {
                    var result = data.GetStringExtra("Option");
                    lblBoreDiameter.Text = result;
                }

                // The zero angle screen returns the angle and a windage offset in MOA. Both are
                // shown but not saved until Save is pressed.
                if (requestCode == (int)RequestCode.ZeroAngle)
                {
                    // A missing extra gives 0.
                    var resultAngle = data.GetFloatExtra("ZeroAngle", 0);
                    sliderViews["ZeroRange"].SetValue(resultAngle);

                    var windageOffsetParse = data.GetFloatExtra("ImpactWindage", 0);
                    var resultsInParse = ResultsInHelper.FromDisplayName(lblResultsIn.Text);

                    // Same MOA conversion and two-decimal rounding as SetWindageOffset, applied to
                    // the returned offset.
                    sliderViews["ImpactWindage"].SetValue((float)Math.Round(ResultsInConversion.From(ResultsIn.MOA, windageOffsetParse,
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric, 100).As(resultsInParse, 100,
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric), 2, MidpointRounding.AwayFromZero));

                    lblWindageOffset.Text = ImpactUnitsHelper.DisplayString(resultsInParse, windageOffsetParse, _inputUnits, _outputUnits);
                }
                else if (requestCode == (int)RequestCode.ResultsIn)
                {
                    var result = data.GetStringExtra("Option");
                    // The results-in choice is stored at once, not on Save.
                    CrossSettings.Current.AddOrUpdateValue("ResultsIn", (int)ResultsInHelper.FromDisplayName(result));
                    lblResultsIn.Text = result;

                    var inputs = new Inputs(_inputUnits, _outputUnits, IsStandard, ResultsInHelper.FromDisplayName(result));
                    var itemsForHud = InputHelper.GetInputsForHud(inputs);
                    var item = itemsForHud.FirstOrDefault(m => m.InputName == "ImpactWindage");
                    // Only the ImpactWindage slider is rebuilt, with limits for the new unit.
                    sliderViews["ImpactWindage"].Initialize(item, false, false);

                    var resultsInParse = ResultsInHelper.FromDisplayName(lblResultsIn.Text);
                    // The value is reloaded from the stored MOA setting, so an unsaved edit to the
                    // windage slider is replaced.
                    var windageSetting = CrossSettings.Current.GetValueOrDefault("ImpactWindage", 0.0f);
                    sliderViews["ImpactWindage"].SetValue((float)Math.Round(ResultsInConversion.From(ResultsIn.MOA, windageSetting,
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric, 100).As(resultsInParse, 100,
                        _inputUnits == UnitOfMeasure.Metric, _outputUnits == UnitOfMeasure.Metric), 2, MidpointRounding.AwayFromZero));

                    lblWindageOffset.Text = ImpactUnitsHelper.DisplayString(resultsInParse, windageSetting, _inputUnits, _outputUnits);
                }
                else if (requestCode == (int)RequestCode.InputUnits)
                {
                    // The picker returns a display name, which Enum.TryParse tries to read as an
                    // enum member. The result is stored at once.
                    var result = data.GetStringExtra("Option");

                    UnitOfMeasure inputUnits;
                    Enum.TryParse(result, out inputUnits);
                    CrossSettings.Current.AddOrUpdateValue("InputUnits", (int)inputUnits);

                    // Unit conversion runs only when the choice changed. Picking the current units
                    // just refreshes the label.
                    if (_inputUnits != inputUnits)
                    {
                        LocalSettings.ConvertSavedValues(inputUnits, _outputUnits, IsStandard);
                        _inputUnits = inputUnits;
                        var inputs = new Inputs(_inputUnits, _outputUnits, IsStandard);
                        var itemsForHud = InputHelper.GetInputsForInputUnitsChange(inputs);
                        foreach (var input in itemsForHud)
                        {
                            // Each affected slider's old value is read before Initialize applies
                            // the new limits, then converted to the new units and set again.
                            SliderView item = sliderViews[input.InputName];
                            var oldValue = item.GetValue();
                            item.Initialize(input, false, false);
                            item.SetValue(LocalSettings.ConvertValue(input.InputName, oldValue, inputUnits));
                        }
                    }

                    lblInputUnits.Text = UnitOfMeasureHelper.GetDisplayName(inputUnits);
                }
                else if (requestCode == (int)RequestCode.OutputUnits)
                {
                    // Output units change the stored distance and the ZeroRange slider. The
                    // same-value case only refreshes the label.
                    var result = data.GetStringExtra("Option");

                    UnitOfMeasure outputUnits;
                    Enum.TryParse(result, out outputUnits);
                    CrossSettings.Current.AddOrUpdateValue("OutputUnits", (int)outputUnits);

                    if (_outputUnits != outputUnits)
                    {
                        _outputUnits = outputUnits;
                        // _distance has no slider, so the field is converted directly and saved on
                        // Save.
                        _distance = LocalSettings.ConvertValue("Distance", _distance, outputUnits);
                        var inputs = new Inputs(_inputUnits, _outputUnits, IsStandard);
                        var itemsForHud = InputHelper.GetInputsForHud(inputs);
                        var item = itemsForHud.FirstOrDefault(m => m.InputName == "ZeroRange");
                        if(item.InputName == "ZeroRange")
                        {
                            SliderView sliderItem = sliderViews["ZeroRange"];
                            var oldValue = sliderItem.GetValue();
                            // Rebuilding the zero range slider repeats the SetupInputs wiring:
                            // zero-angle mode, the find-angle action and the mode callbacks.
                            sliderItem.Initialize(item, true, CrossSettings.Current.TryGetValueOrDefault("UseZeroAngle", false), null, IsStandard);
                            sliderItem.FindZeroAngle = FindZeroAngle;
                            SetupZeroAngleChangeEvents(sliderItem);
                            sliderItem.SetValue(LocalSettings.ConvertValue(item.InputName, oldValue, outputUnits));
                        }
                    }

                    lblOutputUnits.Text = UnitOfMeasureHelper.GetDisplayName(outputUnits);
                }
                else if (requestCode == (int)RequestCode.EditUnitsResult)
                {
                    // After custom units are edited, the altitude, pressure and temperature
                    // sliders are rebuilt from fresh Inputs and their values reloaded from
                    // settings.
                    var inputs = new Inputs(_inputUnits, _outputUnits, IsStandard);
                    var itemsForHud = InputHelper.GetInputsForHud(inputs).Where(m => m.InputName == "Altitude"
                        || m.InputName == "Pressure"
                        || m.InputName == "Temperature");
                    foreach (var input in itemsForHud)
                    {
                        SliderView item = sliderViews[input.InputName];
                        var oldValue = item.GetValue();
                        if (input.InputName == "Altitude")
                        {
                            // The change event is switched off while altitude is re-initialized
                            // with its pressure callback, and switched back on before its value is
                            // set.
                            item.EnableChangedEvent(false);
                            item.Initialize(input, false, false, () =>
                            {
                                var altitude = sliderViews["Altitude"].GetValue();
                                sliderViews["Pressure"].SetValue((float)ObnoliaMath.Clamp(ObnoliaMath.CalculatePressureFromAltitude(altitude), inputs.PressureMin, inputs.PressureMax, inputs.PressurePrecision));
                            });
                            item.EnableChangedEvent(true);
                        }
                        else
                        {
                            item.Initialize(input, false, false);
                        }
                        
                        // Values come from the stored setting keyed by InputName, falling back to
                        // the slider's default.
                        item.SetValue(CrossSettings.Current.GetValueOrDefault(item.InputName, item.DefaultValue));
                    }

                    // Marks this screen's own result as Ok so the caller sees a units change even
                    // if the user then leaves with back.
                    SetResult(Result.Ok);
                }
            }
        }

        /// <summary>
        /// Opens the zero angle screen with the current bullet, units, results-in unit and mode.
        /// The reply is handled under RequestCode.ZeroAngle.
        /// </summary>
        void FindZeroAngle()
        {
            var intent = new Intent(this, typeof(ZeroAngleActivity));
            intent.PutExtra("BulletId", bulletId);
            // The ammunition id is sent only in standard mode. The other mode sends an empty
            // string.
            intent.PutExtra("AmmoId", IsStandard ? _bcGeneralId : "");
            intent.PutExtra("InputUnits", (int)_inputUnits);
            intent.PutExtra("OutputUnits", (int)_outputUnits);
            intent.PutExtra("ResultsIn", (int)ResultsInHelper.FromDisplayName(lblResultsIn.Text));
            intent.PutExtra("IsStandard", IsStandard);
            StartActivityForResult(intent, (int)RequestCode.ZeroAngle);
        }

        /// <summary>
        /// Wires the zero range slider's mode callbacks to swap between the editable windage slider
        /// and the read-only windage label. Neither callback changes anything while a favorite is
        /// being edited.
        /// </summary>
        void SetupZeroAngleChangeEvents(SliderView item)
        {
            // Zero-range mode shows the editable windage slider and hides the label.
            item.UseZeroRangeSet = () =>
            {
                if (favorite == null)
                {
                    llWindageOffset.Visibility = ViewStates.Gone;
                    // The key check covers the time before SetupInputs has added the ImpactWindage
                    // slider.
                    if (sliderViews.ContainsKey("ImpactWindage"))
                    {
                        sliderViews["ImpactWindage"].Visibility = ViewStates.Visible;
                    }
                }
            };

            // Zero-angle mode hides the slider and shows the label, whose value comes from the
            // zero angle screen.
            item.UseZeroAngleSet = () =>
            {
                if (favorite == null)
                {
                    llWindageOffset.Visibility = ViewStates.Visible;
                    if (sliderViews.ContainsKey("ImpactWindage"))
                    {
                        sliderViews["ImpactWindage"].Visibility = ViewStates.Gone;
                    }
                }
            };
        }
    }
}

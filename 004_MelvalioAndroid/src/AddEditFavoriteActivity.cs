/*
 * Edits a rifle "favorite" (a saved set of gun, optics, bullet or ammunition, units and ballistic
 * inputs) or creates a new one, then stores it and starts a sync. OnCreate reads the favorite id
 * and the four-DOF flag from the launching intent, and SetupViewBindings wires the click handlers
 * and loads or seeds the Favorite held in existingFavorite. Each tappable row opens a child
 * activity with a numbered request code and the current values as extras. OnActivityResult matches
 * that code and writes the returned values back into existingFavorite, sometimes converting or
 * clamping them. SaveFavorite copies the text fields into the same object, validates it, then
 * inserts or updates it. Most edits set unsavedChanges, which the back button checks before
 * leaving.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.CustomLoad;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Android.Activities.SelectBullet;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using System.Collections.Generic;
using Melvalio.Android.Adapters;
using Android.Provider;
using AndroidApplication = Android.App.Application;
using Android.Graphics;
using Android;
using System.Linq;
using Plugin.Media.Abstractions;
using Melvalio.Shared.Extensions;
using Plugin.CurrentActivity;
using AndroidX.Core.App;
using System.IO;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using Plugin.Settings;
using UnitsNet;

namespace Melvalio.Android
{
    /// <summary>
    /// Portrait-only screen with the soft keyboard hidden on entry. The public view properties are
    /// filled by PopulateViewProperties in OnCreate, so they are null until then and no handler can
    /// be wired before it runs.
    /// </summary>
    [Activity(Label = "Edit Favorite", WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddEditFavoriteActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public TextView lblTitle { get; set; }

        public EditText txtGun { get; set; }
        public EditText txtOptics { get; set; }
        public EditText txtName { get; set; }

        public RelativeLayout rlExistingFavorite { get; set; }

        public ImageView imgGun { get; set; }
        public LinearLayout llGunImage { get; set; }
        public LinearLayout llRifleParameters { get; set; }
        public FrameLayout flContent { get; set; }

        public RelativeLayout rlInputUnits { get; set; }
        public RelativeLayout rlOutputUnits { get; set; }

        public TextView lblInputUnits { get; set; }
        public TextView lblOutputUnits { get; set; }
        public TextView lblResultsIn { get; set; }
        public RelativeLayout rlResultsIn { get; set; }
        public TextView lblBullet { get; set; }
        public LinearLayout llBullet { get; set; }
        public LinearLayout llCustomLoad { get; set; }

        public ImageButton btnInputInfo { get; set; }
        public ImageButton btnOutputInfo { get; set; }

        public TextView lblBulletTitle { get; set; }

        /// <summary>
        /// Favorite id from the "FavoriteId" extra; null or empty puts the screen in add mode,
        /// which also decides the title, the defaults and whether DateCreatedUtc is set on save.
        /// </summary>
        private string existingFavoriteId;

        /// <summary>
        /// Working copy that every result handler and SaveFavorite mutate in place; nothing is
        /// stored until SaveFavorite passes validation.
        /// </summary>
        private Favorite existingFavorite;

        /// <summary>
        /// Photo bytes chosen in this session, either from the camera or picker or from request
        /// code 33; null means no new photo, and SaveFavorite then keeps the stored one.
        /// </summary>
        private byte[] selectedRifle;

        /// <summary>
        /// Display names offered by the unit pickers; the picker returns one of these strings, so
        /// the order here is the order the user sees.
        /// </summary>
        private readonly List<string> units = new List<string>
        {
            UnitOfMeasureHelper.GetDisplayName(UnitOfMeasure.English),
            UnitOfMeasureHelper.GetDisplayName(UnitOfMeasure.Metric)
        };
        /// <summary>
        /// Display names for the results-in picker, converted back to the enum with
        /// ResultsInHelper.FromDisplayName when request code 3 returns.
        /// </summary>
        private readonly List<string> resultsIn = new List<string>
        {
            ResultsInHelper.GetDisplayName(ResultsIn.Inches),
            ResultsInHelper.GetDisplayName(ResultsIn.MOA),
            ResultsInHelper.GetDisplayName(ResultsIn.MRADS)
        };
        /// <summary>
        /// Set to true by text edits and by most result handlers and never set back to false on
        /// this screen; the back button prompts to save while it is true.
        /// </summary>
        public bool unsavedChanges { get; set; }

        /// <summary>
        /// From the "IsFourDof" extra, false when absent; it picks the default bullet for a new
        /// favorite, blocks the G1 flag from overwriting UseG1 for stock bullets, and controls the
        /// bullet label title.
        /// </summary>
        private bool isFourDof;

        /// <summary>
        /// The no-title window feature has to be requested before base.OnCreate and SetContentView,
        /// and the extras must be read before SetupViewBindings because SetupFavorite uses them.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.add_edit_favorite_activity);

            this.PopulateViewProperties<AddEditFavoriteActivity>();

            existingFavoriteId = Intent.GetStringExtra("FavoriteId");
            isFourDof = Intent.GetBooleanExtra("IsFourDof", false);

            SetupViewBindings();
        }

        /// <summary>
        /// Request codes match the launchers below: 1 input units, 2 output units, 3 results-in, 4
        /// bullet or ammunition, 5 rifle parameters, 6 load details; 33 carries a rifle image as a
        /// byte array. Any result other than Ok is ignored, so cancelling a child screen leaves the
        /// favorite unchanged.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == 33)
                {
                    selectedRifle = data.GetByteArrayExtra("SelectedRifle");
                    // A null image clears the choice and shows a fixed drawable; SaveFavorite then
                    // falls back to the stored photo because selectedRifle is null.
                    if (selectedRifle == null)
                    {
                        imgGun.SetImageResource(2131165471);
                    }
                    else
                    {
                        imgGun.SetImageBitmap(BitmapFactory.DecodeByteArray(selectedRifle, 0, selectedRifle.Length));
                    }
                    unsavedChanges = true;
                }
                else if (requestCode == 1)
                {
                    // Previous input units are kept so stored values are converted only when the
                    // unit system actually changes; picking the unit already in use leaves the
                    // numbers and unsavedChanges alone.
                    var value = existingFavorite.InputUnits;
                    var newValue = data.GetStringExtra("Option");
                    Enum.TryParse(newValue, out UnitOfMeasure newUnitOfMeasure);
                    existingFavorite.InputUnits = (int)newUnitOfMeasure;

                    //  Check to see if they've changed the units before changing any of the values set
                    //  to be inside the correct min/max ranges
                    if ((int)newUnitOfMeasure != value)
                    {
                        if (newUnitOfMeasure == UnitOfMeasure.English)
                        {
                            // Stored values are in the old units, so each one is converted and
                            // then clamped into the English range. Example: a 254 mm twist becomes
                            // 10 in, which falls inside 7 to 20; 800 m/s becomes about 2624.7
                            // ft/s, inside 100 to 4600; a 100 m zero becomes about 109.4 yd.
                            existingFavorite.BarrelTwist = UnitsNet.Length.FromMillimeters(existingFavorite.BarrelTwist).Inches.Clamp(7, 20, 0);
                            existingFavorite.MVelocity = UnitsNet.Speed.FromMetersPerSecond(existingFavorite.MVelocity).FeetPerSecond.Clamp(100, 4600, 0);
                            existingFavorite.SightHeight = UnitsNet.Length.FromCentimeters(existingFavorite.SightHeight).Inches.Clamp(0, 4, 2);
                            existingFavorite.BoreDiameter = UnitsNet.Length.FromMillimeters(existingFavorite.BoreDiameter).Inches.Clamp(.168f, .5f, 3);
                            existingFavorite.ZeroRange = UnitsNet.Length.FromMeters(existingFavorite.ZeroRange).Yards.Clamp(0, 3828, 0);
                        }
                        else
                        {
                            // Reverse conversion into metric ranges. Example: a 10 in twist
                            // becomes 254 mm, inside 178 to 508; 0.308 in bore becomes 7.8232 mm,
                            // inside 4.32 to 12.7; 2700 ft/s becomes about 823 m/s.
                            existingFavorite.BarrelTwist = UnitsNet.Length.FromInches(existingFavorite.BarrelTwist).Millimeters.Clamp(178, 508, 2);
                            existingFavorite.MVelocity = UnitsNet.Speed.FromFeetPerSecond(existingFavorite.MVelocity).MetersPerSecond.Clamp(30, 1400, 0);
                            existingFavorite.SightHeight = UnitsNet.Length.FromInches(existingFavorite.SightHeight).Centimeters.Clamp(0, 10, 2);
                            existingFavorite.BoreDiameter = UnitsNet.Length.FromInches(existingFavorite.BoreDiameter).Millimeters.Clamp(4.32f, 12.7f, 2);
                            existingFavorite.ZeroRange = UnitsNet.Length.FromYards(existingFavorite.ZeroRange).Meters.Clamp(0, 3500, 2);
                        }

                        unsavedChanges = true;
                    }

                    lblInputUnits.Text = UnitOfMeasureHelper.GetDisplayName(newUnitOfMeasure);
                }
                else if (requestCode == 2)
                {
                    // Output units only change the label and the stored enum value; no stored
                    // number is converted here, unlike the input-unit case.
                    var newValue = data.GetStringExtra("Option");
                    Enum.TryParse(newValue, out UnitOfMeasure newUnitOfMeasure);
                    existingFavorite.OutputUnits = (int)newUnitOfMeasure;
                    unsavedChanges = true;
                    lblOutputUnits.Text = UnitOfMeasureHelper.GetDisplayName(newUnitOfMeasure);
                }
                else if (requestCode == 3)
                {
                    var newValue = data.GetStringExtra("Option");
                    unsavedChanges = true;
                    // The picker returns a display name, so it is mapped back to the enum and
                    // stored as its int value.
                    existingFavorite.ResultsIn = (int)ResultsInHelper.FromDisplayName(newValue);
                    lblResultsIn.Text = newValue;
                }
                else if (requestCode == 4)
                {
                    // An ammunition id takes priority; with none, a bullet id selects a stock
                    // bullet, and with neither the extras describe a custom bullet.
                    var ammoId = data.GetStringExtra("AmmunitionId");

                    // Marked as changed before any branch runs, so returning from the bullet
                    // screen with Ok always prompts on back, even if the same bullet was
                    // reselected.
                    unsavedChanges = true;

                    if (string.IsNullOrEmpty(ammoId))
                    {
                        var bulletId = data.GetStringExtra("BulletId");
                        if (!string.IsNullOrEmpty(bulletId))
                        {
                            var bullet = Bullets.FirstOrDefault(this, m => m.Id == bulletId);
                            existingFavorite.BulletId = bullet.Id;
                            // For four-DOF favorites the drag flag from the selector is not
                            // applied to stock bullets, so UseG1 keeps its previous value.
                            if (!isFourDof) existingFavorite.UseG1 = data.GetBooleanExtra("G1DragFunction", false);

                            // Bullet bore diameter is taken as inches and converted when the
                            // favorite uses metric input. Example: 0.308 in becomes 7.8232 mm; a
                            // standard favorite then clamps it to the Inputs bore range for the
                            // current units with precision 3.
                            var boreDiameter = (float)bullet.BoreDiameter;
                            if (existingFavorite.InputUnits == (int)UnitOfMeasure.Metric)
                            {
                                boreDiameter = (float)UnitsNet.Length.FromInches(boreDiameter).Millimeters;
                            }
                            if (!existingFavorite.IsFourDof)
                            {
                                var inputRange = new Inputs((UnitOfMeasure)existingFavorite.InputUnits, (UnitOfMeasure)existingFavorite.OutputUnits, !existingFavorite.IsFourDof, null);
                                boreDiameter = (float)DoubleExtensions.Clamp(boreDiameter, inputRange.BoreDiamterMin, inputRange.BoreDiamterMax, 3);
                            }
                            existingFavorite.BoreDiameter = boreDiameter;

                            lblBullet.Text = bullet.Name;
                        }
                        else
                        {
                            try
                            {
                                // Custom bullet values are clamped with the English input ranges
                                // regardless of the favorite's own units.
                                var inputRange = new Inputs(UnitOfMeasure.English, UnitOfMeasure.English, true, null);

                                // These three assignments run before any parsing, so if a later
                                // Parse throws, the favorite keeps the cleared BulletId, the new
                                // drag flag and the new name while the numeric fields stay as they
                                // were.
                                existingFavorite.BulletId = null;
                                existingFavorite.UseG1 = data.GetBooleanExtra("G1DragFunction", true);
                                existingFavorite.CustomBulletName = data.GetStringExtra("Name");

                                // Only one coefficient stays non-zero: the chosen drag model gets
                                // the parsed, clamped value and the other is set to zero.
                                // AddBulletClickEvent relies on this to recover which model and
                                // value to send back.
                                if (existingFavorite.UseG1)
                                {
                                    existingFavorite.G1Coefficient = double.Parse(data.GetStringExtra("BallisticCoefficient")).Clamp(inputRange.BallisticCoefficientMin, inputRange.BallisticCoefficientMax, inputRange.BallisticCoefficientPrecision);
                                    existingFavorite.G7Coefficient = 0d;
                                }
                                else
                                {
                                    existingFavorite.G7Coefficient = double.Parse(data.GetStringExtra("BallisticCoefficient")).Clamp(inputRange.BallisticCoefficientMin, inputRange.BallisticCoefficientMax, inputRange.BallisticCoefficientPrecision);
                                    existingFavorite.G1Coefficient = 0d;
                                }

                                var weight = double.Parse(data.GetStringExtra("Weight")).Clamp(inputRange.WeightMin, inputRange.WeightMax, inputRange.WeightPrecision);
                                // Weight is stored as a string, so the clamped number is formatted
                                // with ToString after clamping.
                                existingFavorite.Weight = weight.ToString();
                                existingFavorite.BoreDiameter = double.Parse(data.GetStringExtra("BoreDiameter")).Clamp(inputRange.BoreDiamterMin, inputRange.BoreDiamterMax, inputRange.BoreDiamterPrecision);
                                lblBullet.Text = existingFavorite.CustomBulletName;
                            }
                            catch (Exception)
                            {

                            }
                        }
                        // Choosing a stock or custom bullet always drops any previous ammunition
                        // link, so SetupFavorite will not label the favorite from an ammunition
                        // record.
                        existingFavorite.AmmunitionId = null;
                    }
                    else
                    {
                        // Ammunition supplies the bore diameter and muzzle velocity and clears
                        // BulletId; the custom bullet fields are left as they were, unused while
                        // AmmunitionId is set.
                        existingFavorite.AmmunitionId = ammoId;

                        var ammo = Ammunitions.FirstOrDefault(this, m => m.Id == ammoId);
                        var ammoVm = new AmmunitionViewModel(ammo, AmmunitionTypes.ToList(this));

                        lblBullet.Text = ammoVm.Name;
                        existingFavorite.BoreDiameter = ammo.BoreDiameter;
                        existingFavorite.MVelocity = ammo.MuzzleVelocity;
                        existingFavorite.BulletId = null;

                    }
                }
                else if (requestCode == 5)
                {
                    //  Main Inputs
                    existingFavorite.MVelocity = data.GetFloatExtra("MuzzleVelocity", 0f);
                    // The parameters screen returns values in the favorite's current input units,
                    // and they are stored as given; only AxialFormFactor is clamped here, to 0.9
                    // to 1.1 with two decimals. A missing extra becomes 0.
                    existingFavorite.ZeroRange = data.GetFloatExtra("ZeroRange", 0f);
                    existingFavorite.SightHeight = data.GetFloatExtra("SightHeight", 0f);
                    existingFavorite.BoreDiameter = data.GetFloatExtra("BoreDiameter", 0f);
                    existingFavorite.AxialFormFactor = ((double)data.GetFloatExtra("AxialFormFactor", 0f)).Clamp(.9f, 1.1f, 2);
                    existingFavorite.BarrelTwist = data.GetFloatExtra("BarrelTwist", 0f);
                    existingFavorite.UseZeroAngle = data.GetBooleanExtra("UseZeroAngle", false);

                    //  Wind
                    existingFavorite.WindageOffset = data.GetFloatExtra("ImpactWindage", 0f);

                    existingFavorite.IsLeftHandTwist = data.GetBooleanExtra("LeftHandTwist", false);

                    existingFavorite.Distance = data.GetFloatExtra("Distance", 0f);
                    existingFavorite.Altitude = data.GetFloatExtra("Altitude", 0f);
                    existingFavorite.Pressure = data.GetFloatExtra("Pressure", 0f);
                    existingFavorite.Temperature = data.GetFloatExtra("Temperature", 0f);
                    existingFavorite.Humidity = data.GetFloatExtra("Humidity", 0f);
                    existingFavorite.ImpactHeight = data.GetFloatExtra("ImpactHeight", 0f);

                    // The child screen reports whether anything changed; a false value never
                    // clears an earlier unsaved change.
                    if (data.GetBooleanExtra("UnsavedChanges", false))
                    {
                        unsavedChanges = true;
                    }
                }
                else if (requestCode == 6)
                {
                    // The load screen echoes every field back under the extra keys sent by
                    // AddSetLoadInfoClickEvent; missing extras fall back to 1 for the sensitivity
                    // factor and 50 for the baseline temperature.
                    existingFavorite.Case = data.GetStringExtra("BulletCase");
                    existingFavorite.Primer = data.GetStringExtra("BulletPrimer");
                    existingFavorite.Powder = data.GetStringExtra("BulletPowder");
                    existingFavorite.ChargeWeight = data.GetStringExtra("BulletWeight");
                    existingFavorite.HasSensitivityFactor = data.GetBooleanExtra("UseSensitivityFactor", false);
                    existingFavorite.HasCustomLoad = data.GetBooleanExtra("UseCustomLoad", false);
                    existingFavorite.SensitivityFactor = data.GetFloatExtra("SensitivityFactor", 1f);
                    existingFavorite.BaselineTemperature = data.GetFloatExtra("BaselineTemperature", 50f);
                    existingFavorite.CartridgeOverallLength = data.GetStringExtra("BulletCartridgeOverallLength");

                    if (data.GetBooleanExtra("UnsavedChanges", false))
                    {
                        unsavedChanges = true;
                    }
                }
            }
        }

        /// <summary>
        /// SetupFavorite is async void, so the calls after it run as soon as it reaches its first
        /// await, not after the favorite has finished loading.
        /// </summary>
        private void SetupViewBindings()
        {
            AddBackClickEvent();
            SetupGunImageClickEvent();
            AddInfoClickEvents();
            AddSaveClickEvent();
            SetupFavorite();
            AddSetLoadInfoClickEvent();
            AddInputUnitsClickEvent();
            AddOutputUnitsClickEvent();
            AddResultsInClickEvent();
            AddBulletClickEvent();
            AddSetRifleParametersClickEvent();
        }

        /// <summary>
        /// Attached only at the end of SetupFavorite, after the text boxes are filled, so loading
        /// an existing favorite does not count as an edit.
        /// </summary>
        private void SetupChangeEvents()
        {
            txtGun.TextChanged += (s, e) => unsavedChanges = true;
            txtOptics.TextChanged += (s, e) => unsavedChanges = true;
            txtName.TextChanged += (s, e) => unsavedChanges = true;
        }

        private void AddSetRifleParametersClickEvent()
        {
            // Sends the current values in the favorite's own units, with "Units" giving those
            // units, and expects them back under the keys read for request code 5. Doubles are
            // narrowed to float because those are the keys the result handler reads as floats.
            llRifleParameters.Click += delegate
            {
                var intent = new Intent(this, typeof(FavoriteRifleParametersActivity));
                intent.PutExtra("MuzzleVelocity", (float)existingFavorite.MVelocity);
                intent.PutExtra("BoreDiameter", (float)existingFavorite.BoreDiameter);
                intent.PutExtra("AxialFormFactor", (float)existingFavorite.AxialFormFactor);
                intent.PutExtra("SightHeight", (float)existingFavorite.SightHeight);
                intent.PutExtra("BarrelTwist", (float)existingFavorite.BarrelTwist);
                intent.PutExtra("ZeroRange", (float)existingFavorite.ZeroRange);
                intent.PutExtra("BulletId", existingFavorite.BulletId);
                intent.PutExtra("AmmoId", existingFavorite.AmmunitionId);
                intent.PutExtra("Units", existingFavorite.InputUnits);
                intent.PutExtra("OutputUnits", existingFavorite.OutputUnits);
                intent.PutExtra("UseZeroAngle", existingFavorite.UseZeroAngle);
                intent.PutExtra("IsStandard", !existingFavorite.IsFourDof);
                intent.PutExtra("ResultsIn", existingFavorite.ResultsIn);
                intent.PutExtra("ImpactWindage", (float)existingFavorite.WindageOffset);
                intent.PutExtra("SensitivityFactor", (float)existingFavorite.SensitivityFactor);
                intent.PutExtra("UseSensitivityFactor", existingFavorite.HasSensitivityFactor);
                intent.PutExtra("BaselineTemperature", (float)existingFavorite.BaselineTemperature);
                intent.PutExtra("LeftHandTwist", existingFavorite.IsLeftHandTwist);
                StartActivityForResult(intent, 5);
            };
        }

        private void AddBulletClickEvent()
        {
            llBullet.Click += delegate
            {
                var intent = new Intent(this, typeof(SelectBulletActivity));
                // The same "BulletId" key carries the ammunition id when no bullet id is set, so
                // the selector receives whichever is selected.
                intent.PutExtra("BulletId", existingFavorite.BulletId ?? existingFavorite.AmmunitionId);
                intent.PutExtra("ReturnToFavorite", true);
                intent.PutExtra("IsBc", !existingFavorite.IsFourDof);
                // Custom bullet details are sent whenever no stock bullet is set, which includes
                // ammunition favorites.
                if (string.IsNullOrEmpty(existingFavorite.BulletId))
                {
                    intent.PutExtra("CustomBulletName", existingFavorite.CustomBulletName);
                    intent.PutExtra("CustomBulletWeight", existingFavorite.Weight);
                    // The G1 flag is derived from which coefficient is non-zero. Example: G1 0 and
                    // G7 0.243 sends false and "0.243"; G1 0.475 sends true and "0.475".
                    intent.PutExtra("CustomBulletG1", !(existingFavorite.G1Coefficient == 0d));
                    intent.PutExtra("CustomBulletBc", (existingFavorite.G1Coefficient != 0d ? existingFavorite.G1Coefficient : existingFavorite.G7Coefficient).ToString());
                    intent.PutExtra("CustomBoreDiameter", existingFavorite.BoreDiameter.ToString());
                }
                StartActivityForResult(intent, 4);
            };
        }

        private void AddResultsInClickEvent()
        {
            rlResultsIn.Click += delegate (object sender, EventArgs args)
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                // The current value is passed as a display name so the list can mark it; result
                // code 3 maps the chosen name back.
                intent.PutExtra("Option", ResultsInHelper.GetDisplayName((ResultsIn)existingFavorite.ResultsIn));
                intent.PutExtra("Options", resultsIn.ToArray());
                StartActivityForResult(intent, 3);
            };
        }

        private void AddOutputUnitsClickEvent()
        {
            rlOutputUnits.Click += delegate (object sender, EventArgs args)
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                // Uses the same English/Metric option list as the input-unit picker, but the
                // result goes to request code 2, which does no value conversion.
                intent.PutExtra("Option", UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)existingFavorite.OutputUnits));
                intent.PutExtra("Options", units.ToArray());
                StartActivityForResult(intent, 2);
            };
        }

        private void AddInputUnitsClickEvent()
        {
            rlInputUnits.Click += delegate (object sender, EventArgs args)
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                // Result code 1 converts the stored inputs when the chosen system differs from
                // this current one.
                intent.PutExtra("Option", UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)existingFavorite.InputUnits));
                intent.PutExtra("Options", units.ToArray());
                StartActivityForResult(intent, 1);
            };
        }

        private void AddSetLoadInfoClickEvent()
        {
            llCustomLoad.Click += delegate (object sender, EventArgs args)
            {
                // The bullet name sent is whatever the label shows, which may be an ammunition
                // name, a custom name or a stock bullet name.
                var intent = new Intent(this, typeof(CustomLoadActivity));
                intent.PutExtra("BulletCase", existingFavorite.Case);
                intent.PutExtra("BulletName", lblBullet.Text);
                intent.PutExtra("BulletPrimer", existingFavorite.Primer);
                intent.PutExtra("BulletPowder", existingFavorite.Powder);
                intent.PutExtra("BulletWeight", existingFavorite.ChargeWeight);
                intent.PutExtra("UseSensitivityFactor", existingFavorite.HasSensitivityFactor);
                intent.PutExtra("UseCustomLoad", existingFavorite.HasCustomLoad);
                intent.PutExtra("BulletCartridgeOverallLength", existingFavorite.CartridgeOverallLength);
                intent.PutExtra("SensitivityFactor", (float)existingFavorite.SensitivityFactor);
                intent.PutExtra("BaselineTemperature", (float)existingFavorite.BaselineTemperature);
                StartActivityForResult(intent, 6);
            };
        }

        private async void SetupFavorite()
        {
            // Add mode builds a new Favorite with English-unit defaults; edit mode loads the
            // stored one and fills the image and text boxes.
            if (string.IsNullOrEmpty(existingFavoriteId))
            {
                lblTitle.Text = "Add Favorites";

                //  New favorite 
                existingFavorite = new Favorite();

                //  Set the default bullet
                var bullet = Bullets.FirstOrDefault(this, m => m.Is4Dof == isFourDof && (isFourDof && m.Name.ToLower().Contains("melvalio") || !isFourDof));

                //  Set the defaults
                existingFavorite.BulletId = bullet.Id;
                // InputUnits is not set here, so these English defaults assume the units that new
                // Favorite() starts with.
                existingFavorite.BoreDiameter = (double)bullet.BoreDiameter;
                existingFavorite.MVelocity = InputNames.MVelocityDefault(UnitOfMeasure.English, false);
                existingFavorite.ZeroRange = InputNames.ZeroRangeDefault(UnitOfMeasure.English, false);
                existingFavorite.SightHeight = InputNames.SightHeightDefault(UnitOfMeasure.English, false);
                existingFavorite.AxialFormFactor = 1f;
                existingFavorite.BarrelTwist = InputNames.BarrelTwistDefault(UnitOfMeasure.English);
                existingFavorite.IsFourDof = isFourDof;
                existingFavorite.BaselineTemperature = InputNames.BaselineTemperatureDefault(UnitOfMeasure.English);
                // Drag model follows the default bullet: a non-zero G1 coefficient selects G1,
                // otherwise G7.
                existingFavorite.UseG1 = bullet.G1Coefficient != 0m;

                // An ammunition id passed by the caller replaces the bullet defaults with that
                // ammunition's bore diameter and velocity and clears the bullet link.
                var ammoId = Intent.GetStringExtra("AmmunitionId");
                if (!string.IsNullOrEmpty(ammoId))
                {
                    //  Override the values with the Ammo values
                    existingFavorite.AmmunitionId = ammoId;
                    //  Get the ammo
                    var ammo = await Ammunitions.LookupAsync(ammoId);
                    existingFavorite.BoreDiameter = ammo.BoreDiameter;
                    existingFavorite.MVelocity = ammo.MuzzleVelocity;
                    existingFavorite.BulletId = null;
                }
            }
            else
            {
                // Loaded asynchronously, so the labels below are filled only after this await
                // completes.
                existingFavorite = await Favorites.LookupAsync(existingFavoriteId);

                //  Gun image
                if (existingFavorite.Photo == null)
                {
                    // With no stored photo, the drawable named "rifle0" is looked up by name in
                    // this package.
                    imgGun.SetImageResource(Resources.GetIdentifier("rifle" + 0, "drawable", PackageName));
                }
                else
                {
                    imgGun.SetImageBitmap(BitmapFactory.DecodeByteArray(existingFavorite.Photo, 0, existingFavorite.Photo.Length));
                }

                txtName.Text = existingFavorite.Title;
                txtGun.Text = existingFavorite.Gun;
                txtOptics.Text = existingFavorite.Optics;
            }

            // Ammunition
            if (!string.IsNullOrEmpty(existingFavorite.AmmunitionId))
            {
                var ammo = Ammunitions.FirstOrDefault(this, m => m.Id == existingFavorite.AmmunitionId);
                if (ammo != null)
                {
                    var ammoVm = new AmmunitionViewModel(ammo, AmmunitionTypes.ToList(this));
                    lblBullet.Text = ammoVm.Name;
                }
                else
                {
                    lblBullet.Text = "";
                }
            }
            //  Bullet
            else if (string.IsNullOrEmpty(existingFavorite.BulletId))
            {
                lblBullet.Text = existingFavorite.CustomBulletName;
            }
            else
            {
                Bullet bullet = null;

                // RunSync waits here for the lookup, so the bullet is set before the label line; a
                // missing bullet leaves the label null through the ?. operator.
                RunSync(async () =>
                {
                    bullet = await Bullets.LookupAsync(existingFavorite.BulletId ?? "");
                });

                lblBullet.Text = bullet?.Name;
            }

            //  Input and output units
            lblInputUnits.Text = UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)existingFavorite.InputUnits);
            lblOutputUnits.Text = UnitOfMeasureHelper.GetDisplayName((UnitOfMeasure)existingFavorite.OutputUnits);
            // Units and results-in labels come from the stored int values cast back to their
            // enums, so they also show defaults for a new favorite.
            lblResultsIn.Text = ResultsInHelper.GetDisplayName((ResultsIn)existingFavorite.ResultsIn);

            //  Standard Favorite
            if(!isFourDof && !existingFavorite.IsFourDof)
            {
                lblBulletTitle.Text = "Bullet/Ammo";
            }

            // Setup change events
            SetupChangeEvents();
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender2, e2) =>
            {
                // With pending changes the dialog decides: Save runs SaveFavorite, which finishes
                // only if validation passes, and Don't Save closes the screen without storing.
                if (unsavedChanges)
                {
                    new AlertDialog.Builder(this)
                        .SetTitle("Unsaved Changes")
                        .SetMessage("You have unsaved changes would you like to save your changes now?")
                        .SetPositiveButton("Save", (sender, e) => { SaveFavorite(); })
                        .SetNegativeButton("Don't Save", (sender, e) => { Finish(); })
                        .Show();
                    return;
                }
                Finish();
            };
        }

        private void SetupGunImageClickEvent()
        {
            llGunImage.Click += delegate (object sender, EventArgs args)
            {
                // Cancel does nothing and leaves the current image in place.
                new AlertDialog.Builder(this)
                    .SetTitle("Add a photo")
                    .SetMessage("Choose a way to add a photo")
                    .SetPositiveButton("Take Photo", (o, e) => { TakePhoto(); })
                    .SetNegativeButton("Pick Photo", (o, e) => { PickPhoto(); })
                    .SetNeutralButton("Cancel", (o, e) => { })
                    .Show();
            };
        }

        private void AddSaveClickEvent()
        {
            btnSave.Click += async (sender, e) =>
            {
                // SaveFavorite is async void and handles its own errors dialog, so the click
                // handler does not await it.
                SaveFavorite();
            };
        }

        private async void SaveFavorite()
        {
            // User id comes from the "SsoUser" JSON setting and is stamped onto the favorite on
            // every save.
            var userId = CrossSettings.Current.GetValueOrDefaultJson<Melvalio.Poco.Models.Users.MyInfoViewModel>("SsoUser", "").Id;

            existingFavorite.Title = txtName.Text;
            existingFavorite.Gun = txtGun.Text;
            existingFavorite.Optics = txtOptics.Text;
            existingFavorite.UserId = userId;
            // The stored photo is kept unless a new one was chosen this session.
            existingFavorite.Photo = selectedRifle ?? existingFavorite.Photo;
            existingFavorite.DateUpdatedUtc = DateTime.UtcNow;

            // Creation time is stamped only in add mode; the update time is refreshed on every
            // save.
            if (string.IsNullOrEmpty(existingFavoriteId))
            {
                existingFavorite.DateCreatedUtc = DateTime.UtcNow;
            }

            // Validation runs against the favorite's input units, so ranges match the units the
            // values are stored in. On failure the errors are shown and the screen stays open with
            // nothing written.
            var result = existingFavorite.Validate((UnitOfMeasure)existingFavorite.InputUnits);
            if (!result.IsValid)
            {
                new AlertDialog.Builder(this)
                    .SetTitle("Error")
                    .SetMessage(result.ErrorsString)
                    .SetPositiveButton("Ok", delegate { })
                    .Show();
                return;
            }

            // An empty Id means the record has never been stored, so it is inserted; otherwise the
            // existing row is updated.
            if (string.IsNullOrEmpty(existingFavorite.Id))
            {
                await Favorites.InsertAsync(existingFavorite);
            }
            else
            {
                await Favorites.UpdateAsync(existingFavorite);
            }

            // Sync runs in the background and Finish does not wait for it, so the screen closes as
            // soon as the local write is done.
            Task.Run(async () =>
            {
                await SyncChanges(false, false);
            });

            Finish();
        }

        public override void OnBackPressed()
        {
            // Routes the hardware back button through the same unsaved-changes prompt as the
            // on-screen back button.
            btnBack.PerformClick();
        }


        private void AddInfoClickEvents()
        {
            btnInputInfo.Click += delegate
            {
                ShowHelp("Input");
            };
            btnOutputInfo.Click += delegate
            {
                ShowHelp("Output");
            };
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Passes permission results to the permissions plugin so pending media permission
            // requests can complete.
            Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private async void TakePhoto()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();
                // Shows a message and stops when the camera is unavailable or taking photos is
                // unsupported; any exception in this method is caught and leaves the current photo
                // unchanged.
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
                {
                    new AlertDialog.Builder(this)
                          .SetTitle("Camera")
                          .SetMessage("Camera Not Available")
                          .SetPositiveButton("Ok", delegate { })
                          .Show();
                    return;
                }
                var file = await AppMedia.TakePhotoAsync(15, 50);
                AddFile(file);
            }
            catch
            {

            }
        }

        private async void PickPhoto()
        {
            try
            {
                await Plugin.Media.CrossMedia.Current.Initialize();
                // Both IsCameraAvailable and IsPickPhotoSupported must be true before the picker
                // is shown; exceptions are caught the same way as in TakePhoto.
                if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable || !Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
                {
                    new AlertDialog.Builder(this)
                          .SetTitle("Photo Library")
                          .SetMessage("Photo Library Not Available")
                          .SetPositiveButton("Ok", delegate { })
                          .Show();
                    return;
                }
                var file = await AppMedia.PickPhotoAsync(15, 50);
                AddFile(file);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies the captured or picked file into memory, shows it and keeps the bytes in
        /// selectedRifle until save. A null file, as when the user cancels, changes nothing.
        /// </summary>
        private void AddFile(MediaFile file)
        {
            if (file == null)
            {
                return;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                file.GetStream().CopyTo(stream);
                selectedRifle = stream.ToArray();

                imgGun.SetImageBitmap(BitmapFactory.DecodeByteArray(selectedRifle, 0, selectedRifle.Length));

                unsavedChanges = true;

                try
                {
                    // The bytes are already held in memory, so the media file on disk is removed;
                    // a failed delete is ignored and the new photo is kept.
                    System.IO.File.Delete(file.Path);
                }
                catch (System.Exception)
                {

                }
            }
        }
    }
}

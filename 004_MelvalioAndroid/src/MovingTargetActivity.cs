/*
 * Lets the user turn moving-target mode on and set a target speed and direction, working in one of
 * two modes chosen by the "IsRangeCard" extra. In range-card mode the values arrive as intent
 * extras and live in the activity's properties while editing. On Save they go back to the caller
 * as result extras. Otherwise each edit is written straight to Preferences, and GetData reloads
 * the properties from there. The speed dial, the direction dial and the direction text box all
 * feed the same TargetSpeed and TargetDirection values, and the labels are refreshed after
 * changes. Speed can also be measured in TargetSpeedActivity (request code 1), and its units
 * picked in an enum selection screen (request code 2).
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Helpers;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using NewRelic.MAUI.Plugin;
using UnitsNet;

namespace Melvalio.Android
{
    [Activity(Label = "MovingTargetActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class MovingTargetActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }


        public Switch swMovingTargetEnable { get; set; }
        public TextView lblTargetSpeed { get; set; }
        public TextView lblTargetDegrees { get; set; }
        public EditText txtTargetDirection { get; set; }

        public RelativeLayout rlTargetDirection { get; set; }
        public RelativeLayout rlTargetSpeed { get; set; }
        public HorizontalDialView hdvTargetSpeed { get; set; }
        public CircleDialView cdTargetDirection { get; set; }

        public TextView lblCDTargetDirection { get; set; }


        public CustomScrollView scrollView1 { get; set; }


        /// <summary>
        /// Working values. In range-card mode these are the only copy until Save returns them;
        /// otherwise GetData overwrites them from Preferences.
        /// </summary>
        public bool MovingTargetsEnabled { get; set; }
        public Melvalio.Shared.UnitOfMeasure TargetSpeedUnits { get; set; }
        public float TargetDirection { get; set; }

        public float Distance { get; set; }
        public float TargetSpeed { get; set; }
        public bool _isRangeCard { get; set; }
        /// <summary>
        /// True until the first GetData call, so only that call copies MovingTargetsEnabled into
        /// the switch and later refreshes leave the user's toggle alone.
        /// </summary>
        public bool firstLoad { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.MovingTargetLayout);
            this.PopulateViewProperties();

            firstLoad = true;

            // Range-card values are read only in this mode; otherwise they keep their defaults
            // until SetupDialView and GetData load them from Preferences.
            _isRangeCard = Intent.GetBooleanExtra("IsRangeCard", false);
            if (_isRangeCard)
            {
                Distance = Intent.GetFloatExtra("Distance", 0);
                MovingTargetsEnabled = Intent.GetBooleanExtra("MovingTargetsEnabled", false);
                // Direction defaults to 90 degrees when the caller sends none, the same default
                // used for the stored preference.
                TargetDirection = Intent.GetFloatExtra("TargetDirection", 90);
                TargetSpeed = Intent.GetFloatExtra("TargetSpeed", 0);
                TargetSpeedUnits = (UnitOfMeasure)Intent.GetIntExtra("TargetSpeedUnits", 0);
            }
            SetupViewBindings();
            // Records an analytics custom event carrying the Id of the user read from the
            // "SsoUser" preference.
            CrossNewRelic.Current.RecordCustomEvent("UserAction", "Used Moving Target", new System.Collections.Generic.Dictionary<string, object>
            { {"UserId", PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser","").Id } });
        }

        /// <summary>
        /// Order matters: SetupDialView loads the direction before the dial is drawn, and GetData
        /// must run before SetDialUnits so the dial gets the loaded speed and units.
        /// </summary>
        private void SetupViewBindings()
        {
            AddBackClick();
            AddTargetSpeedClick();
            SetupDialView();
            AddDialScroll();
            GetData();
            SetDialUnits();
            AddUnitClick();
            AddEditAngleText();
            AddSaveClick();
        }

        /// <summary>
        /// The speed dial holds items 0 to 500 that stand for tenths, so it spans 0 to 50 MPH or
        /// m/s. SetSelection multiplies the speed by 10 to find the item, e.g. a speed of 2.5
        /// selects item 25.
        /// </summary>
        private void SetDialUnits()
        {

            hdvTargetSpeed.IsTargetSpeed = true;
            hdvTargetSpeed.CustomDisplayText = (item) => {
                return (item / 10).ToString();
            };

            hdvTargetSpeed.SetValues("SPEED", TargetSpeedUnits == UnitOfMeasure.English ? "MPH" : "m/s", Enumerable.Range(0, 501).Select(m => (float)m).ToList());
            hdvTargetSpeed.SetDisabled(false);
            hdvTargetSpeed.SetSelection(10 * TargetSpeed, true);

        }

        /// <summary>
        /// Tapping the dial's units label opens the enum selection screen with the speed unit
        /// choices; the pick comes back with request code 2.
        /// </summary>
        private void AddUnitClick()
        {


            hdvTargetSpeed.FindViewById<TextView>(Resource.Id.lblUnits).Click += (sender, e) => {
                Intent intent = new Intent(this, typeof(Melvalio.Android.Activities.EnumSelection.EnumSelectionActivity));
                intent.PutExtra("Values", Newtonsoft.Json.JsonConvert.SerializeObject(MovingTargetUnitsHelper.SpeedUnits()));
                this.StartActivityForResult(intent, 2);
            };

        }

        /// <summary>
        /// Turns the dial item back into a speed by dividing by 10, e.g. item 37 gives 3.7. It
        /// stores the speed for the current mode, then calls GetData so the speed label follows.
        /// </summary>
        private void AddDialScroll()
        {
            hdvTargetSpeed.ItemSelected += (sender, e) =>
             {
                 if (_isRangeCard)
                 {
                     TargetSpeed = (float)e / 10;
                 }
                 else
                 {
                     Preferences.Set("TargetSpeed", (float)e / 10);
                 }
                 GetData();
             };
        }

        private void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }

        /// <summary>
        /// Sends the current distance, speed and units to TargetSpeedActivity; its result comes
        /// back with request code 1.
        /// </summary>
        private void AddTargetSpeedClick()
        {

            rlTargetSpeed.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(TargetSpeedActivity));

                intent.PutExtra("TargetDistance", Distance);
                intent.PutExtra("TargetSpeed", TargetSpeed);
                intent.PutExtra("TargetSpeedUnits", (int)TargetSpeedUnits);

                StartActivityForResult(intent, 1);
            };
        }

        /// <summary>
        /// Typed directions are rounded and capped: 365 becomes 359 and is written back into the
        /// box. That write fires this handler again with 359, which passes the cap.
        /// </summary>
        private void AddEditAngleText()
        {
            txtTargetDirection.AfterTextChanged += (sender, e) => {
                new Helpers.EditTextDecimalHelper().AdjustDecimalIfNecessary(sender as EditText, true);
                if (float.TryParse(txtTargetDirection.Text, out float parsedAngle))
                {
                    var parsedInt = (float)Math.Round(parsedAngle);
                    if (parsedInt >= 360)
                    {
                        parsedInt = 359;
                        txtTargetDirection.Text = parsedInt.ToString("0");
                    }

                    lblCDTargetDirection.Text = parsedInt.ToString("0°");

                    // The dial's AngleChanged handler writes into this text box, so the dial is
                    // set through the method named to skip that event.
                    cdTargetDirection.SetAngleWithoutInvokingChange(parsedInt);

                    if (_isRangeCard)
                    {
                        TargetDirection = parsedInt;
                    }
                    else
                    {
                        Preferences.Set("TargetDirection", parsedInt);
                    }
                }
            };
        }

        /// <summary>
        /// In Preferences mode the stored direction (default 90) is read here, because this runs
        /// before GetData.
        /// </summary>
        private void SetupDialView()
        {
            cdTargetDirection.SetScrollView(scrollView1);
            cdTargetDirection.SetNewBackgroundResource(Resource.Mipmap.gun_degree_background);
            cdTargetDirection.SetPointerResource(Resource.Mipmap.gun_degree_pointer);

            if (!_isRangeCard)
            {
                TargetDirection = Preferences.Get("TargetDirection", 90f);
            }

            cdTargetDirection.SetAngle(TargetDirection);

            // Dial moves are rounded to whole degrees, e.g. 47.6 becomes 48, and copied to both
            // the label and the text box.
            cdTargetDirection.AngleChanged += (sender, angle) =>
            {
                angle = (float)Math.Round(angle);
                lblCDTargetDirection.Text = angle.ToString("0°");
                txtTargetDirection.Text = angle.ToString("0");

                if (_isRangeCard)
                {
                    TargetDirection = angle;
                }
                else
                {
                    Preferences.Set("TargetDirection", angle);
                }
            };

            lblCDTargetDirection.Text = TargetDirection.ToString("0°");
        }

        /// <summary>
        /// Range-card mode returns every value as result extras. Preferences mode saves only the
        /// switch, because speed, direction and units were already stored as they changed.
        /// </summary>
        private void AddSaveClick()
        {
            btnSave.Click += (sender, args) =>
            {

                if (_isRangeCard)
                {
                    Intent intent = new Intent();
                    intent.PutExtra("TargetSpeed", TargetSpeed);


                    intent.PutExtra("TargetSpeedUnits", (int)TargetSpeedUnits);

                    intent.PutExtra("TargetDirection", TargetDirection);
                    intent.PutExtra("MovingTargetsEnabled", swMovingTargetEnable.Checked);

                    SetResult(Result.Ok, intent);
                }
                else
                {
                    Preferences.Set("MovingTargetsEnabled", swMovingTargetEnable.Checked);
                    SetResult(Result.Ok);
                }

                Finish();
            };
        }

        /// <summary>
        /// Refreshes the shown values. In Preferences mode it first reloads all four settings,
        /// defaulting to English units, 90 degrees and a speed of 0.
        /// </summary>
        private void GetData()
        {

            if (!_isRangeCard)
            {

                MovingTargetsEnabled = Preferences.Get("MovingTargetsEnabled", false);
                TargetSpeedUnits = (UnitOfMeasure)Preferences.Get("TargetSpeedUnits", (int)UnitOfMeasure.English);
                TargetDirection = Preferences.Get("TargetDirection", 90f);
                TargetSpeed = Preferences.Get("TargetSpeed", 0f);
            }

            if (firstLoad)
            {
                swMovingTargetEnable.Checked = MovingTargetsEnabled;
            }
            var stringUnit = LocalSettings.GetMphOrMpsFromUnits(TargetSpeedUnits);
            // Speed is shown with two decimals followed by the unit text, e.g. 3.7 becomes "3.70".
            lblTargetSpeed.Text = TargetSpeed.ToString("0.00") + " " + stringUnit;
            txtTargetDirection.Text = TargetDirection.ToString("0");
            firstLoad = false;
        }

        /// <summary>
        /// Results are applied only when the child returned Ok; a cancelled child leaves every
        /// value as it was.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == 1) // target speed
                {
                    if (_isRangeCard)
                    {
                        TargetSpeed = data.GetFloatExtra("TargetSpeed", 0);
                        UnitOfMeasure units = (UnitOfMeasure)data.GetIntExtra("TargetSpeedUnits", (int)UnitOfMeasure.English);
                        TargetSpeedUnits = units;
                    }
                    else
                    {
                        Microsoft.Maui.Storage.Preferences.Set("TargetSpeed", data.GetFloatExtra("TargetSpeed", 0));

                        var units = data.GetIntExtra("TargetSpeedUnits", (int)UnitOfMeasure.English);
                        Microsoft.Maui.Storage.Preferences.Set("TargetSpeedUnits", units);
                    }
                }
                if (requestCode == 2)
                {
                    // A selection Value of 0 means English; any other value is treated as Metric.
                    var unit = Newtonsoft.Json.JsonConvert.DeserializeObject<Melvalio.Shared.Helpers.EnumValue>(data.GetStringExtra("Result"));
                    UnitOfMeasure units = unit.Value == 0 ? UnitOfMeasure.English : UnitOfMeasure.Metric;
                    if (_isRangeCard)
                    {
                        TargetSpeedUnits = units;
                    }
                    else
                    {
                        Microsoft.Maui.Storage.Preferences.Set("TargetSpeedUnits", (int)units);
                    }
                }
                // After either result the labels are refreshed, the speed dial moves to the new
                // speed, and its unit label is reset to match.
                GetData();
                hdvTargetSpeed.SetSelection(10 * TargetSpeed, true);
                hdvTargetSpeed.lblUnits.Text = TargetSpeedUnits == UnitOfMeasure.English ? "MPH" : "m/s";
            }
        }
    }
}

/*
 * Lets the user pick a wind direction on a circular dial and stores it in the "WindDirection"
 * setting. SetupViewBindings sizes the dial as a square and relabels the compass marks when the
 * "DialAngleUnits" setting selects hours and minutes. It also updates the angle label while the
 * dial turns and starts the dial at the stored value. Round snaps angles to the step of the
 * current unit, both for the label and before saving.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Plugin.Settings;
using Melvalio.Shared;
using Android.Views;
using Android.Content.PM;

namespace Melvalio.Android
{
    [Activity(Label = "WindDirectionActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class WindDirectionActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public TextView lblAngle { get; set; }
        public CircleDialView cdDirection { get; set; }
        public TextView lblUnitsTop { get; set; }
        public TextView lblUnitsBottom { get; set; }
        public TextView lblUnitsLeft { get; set; }
        public TextView lblUnitsRight { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_wind_direction);
            this.PopulateViewProperties();
            this.SetupViewBindings();
        }

        // Use this method to setup bindings to views and any event handlers
        public void SetupViewBindings()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
                
            btnSave.Click += (sender, e) =>
            {
                // The saved value is already snapped by Round, so reopening the screen shows the
                // same angle that the label showed.
                CrossSettings.Current.AddOrUpdateValue("WindDirection", Round(cdDirection.Angle));
                Finish();
            };

            // A missing setting reads as 0, which is cast to DialAngleUnit, and the labels are
            // changed only for HoursMinutes.
            var unitSetting = (DialAngleUnit) CrossSettings.Current.TryGetValueOrDefault("DialAngleUnits", 0);
            if (unitSetting == DialAngleUnit.HoursMinutes)
            {
                lblUnitsTop.Text = "12:00";
                lblUnitsRight.Text = "3:00";
                lblUnitsBottom.Text = "6:00";
                lblUnitsLeft.Text = "9:00";
            }

            var frameParams = cdDirection.LayoutParameters as RelativeLayout.LayoutParams;
            // Keeps 320 density units of height for the other controls, then caps the size at the
            // screen width minus 90 units; with density 2, a 1920 height and a 1080 width, this
            // gives min(1280, 900) = 900.
            var height = (int)(ScreenHeight - 320f * Density);
            height = (int)Math.Min(height, ScreenWidth - (Density * 90f));
            frameParams.Height = height;
            // Width is set equal to height so the dial stays square.
            frameParams.Width = frameParams.Height;

            cdDirection.AngleChanged += (sender, e) =>
            {
                if (unitSetting == DialAngleUnit.Degrees)
                {
                    // "##0" drops decimals, so 7.6 is displayed as "8°".
                    lblAngle.Text = e.ToString("##0") + "°";
                }
                else
                {
                    lblAngle.Text = DialAngleUnitHelper.FromDegreesToHoursMinute(Round(e));
                }
            };
            // The handler is subscribed before SetAngle, so any change event that SetAngle raises
            // fills in the label at startup.
            cdDirection.SetAngle(CrossSettings.Current.TryGetValueOrDefault("WindDirection", 0f));
        }
        
        public float Round (float value)
        {
            var unitSetting = (DialAngleUnit)CrossSettings.Current.TryGetValueOrDefault("DialAngleUnits", 0);
            if (unitSetting == DialAngleUnit.Degrees)
            {
                // Snaps to the nearest half degree: 12.3 becomes 24.6, rounds to 25, and returns
                // 12.5. Exact midpoints follow Math.Round's default round-half-to-even rule, so
                // 12.25 gives 24.5, rounds to 24, and returns 12.0.
                return ((float)Math.Round(value * 2)) / 2f;
            }
            else
            {
                // In hours-and-minutes mode, the angle snaps to a multiple of 30 degrees, which is
                // one clock hour. For 47 the remainder is 17, which rounds up to 60; for 14 it
                // rounds down to 0; and a remainder of exactly 15 rounds up.
                var rem = value % 30f;
                if (rem < 15f)
                {
                    value = (int)(value - rem);
                }
                else
                {
                    value = (int)(value + (30f - rem));
                }
                return value;
            }
        }
    }
}

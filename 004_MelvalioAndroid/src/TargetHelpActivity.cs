/*
 * Shows a static help screen that explains each field of the target speed calculator, with a back
 * button that closes it. SetText fills four labels from HTML strings, each starting with the
 * field's name in bold.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Text;

namespace Melvalio.Android
{

    [Activity(Label = "TargetHelpActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class TargetHelpActivity : BaseActivity
    {
        // Controls
        public ImageButton btnBack { get; set; }
        public TextView lblMoverSpeed { get; set; }
        public TextView lblDistanceTraveled { get; set; }
        public TextView lblTargetDistance { get; set; }
        public TextView lblTimerStartStop { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.TargetHelpLayout);
            this.PopulateViewProperties();

            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            AddBackClick();

            SetText();
        }

        /// <summary>
        /// Back only closes this screen and returns no result.
        /// </summary>
        private void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }
        /// <summary>
        /// HtmlCompat.FromHtml with flag 0 uses the legacy parsing mode. It turns the &lt;b&gt;
        /// tags into bold spans before each label is set as normal text.
        /// </summary>
        void SetText()
        {
            lblMoverSpeed.SetText(HtmlCompat.FromHtml("<b>Calculated Mover Speed:</b> Moving Target speed result from calculation (MPH, m/s, Mrad/S, MOA/S)", 0), TextView.BufferType.Normal);
            lblDistanceTraveled.SetText(HtmlCompat.FromHtml("<b>Distance traveled:</b> Input how far the target travels in the timer start/stop time (MRAD, MOA)", 0), TextView.BufferType.Normal);
            lblTargetDistance.SetText(HtmlCompat.FromHtml("<b>Target Distance:</b> How far the moving target is from the shooter (Yards, Meters)", 0), TextView.BufferType.Normal);
            lblTimerStartStop.SetText(HtmlCompat.FromHtml("<b>Timer Start/Stop:</b> Use the button to start and stop a stopwatch. Stopwatch time will be used to calculate mover speed", 0), TextView.BufferType.Normal);

        }
    }
}

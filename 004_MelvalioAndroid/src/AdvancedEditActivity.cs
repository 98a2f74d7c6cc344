/*
 * Screen for editing advanced settings: earth effects, temperature effects, the sensitivity factor
 * and the baseline temperature. OnCreate reads the optional "FavoriteId" extra, then
 * SetupViewBindings looks up the matching favorite, fills the controls from CrossSettings and
 * attaches the handlers. The sensitivity factor is picked in ListSelectionActivity under request
 * code 1, and OnActivityResult copies the returned name into its label. Save writes every control
 * back to CrossSettings, writes the earth-effects flag to LocalSettings when a favorite id is
 * present, and returns Result.Ok. OnResume rereads the azimuth and latitude labels from the
 * settings that the two child screens write.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Shared;
using Plugin.Settings;

namespace Melvalio.Android
{
    [Activity(Label = "AdvancedEditActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AdvancedEditActivity : BaseActivity
    {
        /// <summary>
        /// Taken from the intent extra and may be null or empty; in that case Save skips the
        /// LocalSettings write.
        /// </summary>
        string favoriteId;
        /// <summary>
        /// Null when no favorite has the id, and the units for the baseline default then come from
        /// the global "InputUnits" setting.
        /// </summary>
        Shared.Favorite favorite;

        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public Switch swEarthEffects { get; set; }
        public Switch swTempeatureSensitivityFactor { get; set; }
        public RelativeLayout rlSensitivityFactor { get; set; }
        public RelativeLayout rlBaselineTemperature { get; set; }
        public TextView lblSensitivityFactor { get; set; }
        public EditText txtBaselineTemperature { get; set; }
        public TextView lblEarthLatitude { get; set; }
        public TextView lblAzimuthOfFire { get; set; }
        public RelativeLayout rlAzimuthOfFire { get; set; }
        public RelativeLayout rlEarthLatitude { get; set; }
        public ImageButton btnBaselineTemperatureInfo { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_advanced_edit);

            // SetupViewBindings uses the view properties and favoriteId, so both steps must run
            // before it.
            this.PopulateViewProperties();
            favoriteId = Intent.GetStringExtra("FavoriteId");

            SetupViewBindings();
        }

        void SetupViewBindings()
        {
            favorite = Favorites.FirstOrDefault(this, x => x.Id == favoriteId);

            btnBack.Click += delegate { Finish(); };
            // No FavoriteId extra is passed here, so that screen's favoriteId is null and it only
            // updates the shared "AzimuthOfFire" setting, which OnResume reads back.
            rlAzimuthOfFire.Click += delegate
            {
                StartActivity(typeof(AzimuthOfFireActivity));
            };
            rlEarthLatitude.Click += delegate
            {
                var intent = new Intent(this, typeof(EarthLatitudeActivity));
                intent.PutExtra("FavoriteId", favoriteId);
                StartActivity(intent);
            };

            // Missing keys fall back to false, so both switches start off on a fresh install.
            swEarthEffects.Checked = CrossSettings.Current.TryGetValueOrDefault("EarthEffects", false);
            swTempeatureSensitivityFactor.Checked = CrossSettings.Current.TryGetValueOrDefault("TemperatureEffects", false);
            float customValue = CrossSettings.Current.TryGetValueOrDefault("SensitivityFactor", 1f);
            // The label holds either the name of a listed factor or custom numeric text; Save
            // resolves it back to a number.
            lblSensitivityFactor.Text = CrossSettings.Current.TryGetValueOrDefault("SensitivityFactorName", "");
            rlSensitivityFactor.Click += delegate(object sender, EventArgs args)
            {
                var intent = new Intent(this, typeof(ListSelectionActivity));
                string selected = lblSensitivityFactor.Text;
                // Entries whose Value is -1 get the sort key "ZZZZZZZZZ" so they sort after the
                // named ones; for example "High", "Low" and a -1 entry give High, Low, then the -1
                // entry.
                var items = SensitivityFactors.ToList(this).OrderBy(m => m.Value == -1 ? "ZZZZZZZZZ" : m.Name);
                // Custom text such as "1.3" matches no name, so index is null and "Custom" is sent
                // as the selected option, with the raw text sent separately.
                var index = items.FirstOrDefault(m => m.Name == selected);
                intent.PutExtra("Option", index?.Name ?? "Custom");
                intent.PutExtra("Custom", selected);
                intent.PutExtra("Options", items.Select(m => m.Name).ToArray());
                // Request code 1 is the only code that OnActivityResult accepts.
                StartActivityForResult(intent, 1);
            };

            // The favorite's own InputUnits take precedence over the global setting; the stored
            // int is cast to UnitOfMeasure.
            var units = (UnitOfMeasure)(favorite != null ? favorite.InputUnits : CrossSettings.Current.TryGetValueOrDefault("InputUnits", 0));
            // A stored baseline wins; only when none is stored does the unit-specific default
            // apply.
            txtBaselineTemperature.Text = CrossSettings.Current.TryGetValueOrDefault("BaselineTemperature", InputNames.BaselineTemperatureDefault(units)).ToString();
            btnBaselineTemperatureInfo.Click += delegate(object sender, EventArgs args)
            {
                ShowHelp("BaselineTemperature");
            };
            btnSave.Click += (sender, args) =>
            {
                float temp;
                // Empty or unparseable text leaves the stored baseline unchanged and shows no
                // error.
                if (!string.IsNullOrEmpty(txtBaselineTemperature.Text) && float.TryParse(txtBaselineTemperature.Text, out temp))
                {
                    CrossSettings.Current.AddOrUpdateValue("BaselineTemperature", temp);
                }
                // The HUD earth-effects flag is only written when this screen was opened for a
                // favorite.
                if (!string.IsNullOrEmpty(favoriteId))
                {
                    LocalSettings.SaveHudEarthBasedEffects(swEarthEffects.Checked);
                }
                CrossSettings.Current.AddOrUpdateValue("TemperatureEffects", swTempeatureSensitivityFactor.Checked);
                CrossSettings.Current.AddOrUpdateValue("EarthEffects", swEarthEffects.Checked);
                CrossSettings.Current.AddOrUpdateValue("SensitivityFactorName", lblSensitivityFactor.Text);


                // The label is copied into a local so the lambda below captures a fixed string.
                string sensitivityFactorText = lblSensitivityFactor.Text;
                var sensitivityFactor = SensitivityFactors.FirstOrDefault(this, m => m.Name == sensitivityFactorText);
                // A listed name yields its Value; otherwise the text is parsed as a decimal, for
                // example "1.25" gives 1.25 and empty text gives 0. Text that is neither a listed
                // name nor a number makes decimal.Parse throw FormatException.
                decimal factor = sensitivityFactor == null ? decimal.Parse(string.IsNullOrEmpty(sensitivityFactorText) ? "0" : sensitivityFactorText) : sensitivityFactor.Value;
                CrossSettings.Current.AddOrUpdateValue("SensitivityFactor", (float)factor);
                SetResult(Result.Ok);
                Finish();
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs each time the user comes back from the azimuth or latitude screen, both of
            // which write these keys.
            lblAzimuthOfFire.Text = CrossSettings.Current.TryGetValueOrDefault("AzimuthOfFire", 0f).ToString();
            lblEarthLatitude.Text = CrossSettings.Current.TryGetValueOrDefault("Latitude", 0f).ToString();
        }

        /// <summary>
        /// True when y lies strictly within 1e-7 of x; for example x = 1 and y = 1.00000005 gives
        /// true, and y = 1.000001 gives false.
        /// </summary>
        bool CompareDouble(double x, double y)
        {
            double epsilon = 0.0000001;
            return (y < x + epsilon) && (y > x - epsilon);
        }

        void ShowHelp(string name)
        {
            // Title and body are looked up by the same key in HelpHelper.
            string content = Shared.HelpHelper.Descriptions[name];
            string title = Shared.HelpHelper.Titles[name];
            var helpFragment = new InputHelpFragment();
            helpFragment.Arguments = new Bundle();
            helpFragment.Arguments.PutString("Title", title);
            helpFragment.Arguments.PutString("Body", content);
            var ft = FragmentManager.BeginTransaction();
            // Add rather than Replace places the help fragment on top of whatever content_frame
            // already holds, under the tag "Help".
            ft.Add(Resource.Id.content_frame, helpFragment, "Help");
            ft.Commit();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Cancelled results and other request codes leave the label unchanged.
            if (resultCode == Result.Ok && requestCode == 1)
            {
                string result = data.GetStringExtra("Option");
                lblSensitivityFactor.Text = result;
            }
        }
    }
}

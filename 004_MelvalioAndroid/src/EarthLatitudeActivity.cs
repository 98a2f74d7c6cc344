/*
 * Sets the latitude either by typing or from a GPS fix. The switch state is stored as "UseGps",
 * and every toggle runs SetManualLatitudeUI. With GPS on, that method greys out the field and
 * fetches a position; with GPS off, it re-enables the field and restores the stored value. Each
 * text change is parsed and stored as "Latitude", and also in LocalSettings when a favorite id is
 * present. A GPS fix written into the field also passes through that text handler.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Settings;

namespace Melvalio.Android
{
    [Activity(Label = "EarthLatitudeActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EarthLatitudeActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Switch swUseGps { get; set; }
        public EditText txtLatitude { get; set; }
        public TextView lblLatitudeTitle { get; set; }

        /// <summary>
        /// Read from the intent extra; a null or empty value means SaveValue skips the HUD
        /// settings.
        /// </summary>
        string favoriteId { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_earth_latitude);

            this.PopulateViewProperties();
            favoriteId = Intent.GetStringExtra("FavoriteId");

            SetupViewBindings();
        }

        void SetupViewBindings()
        {
            btnBack.Click += delegate { Finish(); };
            swUseGps.Checked = CrossSettings.Current.TryGetValueOrDefault("UseGps", false);
            // Storing the flag before calling SetManualLatitudeUI keeps the setting in step with
            // the UI, including when the catch block turns the switch off.
            swUseGps.CheckedChange += delegate
            {
                CrossSettings.Current.AddOrUpdateValue("UseGps", swUseGps.Checked);
                SetManualLatitudeUI();
            };
            // Attached before the initial Text assignment below, so loading the stored value saves
            // it again. Empty text is saved as 0, and partial input such as "-" fails to parse and
            // is ignored.
            txtLatitude.TextChanged += (object sender, TextChangedEventArgs e) =>
            {
                string text = string.IsNullOrEmpty(txtLatitude.Text) ? "0" : txtLatitude.Text;
                var latitude = 0f;
                if (float.TryParse(text, out latitude))
                {
                    SaveValue(latitude);
                    CrossSettings.Current.AddOrUpdateValue("Latitude", latitude);
                }
            };
            txtLatitude.Text = CrossSettings.Current.TryGetValueOrDefault("Latitude", 0f).ToString();
            // Applies the stored switch state; if GPS was on, a new fix is requested right away.
            SetManualLatitudeUI();
        }

        /// <summary>
        /// Async void: any failure in the fetch is handled inside the catch, because no caller
        /// awaits this method.
        /// </summary>
        async void SetManualLatitudeUI()
        {
            if (swUseGps.Checked)
            {
                lblLatitudeTitle.SetTextColor(new Color(187, 187, 189));
                txtLatitude.SetTextColor(new Color(187, 187, 189));
                txtLatitude.Enabled = false;
                try
                {
                    var locator = CrossGeolocator.Current;
                    var available = locator.IsGeolocationAvailable;
                    // Waits up to 20 seconds for a fix; a timeout or a refused request lands in
                    // the catch block.
                    var position = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(20000));
                    // Checked again after the await because the user may have switched GPS off
                    // while waiting, and a late fix must then be dropped.
                    if (swUseGps.Checked)
                    {
                        // Setting Text also fires TextChanged, so the fix is parsed and saved
                        // there as well as by the two calls below.
                        txtLatitude.Text = ((float)position.Latitude).ToString();
                        SaveValue((float)position.Latitude);
                        CrossSettings.Current.AddOrUpdateValue("Latitude", (float)position.Latitude);
                    }
                }
                catch (Exception)
                {
                    // Unchecking fires CheckedChange, which stores "UseGps" as false and reruns
                    // this method along the manual branch.
                    swUseGps.Checked = false;
                    // The activity may have closed during the await, so no dialog is shown in that
                    // case.
                    if (IsFinishing || IsDestroyed)
                        return;
                    new AlertDialog.Builder(this)
                                    .SetTitle("Failed")
                                    .SetMessage("Failed to get GPS location")
                                    .SetPositiveButton("Ok", (sender, args) =>
                                    {
                                    }).Show();
                }
            }
            else
            {
                txtLatitude.Enabled = true;
                lblLatitudeTitle.SetTextColor(new Color(97, 97, 99));
                txtLatitude.SetTextColor(new Color(97, 97, 99));
                txtLatitude.Text = CrossSettings.Current.TryGetValueOrDefault("Latitude", 0f).ToString();
                // Places the cursor after the restored value so typing appends to it.
                txtLatitude.SetSelection(txtLatitude.Text.Length);
            }
        }


        void SaveValue(float value)
        {
            if (!string.IsNullOrEmpty(favoriteId))
            {
                LocalSettings.SaveHudEarthLatitude(value);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // Forwards the results to the Permissions plugin without calling the base
            // implementation.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}

/*
 * Shows and edits app-wide settings kept in CrossSettings: the results unit, the dial angle unit,
 * the wind unit and the auto-sync switch, along with the last sync time and the app version. Each
 * unit row opens ListSelectionActivity with the current display name under "Option" and the
 * choices under "Options", using request codes 3, 4 and 5. OnActivityResult maps the returned
 * display name back to its enum value and stores it as an int. Units are stored under "ResultsIn",
 * "DialAngleUnits" and "WindUnits", and read with a default of 0 when missing. The Sync Now button
 * pushes local changes, pulls each data table in turn, and then refreshes the last-sync label.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Android.Extensions;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Melvalio.Android.Fragments
{
    public class SettingsFragment : BaseFragment
    {
        public ImageButton btnMenu { get; set; }
        public TextView lblResultsIn { get; set; }
        public RelativeLayout rlResultsIn { get; set; }
        /// <summary>
        /// Holds display names in enum order. It is sent as the "Options" array, and the chosen
        /// name is converted back with ResultsInHelper.FromDisplayName.
        /// </summary>
        List<string> resultsIn;
        public TextView lblLastSync { get; set; }
        public Button btnSyncNow { get; set; }
        public TextView lblVersion { get; set; }
        public Switch swAutoSync { get; set; }
        public TextView lblDialAngleUnits { get; set; }
        public RelativeLayout rlDialAngleUnits { get; set; }
        List<string> dialUnits;
        public RelativeLayout rlWindUnits { get; set; }
        public TextView lblWindUnit { get; set; }
        List<string> windUnits;

        /// <summary>
        /// The three option lists are built once for each fragment instance, so a picker opened
        /// later reuses them.
        /// </summary>
        public SettingsFragment()
        {
            resultsIn = new List<string>
            {
                ResultsInHelper.GetDisplayName(ResultsIn.MOA),
                ResultsInHelper.GetDisplayName(ResultsIn.MRADS),
                ResultsInHelper.GetDisplayName(ResultsIn.Inches)
            };

            dialUnits = new List<string>
            {
                DialAngleUnitHelper.GetDisplayName(DialAngleUnit.Degrees),
                DialAngleUnitHelper.GetDisplayName(DialAngleUnit.HoursMinutes)
            };
            windUnits = new List<string>
            {
                WindUnitsHelper.GetDisplayName(WindUnits.MetersPerSecond),
                WindUnitsHelper.GetDisplayName(WindUnits.KilometersPerHour)
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.FragmentSettings, null);
            this.PopulateViewProperties(view);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            btnMenu.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
            };
            // Converts the stored int to DialAngleUnit, where a missing key reads as 0.
            lblDialAngleUnits.Text = DialAngleUnitHelper.GetDisplayName((DialAngleUnit)CrossSettings.Current.TryGetValueOrDefault("DialAngleUnits", 0));
            

            // Request code 3 marks this picker's result in OnActivityResult, and the current
            // choice is sent so it can be shown as the selected option.
            rlResultsIn.Click += (sender, args) =>
            {
                Intent intent = new Intent(Activity, typeof(ListSelectionActivity));
                intent.PutExtra("Option", ResultsInHelper.GetDisplayName((ResultsIn)CrossSettings.Current.TryGetValueOrDefault("ResultsIn", 0)));
                intent.PutExtra("Options", resultsIn.ToArray());
                StartActivityForResult(intent, 3);
            };

            // Request code 4 marks the dial-angle picker.
            rlDialAngleUnits.Click += (sender, args) =>
            {
                Intent intent = new Intent(Activity, typeof(ListSelectionActivity));
                intent.PutExtra("Option", DialAngleUnitHelper.GetDisplayName((DialAngleUnit)CrossSettings.Current.TryGetValueOrDefault("DialAngleUnits", 0)));
                intent.PutExtra("Options", dialUnits.ToArray());
                StartActivityForResult(intent, 4);
            };
            // Shows VersionName from the installed package's info.
            lblVersion.Text = "Version " + Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;

            // Shows the progress dialog, pushes local changes, and then awaits each pull one after
            // another. The last-sync label is refreshed, and the dialog hidden, only after every
            // pull has finished.
            btnSyncNow.Click += async (sender, e) =>
            {
                ParentActivity.ShowProgressDialog(true);
                await ParentActivity.SyncChanges(false, true);
                await BaseActivity.Favorites.PullAsync(true);
                await BaseActivity.Bullets.PullAsync(true);
                await BaseActivity.CalculationResults.PullAsync(true);
                await BaseActivity.BoreDiameters.PullAsync(true);
                await BaseActivity.CalculationResults.PullAsync(true);
                await BaseActivity.ResultPhotos.PullAsync(true);
                await BaseActivity.PushNotifications.PullAsync(true);
                await BaseActivity.UserPushNotifications.PullAsync(true);
                await BaseActivity.SensitivityFactors.PullAsync(true);
                await BaseActivity.Ammunitions.PullAsync(true);
                await BaseActivity.AmmunitionTypes.PullAsync(true);
                await BaseActivity.Categories.PullAsync(true);
                await BaseActivity.Cartridges.PullAsync(true);
                SetAutoSyncView();
                ParentActivity.HideProgressDialog();
            };
            // Auto-sync defaults to on when no value is stored.
            swAutoSync.Checked = CrossSettings.Current.TryGetValueOrDefault("AutoSync", true);
            // Each toggle is saved to settings immediately.
            swAutoSync.CheckedChange += (sender, args) =>
            {
                CrossSettings.Current.AddOrUpdateValue("AutoSync", swAutoSync.Checked);
            };

            lblResultsIn.Text = ResultsInHelper.GetDisplayName((ResultsIn)CrossSettings.Current.GetValueOrDefault("ResultsIn", 0));

            // SetupWindUnits both wires the wind row's click and sets its label.
            SetAutoSyncView();
            SetupWindUnits();
        }

        /// <summary>
        /// Refreshes the last-sync label on every resume, because LastSync can change while this
        /// fragment is paused.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            SetAutoSyncView();
        }

        /// <summary>
        /// "LastSync" is stored as a string. An empty or missing value shows "never". Otherwise the
        /// string is parsed, converted to local time, and shown as the day, full month name and
        /// year, then the 24-hour time after "@".
        /// </summary>
        public void SetAutoSyncView()
        {
            lblLastSync.Text = "Last sync: ";
            var lastSync = CrossSettings.Current.TryGetValueOrDefault("LastSync", "");
            if (string.IsNullOrEmpty(lastSync))
            {
                lblLastSync.Text += "never";
            }
            else
            {
                // DateTime.Parse throws if the stored string is not a recognisable date.
                lblLastSync.Text += DateTime.Parse(lastSync).ToLocalTime().ToString("dd MMMM yyyy @ HH:mm");
            }
        }

        /// <summary>
        /// Request code 5 marks the wind-unit picker in OnActivityResult.
        /// </summary>
        void SetupWindUnits()
        {
            rlWindUnits.Click += (sender, e) =>
            {
                Intent intent = new Intent(Activity, typeof(ListSelectionActivity));
                intent.PutExtra("Option", WindUnitsHelper.GetDisplayName((WindUnits)CrossSettings.Current.TryGetValueOrDefault("WindUnits", 0)));
                intent.PutExtra("Options", windUnits.ToArray());
                StartActivityForResult(intent, 5);
            };
            lblWindUnit.Text = WindUnitsHelper.GetDisplayName((WindUnits)CrossSettings.Current.TryGetValueOrDefault("WindUnits", 0));
        }

        /// <summary>
        /// Only results returned with Ok are applied, so a cancelled picker leaves the settings
        /// unchanged. Each request code reads the chosen display name, stores its enum value as an
        /// int, and shows that name on the matching label.
        /// </summary>
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == 3)
                {
                    string value = data.GetStringExtra("Option");
                    // Stores the enum's int value, matching how the setting is read back with a
                    // cast elsewhere in this class.
                    CrossSettings.Current.AddOrUpdateValue("ResultsIn", (int)ResultsInHelper.FromDisplayName(value));
                    lblResultsIn.Text = value;
                }
                else if (requestCode == 4)
                {
                    var value = data.GetStringExtra("Option");
                    var dialAngleUnit = DialAngleUnitHelper.FromDisplayName(value);
                    CrossSettings.Current.AddOrUpdateValue("DialAngleUnits", (int)dialAngleUnit);
                    lblDialAngleUnits.Text = value;

                }
                else if(requestCode == 5)
                {
                    var value = data.GetStringExtra("Option");
                    var windUnits = WindUnitsHelper.FromDisplayName(value);
                    CrossSettings.Current.AddOrUpdateValue("WindUnits", (int)windUnits);
                    lblWindUnit.Text = value;
                }
            }
        }
    }
}

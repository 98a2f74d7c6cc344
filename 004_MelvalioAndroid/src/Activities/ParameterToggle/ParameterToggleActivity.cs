/*
 * Lists the parameters of a connected Bluetooth LE device, each with an on/off switch and a live
 * value, and lets the user disconnect. The device is found among the adapter's connected devices
 * by the DeviceId extra, and GetData rebuilds the row items from it. While the activity is resumed
 * it listens to BleHelper.Current.ValuesUpdated, so each incoming update reruns GetData on the UI
 * thread. Flipping a switch stores the choice in CrossSettings under the item's EnabledKey.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using Plugin.BLE;
using Plugin.Settings;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.BLE.Abstractions.Contracts;
using Java.Lang;

namespace Melvalio.Android.Activities.ParameterToggle
{
    [Activity(Label = "ParameterToggleActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ParameterToggleActivity : BaseActivity
    {
        ImageButton btnBack { get; set; }
        ListView lvParameters { get; set; }
        Button btnDisconnect { get; set; }

        CustomListAdapter<ParameterToggleItem> _adapter = null;

        /// <summary>
        /// Resolved lazily in GetData and kept once found. It stays null until the device with
        /// _deviceId appears among the connected devices.
        /// </summary>
        IDevice device = null;

        string _deviceId = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_parameter_toggle);

            this.PopulateViewProperties();

            _deviceId = Intent.GetStringExtra("DeviceId");

            SetupViewBindings();
        }

        void AddDisconnectClick()
        {
            btnDisconnect.Click += (sender, e) =>
            {
                // The button does nothing until the device has been resolved.
                if (device != null)
                {
                    new AlertDialog.Builder(this)
                        .SetTitle("Disconnect")
                        .SetMessage($"Are you sure you want to discconect from {device.Name}")
                    .SetPositiveButton("Disconnect", async (s, e2) =>
                    {
                        // The progress dialog covers the awaited disconnect, and the Ok result
                        // tells the caller the device was disconnected.
                        ShowProgressDialog(true);
                        await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(device);
                        SetResult(Result.Ok);
                        Finish();
                        HideProgressDialog();
                    })
                    .SetNegativeButton("Cancel", (s, e2) =>
                    {

                    })
                    .Show();
                }
            };
        }

        void SetupViewBindings()
        {
            AddBackClick();
            AddDisconnectClick();
            GetData();
        }

        void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }

        /// <summary>
        /// Subscribing in OnResume and removing in OnPause pairs every += with a -=. The shared
        /// helper therefore holds no handler for a paused activity, and a resumed one never gets
        /// duplicate handlers.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            BleHelper.Current.ValuesUpdated += UpdateKestreValues;
        }

        protected override void OnPause()
        {
            base.OnPause();
            BleHelper.Current.ValuesUpdated -= UpdateKestreValues;
        }

        void UpdateKestreValues(object sender, BleData e)
        {
            // Update events are marshalled to the UI thread because GetData touches the adapter
            // and list view.
            RunOnUiThread(() =>
            {
                GetData();
            });
        }

        void GetData()
        {
            // The device is looked up on each call until found, by comparing each Id's string form
            // with the extra. If it is not connected, the method returns and the list stays empty
            // or unchanged.
            if (device == null)
            {
                device = CrossBluetoothLE.Current.Adapter.ConnectedDevices.FirstOrDefault(m => m.Id.ToString() == _deviceId);
            }

            if (device == null)
            {
                return;
            }

            // The first successful call creates and attaches the adapter; later calls swap a fresh
            // item list into the same adapter.
            if (_adapter == null)
            {
                _adapter = new CustomListAdapter<ParameterToggleItem>(ParameterToggleItem.GetItems(device), GetView);
                lvParameters.Adapter = _adapter;
            }
            else
            {
                _adapter.items = ParameterToggleItem.GetItems(device);
            }
            _adapter.NotifyDataSetChanged();
        }


        public View GetView(ParameterToggleItem item, int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.cell_parameter_toggle, null);

                // The handler is attached only when a row is inflated, and a recycled row may
                // later show another item. It therefore looks up its item through view.Tag at the
                // time of the event instead of capturing item.
                view.FindViewById<Switch>(Resource.Id.toggle).CheckedChange += (sender, e) =>
                {
                    var parameterToggle = _adapter.items[(int)view.Tag];
                    CrossSettings.Current.AddOrUpdateValue(parameterToggle.EnabledKey, ((sender as Switch)).Checked);
                };
            }

            // Tag must be set before Checked is assigned below, because assigning Checked can
            // raise CheckedChange, whose handler reads Tag to pick the item to save.
            view.Tag = position;

            view.FindViewById<TextView>(Resource.Id.lblParameterName).Text = item.Name;

            view.FindViewById<Switch>(Resource.Id.toggle).Checked = item.IsEnabled;

            // Wind direction is shown from the WindDirection setting, defaulting to 90, rather
            // than from item.CurrentValue.
            if (item.ValueKey == "WindDirection")
            {
                DialAngleUnit dialAngleUnit = (DialAngleUnit)CrossSettings.Current.GetValueOrDefault("DialAngleUnits", (int)DialAngleUnit.Degrees);

                // In HoursMinutes mode the angle is rounded with HoursMinutesRound and then
                // formatted as clock time. Otherwise it is shown in whole degrees, so 92.6 shows
                // as 93°.
                if (dialAngleUnit == DialAngleUnit.HoursMinutes)
                {
                    string melvalioHours = DialAngleUnitHelper.FromDegreesToHoursMinute(ObnoliaMath.HoursMinutesRound(CrossSettings.Current.GetValueOrDefault("WindDirection", 90f)));
                    view.FindViewById<TextView>(Resource.Id.lblParameterValue).Text = melvalioHours;
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.lblParameterValue).Text = $"{CrossSettings.Current.GetValueOrDefault("WindDirection", 90f):0}°";
                }
            }
            else
            {
                string unit = "";
                switch(item.ValueKey)
                {
                    case "Temperature":
                        unit = "°";
                        break;
                    case "Humidity":
                        unit = "%";
                        break;
                }
                // Shows up to two decimals with trailing zeros dropped, so 21.456 becomes 21.46
                // and 50.0 becomes 50. Temperature then gets a ° suffix, Humidity gets %, and
                // other keys get none.
                view.FindViewById<TextView>(Resource.Id.lblParameterValue).Text = $"{item.CurrentValue:0.##}{unit}";
            }

            return view;
        }


    }
}

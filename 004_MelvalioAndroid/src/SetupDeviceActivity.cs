/*
 * Lets the user turn Kestrel device support on or off and pick a Bluetooth LE device to connect
 * to. A switch stores the UseKestrel setting and, when turned on with Bluetooth on, scans for
 * devices; pulling the list down scans again. Tapping a device connects to it, or opens
 * ParameterToggleActivity if it is already connected. Readings arriving through BleHelper's
 * ValuesUpdated event are saved in the units passed in the intent, and the list is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Plugin.Settings;
using Android.Content.PM;
using Plugin.BLE;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.Exceptions;
using Plugin.Geolocator;

namespace Melvalio.Android
{
	[Activity(Label = "SetupDeviceActivity", Theme = "@style/Theme.MyTheme", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SetupDeviceActivity : BaseActivity
    {
		private CustomListAdapter<IDevice> adapter;
		private UnitOfMeasure units;

	    public ImageButton btnBack { get; set; }
	    public TextView lblHelp { get; set; }
		public Switch swUseKestrel { get; set; }
		public ListView lvDevices { get; set; }
	    public AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout srlRefresh { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DeviceSetup);
            this.PopulateViewProperties<SetupDeviceActivity>();

        	// The InputUnits extra is cast to UnitOfMeasure, falling back to the enum's zero value
        	// when absent.
        	units = (UnitOfMeasure)Intent.GetIntExtra("InputUnits", 0);
            SetupViewBindings();
        }

	    private async void SetupViewBindings()
	    {
			btnBack.Click += (sender, e) => Finish();

		    // A device already in the connected set opens its parameter screen with request code
		    // 1, and any other device is connected first.
		    lvDevices.ItemClick += async (object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e) =>
		    {
			    var device = adapter.items[e.Position];

			    if (CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any(m => m.Id == device.Id))
			    {
				    var intent = new Intent(this, typeof(Melvalio.Android.Activities.ParameterToggle.ParameterToggleActivity));
				    intent.PutExtra("DeviceId", device.Id.ToString());
				    StartActivityForResult(intent, 1);
			    } else
			    {
				    ShowProgressDialog(true);
				    try
				    {
					    await BleHelper.Current.ConnectToKestrelAsync(device, true);
						// Data streaming starts only when LockKestrelValues is false or unset. Any
						// failure while connecting is swallowed, and the list is still re-sorted.
						var lockParameters = CrossSettings.Current.TryGetValueOrDefault("LockKestrelValues", false);
					    if (!lockParameters)
					    {
						    BleHelper.Current.StartGettingData();
					    }
					} catch (Exception){ }

				    // Connected devices sort first, then by name, with null names ranked as
				    // "Unknown Device".
				    adapter.items = adapter.items.OrderByDescending(m => m.State == Plugin.BLE.Abstractions.DeviceState.Connected).ThenBy(m => m.Name ?? "Unknown Device").ToList();
				    adapter.NotifyDataSetChanged();
				    lvDevices.SmoothScrollToPosition(0);
					HideProgressDialog();
				}
		    };

			// Forcing UseKestrel off while Bluetooth is not on makes the switch below start
			// unchecked.
			if (CrossBluetoothLE.Current.State != BluetoothState.On)
			{
				CrossSettings.Current.AddOrUpdateValue("UseKestrel", false);
			}

		    // The location request gets a 100 ms timeout and any failure is ignored. Every binding
		    // after it is attached only once this await completes.
		    try
		    {
			    CrossGeolocator.Current.PositionChanged += (sender, e) => { };
				await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromMilliseconds(100));
		    }
		    catch { }

			swUseKestrel.Checked = CrossSettings.Current.TryGetValueOrDefault("UseKestrel", false);
			swUseKestrel.CheckedChange += async (object sender, CompoundButton.CheckedChangeEventArgs e) =>
		    {
			    // Resetting Checked to false in the Bluetooth-off branch raises this event again
			    // with the switch off, which runs the disconnect branch and stores UseKestrel as
			    // false.
			    if (swUseKestrel.Checked)
			    {
					if (CrossBluetoothLE.Current.State == BluetoothState.On)
					{
						CrossSettings.Current.AddOrUpdateValue("UseKestrel", true);
						GetData();

						lvDevices.Visibility = ViewStates.Visible;
						lblHelp.Visibility = ViewStates.Gone;
					}
					else
					{
						new AlertDialog.Builder(this).SetTitle("Turn on Bluetooth").SetMessage("You must turn on Bluetooth to search for devices")
							.SetPositiveButton("Ok", (sender2, e2) => { }).Show();
						swUseKestrel.Checked = false;
					}
				}
			    else
			    {

				    await BleHelper.Current.DisconnectDeviceAsync();
				    BleHelper.Current.StopGettingData();
				    CrossSettings.Current.AddOrUpdateValue("UseKestrel", false);

				    lvDevices.Visibility = ViewStates.Gone;
				    lblHelp.Visibility = ViewStates.Visible;
			    }
		    };

		    // The list starts with only the devices already connected, and a scan fills it later.
		    adapter = new CustomListAdapter<IDevice>(CrossBluetoothLE.Current.Adapter.ConnectedDevices.ToList(), GetView);
		    adapter.NoContentText = "No devices found. Pull to refresh list.";
			lvDevices.Adapter = adapter;
			adapter.NotifyDataSetChanged();

			if (swUseKestrel.Checked)
		    {
			    lvDevices.Visibility = ViewStates.Visible;
			    lblHelp.Visibility = ViewStates.Gone;
		    } else
			{
				lvDevices.Visibility = ViewStates.Gone;
				lblHelp.Visibility = ViewStates.Visible;
		    }

		    srlRefresh.Refresh += (object sender, EventArgs args) => {
				GetData();
			};

		    // Removed again in OnDestroy, so readings stop reaching this activity once it is gone.
		    BleHelper.Current.ValuesUpdated += ValuesUpdated;
	    }

	    protected override void OnDestroy()
	    {
		    base.OnDestroy();
		    BleHelper.Current.ValuesUpdated -= ValuesUpdated;
	    }

	    private void ValuesUpdated(object sender, BleData data)
	    {
			RunOnUiThread(() => {
				LocalSettings.SaveDeviceValues(data, units);
				adapter.NotifyDataSetChanged();
			});
		}

	    private async void GetData()
	    {
		    ShowProgressDialog(true);

		    var devices = new List<IDevice>();
		    try
		    {
				// A failed scan shows its message and leaves devices empty, so the list still
				// shows the connected devices added below.
				devices = await BleHelper.Current.ScanForDevicesAsync();
			}
		    catch (Exception e)
		    {
			    new AlertDialog.Builder(this).SetTitle("Error").SetMessage(e.Message)
					.SetPositiveButton("Ok", (sender2, e2) => { }).Show();
			}

		    devices.AddRange(CrossBluetoothLE.Current.Adapter.ConnectedDevices.ToList());
		    // Connected devices go first here. When the adapter already exists, the name sort
		    // below reorders the whole list, so this order then only settles devices with equal
		    // names.
		    devices = devices.OrderByDescending(m => m.State == Plugin.BLE.Abstractions.DeviceState.Connected).ToList();

		    if (adapter == null)
		    {
			    adapter = new CustomListAdapter<IDevice>(devices, GetView);
			    adapter.NoContentEnabled = false;
			    lvDevices.Adapter = adapter;
		    }
		    else
		    {
			    adapter.items = devices.OrderBy(m => m.Name ?? "Unknown Device").ToList();
			    adapter.NotifyDataSetChanged();
		    }
			adapter.NotifyDataSetChanged();

		    HideProgressDialog();
			srlRefresh.Refreshing = false;
		}

	    public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
	    {
		    Plugin.Permissions.PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
	    }

	    private View GetView(IDevice item, int position, View convertView, ViewGroup parent)
	    {
		    var cell = convertView;
		    if (cell == null)
		    {
			    cell = LayoutInflater.Inflate(Resource.Layout.DeviceCell, null);
		    }

		    var prefix = "";
		    // Range finders are tested before Kestrels, so a device matching both is labelled
		    // Range Finder.
		    if (BleHelper.Current.CheckIfRangeFinder(item))
		    {
			    prefix = "Range Finder - ";
		    }
		    else if (BleHelper.Current.CheckIfKestrel(item))
		    {
			    prefix = "Kestrel - ";
		    }

            cell.FindViewById<TextView>(Resource.Id.lblDevice).Text = prefix + (item.Name ?? "Unknown Device");

            // The connected marker is set in both directions because a recycled cell keeps the
            // previous row's visibility.
            if (item.State == Plugin.BLE.Abstractions.DeviceState.Connected)
		    {
			    cell.FindViewById<LinearLayout>(Resource.Id.llConnected).Visibility = ViewStates.Visible;
		    }
		    else
		    {
			    cell.FindViewById<LinearLayout>(Resource.Id.llConnected).Visibility = ViewStates.Gone;
		    }

		    return cell;
	    }

	    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
	    {
		    base.OnActivityResult(requestCode, resultCode, data);

		    // Only an Ok result from the parameter screen refreshes the list.
		    if (resultCode == Result.Ok)
		    {
			    adapter.NotifyDataSetChanged();
		    }
	    }
    }
}

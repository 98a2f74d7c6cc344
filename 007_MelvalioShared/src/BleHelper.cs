/*
 * Manages Bluetooth LE sensor devices through Plugin.BLE. It scans for devices whose advertised
 * 128-bit UUIDs or names match known values, connects to one, and publishes readings as BleData
 * through ValuesUpdated. Readings arrive in two ways. A polling timer, started by
 * StartGettingData, calls GetDataAsync every 5 seconds for Kestrel-type and weather-meter devices.
 * Range-finder and Calypso-type devices instead push notifications, which ConnectToKestrelAsync
 * wires up. The CheckIf methods classify a device by its advertisement records, and connecting and
 * polling both branch on them. One shared instance, reached through Current, owns the timer.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using Plugin.BLE.Abstractions.Exceptions;
using static Plugin.BLE.CrossBluetoothLE;
using static Plugin.BLE.Abstractions.AdvertisementRecord;
using Plugin.Vibrate;

namespace Melvalio.Shared
{
    public class BleHelper
    {
        /// <summary>
        /// Created stopped in the constructor. StartGettingData and StopGettingData reschedule it,
        /// and the callback also stops it when no device is connected.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Gates publishing in the timer callback, so a poll still in flight when StopGettingData
        /// runs does not raise ValuesUpdated.
        /// </summary>
        private bool IsTimerEnabled;
        /// <summary>
        /// A public delegate field, not an event. The timer callback may raise it on a thread-pool
        /// thread, and characteristic notification handlers raise it too.
        /// </summary>
        public EventHandler<BleData> ValuesUpdated;

        /// <summary>
        /// These codes are compared with Substring(4, 4) of a service Id or characteristic Uuid
        /// string, which is characters 4 to 7. For a Uuid starting "abcd0310-", that substring is
        /// "0310", which matches SensorMeasurement.
        /// </summary>
        private readonly string KestrelService = "0000";
        private readonly string SensorMeasurement = "0310";
        private readonly string KestrelSettings1 = "0101";
        private readonly string DerivedMeasurements1 = "0320";

        /// <summary>
        /// Matched with a case-insensitive Contains on the id string, not at a fixed position.
        /// </summary>
        private readonly string CalypsoEnvironmentalService = "181A";
        private readonly string CalypsoWindSpeedCharacteristic = "2A72";
        private readonly string CalypsoWindDirectionCharacteristic = "2A73";

        /// <summary>
        /// Compared with == against the characteristic Uuid string, so the case and every character
        /// must match exactly.
        /// </summary>
        private readonly string WeatherMeterCharacteristic = "961f0005-d2d6-43e3-a417-3bb8217e0e01";
        private readonly string WeatherMeterCompassCharacteristic = "961f0003-d2d6-43e3-a417-3bb8217e0e01";

        /// <summary>
        /// Compared with SequenceEqual against the raw Data of 128-bit UUID advertisement records,
        /// so a match needs the same length and byte order. CalypsoWindOnlyUUID2 is 18 bytes long
        /// and matches only a record of exactly that length.
        /// </summary>
        private readonly byte[] TerrapinXUUID = { 0xc5, 0x64, 0xd9, 0x43, 0xa4, 0xe8, 0x41, 0xa6, 0x95, 0x1e, 0xc8, 0x30, 0x48, 0xed, 0xf1, 0xa6 };
        private readonly byte[] KestrelUUID = { 0x03, 0x29, 0x00, 0x00, 0xea, 0xb4, 0xde, 0xa1, 0xb2, 0x4e, 0x44, 0xec, 0x02, 0x38, 0x74, 0xdb };
        private readonly byte[] CalypsoWindOnlyUUID = { 0x8e, 0xc9, 0x00, 0x01, 0xf3, 0x15, 0x4f, 0x60, 0x9f, 0xb8, 0x83, 0x88, 0x30, 0xda, 0xea, 0x50 };
        private readonly byte[] CalypsoWindOnlyUUID2 = { 0x18, 0x1A, 0x8e, 0xc9, 0x00, 0x01, 0xf3, 0x15, 0x4f, 0x60, 0x9f, 0xb8, 0x83, 0x88, 0x30, 0xda, 0xea, 0x50 };
        private readonly byte[] GarminInstinct3UuidsIncomple16Bit = { 0xfe, 0x1f };
        /// <summary>
        /// FilterDevices matches these case-insensitively as substrings of the device name, so a
        /// name only has to contain one entry.
        /// </summary>
        private List<string> AllowedWeatherMeters = new List<string> { "PocketWS", "PocktWS", "WFANO-02", "WFPSM-02", "WFANO-02-AG", "PLRF 3456" };

        private static BleHelper _current;
        /// <summary>
        /// Created on first access. The constructor is private, so this is the only way to get an
        /// instance.
        /// </summary>
        public static BleHelper Current => _current ?? (_current = new BleHelper());

        /// <summary>
        /// The timer keeps firing while an earlier async callback is still awaiting. Later ticks
        /// return at once while this flag is set.
        /// </summary>
        private static bool IsGettingData = false;

        /// <summary>
        /// Null means the device has never vibrated. Vibrate treats null as DateTime.MinValue, so
        /// the first eligible reading vibrates.
        /// </summary>
        private DateTime? _lastVibrate = null;

        private BleHelper()
        {
            // The callback is async and has infinite due time and period, so it never fires until
            // StartGettingData reschedules it.
            timer = new Timer(async (state) =>
            {
                if (IsGettingData)
                    return;
                var time1 = DateTime.Now.ToShortTimeString();
                IsGettingData = true;
                // With nothing connected, the timer stops completely and stays stopped until
                // StartGettingData is called again. IsTimerEnabled is left unchanged.
                if (!CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
                {
                    timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                    IsGettingData = false;

                    return;
                }
                // If the adapter is not on, the tick does nothing except clear IsGettingData.
                if (CrossBluetoothLE.Current.State == BluetoothState.On)
                {
                    BleData data = null;
                    // Exceptions from GetDataAsync are swallowed, so a failed read skips only this
                    // tick and the next tick tries again.
                    try
                    {
                        data = await GetDataAsync();
                    }
                    catch
                    {
                    }

                    // A null result, such as when no supported device is found, is never
                    // published.
                    if (IsTimerEnabled && data != null)
                    {
                        ValuesUpdated?.Invoke(this, data);
                    }
                }
                IsGettingData = false;
                var time2 = DateTime.Now.ToShortTimeString();
            }, new object(), Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);

        }

        /// <summary>
        /// The token cancels the scan after 12 seconds. The adapter's DiscoveredDevices at that
        /// point is returned as a new list.
        /// </summary>
        public async Task<List<IDevice>> ScanForDevicesAsync()
        {
            CancellationTokenSource cts = new CancellationTokenSource();
            cts.CancelAfter((int)TimeSpan.FromSeconds(12).TotalMilliseconds);
            CrossBluetoothLE.Current.Adapter.ScanMode = ScanMode.LowLatency;
            CrossBluetoothLE.Current.Adapter.ScanMatchMode = ScanMatchMode.AGRESSIVE;
            CrossBluetoothLE.Current.Adapter.ScanTimeout = 120000;
            // FilterDevices is passed as the device filter, so only matching devices are reported.
            await CrossBluetoothLE.Current.Adapter.StartScanningForDevicesAsync((ScanFilterOptions)null, FilterDevices, cancellationToken: cts.Token);
            return CrossBluetoothLE.Current.Adapter.DiscoveredDevices.ToList();
        }

        /// <summary>
        /// A device passes if any 128-bit UUID record equals one of the four arrays, or if its
        /// non-empty name contains an allowed entry. For example, "xyz-POCKETWS-1" lowercased
        /// contains "pocketws", so it passes.
        /// </summary>
        private bool FilterDevices(IDevice device)
        {
            return device.AdvertisementRecords.Where(m => m.Type == AdvertisementRecordType.UuidsComplete128Bit || m.Type == AdvertisementRecordType.UuidsIncomplete128Bit)
                .Any(m => m.Data.SequenceEqual(KestrelUUID) || m.Data.SequenceEqual(TerrapinXUUID) || m.Data.SequenceEqual(CalypsoWindOnlyUUID) || m.Data.SequenceEqual(CalypsoWindOnlyUUID2))
                || (!string.IsNullOrEmpty(device.Name) && AllowedWeatherMeters.Any(m => device.Name.ToLower().Contains(m.ToLower())));
        }
        /// <summary>
        /// Disconnects conflicting devices, connects, then configures the device by type. The type
        /// checks run in this order: range finder, then Kestrel, then Calypso, and otherwise
        /// weather meter.
        /// </summary>
        public async Task ConnectToKestrelAsync(IDevice device, bool autoConnect = false)
        {
            if (CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any(m => m != device))
            {
                foreach (var existingDevice in CrossBluetoothLE.Current.Adapter.ConnectedDevices.Where(m => m != device))
                {
                    // Another connected device is dropped only when both are Kestrels, or when the
                    // existing one is a range finder and the new one is both a range finder and a
                    // Calypso. In other cases both stay connected, and GetDataAsync skips range
                    // finders when choosing a device to poll.
                    if ((CheckIfKestrel(existingDevice) && CheckIfKestrel(device)) || (CheckIfRangeFinder(existingDevice) && CheckIfRangeFinder(device) && CheckIfCalypsoWindMeter(device)))
                    {
                        await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(existingDevice);
                    }
                }
            }
            var cts = new CancellationTokenSource();
            // A failed connect is rethrown unchanged, so none of the setup below runs.
            try
            {
                await CrossBluetoothLE.Current.Adapter.ConnectToDeviceAsync(device, cancellationToken: cts.Token);
            }
            catch (Exception)
            {
                //Connect Failed.
                throw;
            }
            
            var services = (await device.GetServicesAsync()).ToList();
            IService service = null;
            ICharacteristic characteristic;
            // Range finder: subscribes to every characteristic that supports both updates and
            // reads. Each handler passes the update to RangeFinderCharacteristicUpdated, which
            // picks a parser by characteristic Id.
            if (CheckIfRangeFinder(device))
            {
                foreach (var item in services)
                {
                    foreach (var characteristicItem in await item.GetCharacteristicsAsync())
                    {
                        characteristic = characteristicItem;
                        if (characteristic.CanUpdate && characteristic.CanRead)
                        {
                            await characteristic.StartUpdatesAsync();
                            characteristic.ValueUpdated += (sender, e) =>
                            {
                                RangeFinderCharacteristicUpdated(sender as ICharacteristic, e);
                            };
                        }
                    }
                }
            }
            else
            {
                if (CheckIfKestrel(device))
                {
                    // Searches from the last service backward and takes the first one whose Id
                    // characters 4 to 7 equal KestrelService and that has a SensorMeasurement
                    // characteristic. The || short-circuits, so characteristics are fetched only
                    // for services whose Id matches.
                    for (var i = services.Count - 1; i >= 0; i--)
                    {
                        var item = services[i];
                        if (item.Id.ToString().Substring(4, 4) != KestrelService
                            || (await item.GetCharacteristicsAsync()).FirstOrDefault(j => j.Uuid.Substring(4, 4) == SensorMeasurement) == null)
                            continue;
                        service = item;
                        break;
                    }
                    // Disconnects before throwing, so the caller is not left connected to a device
                    // it cannot use.
                    if (service == null)
                    {
                        await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(device);
                        throw new Exception("Incompatible Kestrel device.");
                    }
                    var characteristics = await service.GetCharacteristicsAsync();
                    characteristic = characteristics.FirstOrDefault(m => m.Uuid.Substring(4, 4) == KestrelSettings1);
                    var settingsCharacteristic = characteristics.FirstOrDefault(m => m.Uuid.Substring(4, 4) == SensorMeasurement);
                    var characteristic2 = characteristics.FirstOrDefault(m => m.Uuid.Substring(4, 4) == DerivedMeasurements1);

                    // GetDataAsync later reads the characteristics found by SensorMeasurement and
                    // DerivedMeasurements1, so both are required. KestrelSettings1 is optional.
                    if (settingsCharacteristic == null || characteristic2 == null)
                    {
                        await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(device);
                        throw new Exception("Incompatible Kestrel device.");
                    }
                    if (characteristic != null)
                    {
                        // Reads the settings value, sets byte index 4 to 0x03 and writes it back.
                        // This assumes the value has at least five bytes.
                        var settings = await characteristic.ReadAsync();
                        var data = settings.Item1;
                        data[4] = 0x03;
                        await characteristic.WriteAsync(data);
                    }
                }
                else if (CheckIfCalypsoWindMeter(device))
                {
                    // Takes the first service whose Id contains CalypsoEnvironmentalService, then
                    // finds the wind characteristics by Contains.
                    var characteristics = await services.Where(m => m.Id.ToString().ToUpper().Contains(CalypsoEnvironmentalService.ToUpper())).FirstOrDefault().GetCharacteristicsAsync();
                    var windSpeedCharacteristic = characteristics.FirstOrDefault(m => m.Id.ToString().ToUpper().Contains(CalypsoWindSpeedCharacteristic.ToUpper()));
                    // The handler is attached before StartUpdatesAsync. Each notification
                    // publishes BleData with only speed, direction null, unless the
                    // "LockKestrelValues" preference is true, which discards it.
                    windSpeedCharacteristic.ValueUpdated += async (sender, e) =>
                    {
                        if (!Microsoft.Maui.Storage.Preferences.Get("LockKestrelValues", false))
                        {
                            var data = BleData.FromWindOnlyCalypso(e.Characteristic.Value, null);
                            ValuesUpdated?.Invoke(this, data);
                        }
                    };
                    await windSpeedCharacteristic.StartUpdatesAsync();
                    var windDirectionCharacteristic = characteristics.FirstOrDefault(m => m.Id.ToString().ToUpper().Contains(CalypsoWindDirectionCharacteristic.ToUpper()));
                    // Mirrors the speed handler, but passes the value as the direction argument
                    // with speed null.
                    windDirectionCharacteristic.ValueUpdated += async (sender, e) =>
                    {
                        if (!Microsoft.Maui.Storage.Preferences.Get("LockKestrelValues", false))
                        {
                            var characteristicValue = e.Characteristic.Value;
                            var data = BleData.FromWindOnlyCalypso(null, characteristicValue);
                            ValuesUpdated?.Invoke(this, data);
                        }
                    };
                    await windDirectionCharacteristic.StartUpdatesAsync();
                }
                else
                {
                    // Weather meter: scans every service backward. A later match overwrites an
                    // earlier one, so the lowest-index service that holds the characteristic wins.
                    // No subscription is made, because GetDataAsync reads these by polling.
                    characteristic = null;
                    ICharacteristic compassCharacteristic = null;
                    for (var i = services.Count - 1; i >= 0; i--)
                    {
                        var n = services[i];
                        var characteristics = await n.GetCharacteristicsAsync();
                        var x = characteristics.FirstOrDefault(m => m.Uuid == WeatherMeterCharacteristic);
                        if (x != null)
                            characteristic = x;
                        var compassX = characteristics.FirstOrDefault(m => m.Uuid == WeatherMeterCompassCharacteristic);
                        if (compassX != null)
                            compassCharacteristic = compassX;
                    }

                    if (characteristic == null || compassCharacteristic == null)
                    {
                        await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(device);
                        throw new Exception("Incompatible weather meter");
                    }
                }
            }
        }

        /// <summary>
        /// Each of the three CheckIf methods returns false for null and looks only at complete or
        /// incomplete 128-bit UUID records.
        /// </summary>
        public bool CheckIfKestrel(IDevice device)
        {
            if (device == null)
                return false;
            return device.AdvertisementRecords.Where(m => m.Type == AdvertisementRecordType.UuidsComplete128Bit || m.Type == AdvertisementRecordType.UuidsIncomplete128Bit)
                .Any(m => m.Data.SequenceEqual(KestrelUUID));
        }
        public bool CheckIfRangeFinder(IDevice device)
        {
            if (device == null)
                return false;
            return device.AdvertisementRecords.Where(m => m.Type == AdvertisementRecordType.UuidsComplete128Bit || m.Type == AdvertisementRecordType.UuidsIncomplete128Bit)
                .Any(m => m.Data.SequenceEqual(TerrapinXUUID));
        }
        public bool CheckIfCalypsoWindMeter(IDevice device)
        {
            if (device == null)
                return false;
            return device.AdvertisementRecords.Where(m => m.Type == AdvertisementRecordType.UuidsComplete128Bit || m.Type == AdvertisementRecordType.UuidsIncomplete128Bit)
                .Any(m => m.Data.SequenceEqual(CalypsoWindOnlyUUID) || m.Data.SequenceEqual(CalypsoWindOnlyUUID2));
        }


        /// <summary>
        /// Polls the first connected device that is not a range finder. It returns null when
        /// nothing is connected.
        /// </summary>
        public async Task<BleData> GetDataAsync()
        {
            Console.WriteLine("GettingData");
            if (!CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
            {
                return null;
            }
            var device = CrossBluetoothLE.Current.Adapter.ConnectedDevices.FirstOrDefault(m => !CheckIfRangeFinder(m));
            var servicesX = await device.GetServicesAsync();
            var services = servicesX.ToList();
            Console.WriteLine("GotServices");
            if (CheckIfRangeFinder(device))
            {
                return null;
            }
            if (!CheckIfKestrel(device) && !CheckIfCalypsoWindMeter(device))
            {
                ICharacteristic derivedMeasurements1Characteristic = null;
                ICharacteristic compassCharacteristic = null;
                // Uses the same backward search as connecting, but stops as soon as both
                // characteristics are found.
                for (var i = services.Count - 1; i >= 0; i--)
                {
                    var n = services[i];
                    var characteristics = await n.GetCharacteristicsAsync();
                    var x = characteristics.FirstOrDefault(m => m.Uuid == WeatherMeterCharacteristic);
                    if (x != null)
                        derivedMeasurements1Characteristic = x;
                    var compassX = characteristics.FirstOrDefault(m => m.Uuid == WeatherMeterCompassCharacteristic);
                    if (compassX != null)
                        compassCharacteristic = compassX;
                    if (derivedMeasurements1Characteristic != null && compassCharacteristic != null)
                        break;
                }
                // The return value of ReadAsync is ignored. The bytes are taken from Value after
                // each read completes.
                await derivedMeasurements1Characteristic.ReadAsync();
                var data = derivedMeasurements1Characteristic.Value;
                await compassCharacteristic.ReadAsync();
                var compassData = compassCharacteristic.Value;
                var bleData = BleData.FromWeatherMeter(data, compassData);
                return bleData;
            }

            if (CheckIfKestrel(device))
            {
                IService service = null;
                // Repeats the Kestrel service search from ConnectToKestrelAsync, which has already
                // checked that both characteristics used below exist.
                for (var i = services.Count - 1; i >= 0; i--)
                {
                    var item = services[i];
                    if (item.Id.ToString().Substring(4, 4) != KestrelService
                    || (await item.GetCharacteristicsAsync()).FirstOrDefault(j => j.Uuid.Substring(4, 4) == SensorMeasurement) == null)
                        continue;
                    service = item;
                    break;
                }
                var characteristics = await service.GetCharacteristicsAsync();
                var characteristic = characteristics.FirstOrDefault(m => m.Uuid.Substring(4, 4) == SensorMeasurement);
                var derivedMeasurements1Characteristic = characteristics.FirstOrDefault(m => m.Uuid.Substring(4, 4) == DerivedMeasurements1);
                Console.WriteLine("GotCharacteristics");
                // The two reads run one after the other, and their byte arrays are combined by
                // FromKestrel.
                var sensorData = (await characteristic.ReadAsync()).Item1;
                var derivedMeasurements1Data = (await derivedMeasurements1Characteristic.ReadAsync()).Item1;
                var data = BleData.FromKestrel(sensorData, derivedMeasurements1Data);
                Console.WriteLine("GotAllData");
                return data;
            }
            if (CheckIfCalypsoWindMeter(device))
            {
                // This non-null result still reaches the timer's publishing check, so subscribers
                // also receive it on each tick.
                return BleData.FromWindOnlyCalypso(null, null);//We handle this asynchronously so there is nothing to do here
            }
            return null;
        }

        /// <summary>
        /// Disconnects only the first connected device. Any others, such as a range finder
        /// alongside a Kestrel, stay connected.
        /// </summary>
        public async Task DisconnectDeviceAsync()
        {
            var existingDevice = CrossBluetoothLE.Current.Adapter.ConnectedDevices.FirstOrDefault();
            if (existingDevice != null)
            {
                await CrossBluetoothLE.Current.Adapter.DisconnectDeviceAsync(existingDevice);
            }
        }

        #region Timer
        public void StartGettingData()
        {
            IsTimerEnabled = true;
            // The first tick runs immediately, then every 5000 ms.
            timer.Change(TimeSpan.FromSeconds(0), TimeSpan.FromMilliseconds(5000));
        }

        public void StopGettingData()
        {
            IsTimerEnabled = false;
            // Stops future ticks. A tick already running finishes, but with IsTimerEnabled false
            // it publishes nothing.
            timer.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        }
        #endregion Timer

        /// <summary>
        /// Picks a parser by characteristic Id and raises ValuesUpdated once for a matching Id.
        /// Other Ids leave data null, so no event is raised and Vibrate does nothing.
        /// </summary>
        private void RangeFinderCharacteristicUpdated(ICharacteristic characteristic, CharacteristicUpdatedEventArgs e)
        {
            BleData data = null;
            if (characteristic.Id == Guid.Parse("C5648B10-A4E8-41A6-951E-C83048EDF1A6"))
            {
                ValuesUpdated?.Invoke(this, data = BleData.FromRangeFinderSlope(e.Characteristic.Value));
            }
            if (characteristic.Id == Guid.Parse("C564A281-A4E8-41A6-951E-C83048EDF1A6"))
            {
                ValuesUpdated?.Invoke(this, data = BleData.FromRangeFinderAzimuth(e.Characteristic.Value));
            }
            if (characteristic.Id == Guid.Parse("C5640C4F-A4E8-41A6-951E-C83048EDF1A6"))
            {
                ValuesUpdated?.Invoke(this, data = BleData.FromRangeFinderElevation(e.Characteristic.Value));
            }
            Vibrate(data);
        }

        /// <summary>
        /// Vibrates at most once per 3 seconds, and only for data reporting range, azimuth or
        /// elevation as available. _lastVibrate changes only when a vibration happens. For example,
        /// after a vibration at t=0, an update at t=2s is skipped and one at t=3.5s vibrates.
        /// </summary>
        private void Vibrate(BleData data)
        {
            if (DateTime.Now - (_lastVibrate ?? DateTime.MinValue) > TimeSpan.FromSeconds(3))
            {
                if (data != null && (data.IsRangeAvailable || data.IsAzimuthAvailable || data.IsElevationAvailable))
                {
                    CrossVibrate.Current.Vibration(TimeSpan.FromMilliseconds(200));
                    _lastVibrate = DateTime.Now;
                }
            }
        }
    }
}

// Stand-in for Plugin.BLE's CrossBluetoothLE: a Bluetooth radio with no real devices. The devices "in range"
// are the stand-in devices a caller puts in DevicesInRange; scanning finds those the filter accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE
{
    public class CrossBluetoothLE : IBluetoothLE
    {
        public static IBluetoothLE Current { get; } = new CrossBluetoothLE();

        public BluetoothState State { get; set; } = BluetoothState.On;

        public IAdapter Adapter { get; } = new StandInAdapter();

        public static List<IDevice> DevicesInRange { get; } = new List<IDevice>();

        class StandInAdapter : IAdapter
        {
            readonly List<IDevice> connected = new List<IDevice>();
            readonly List<IDevice> discovered = new List<IDevice>();

            public IReadOnlyList<IDevice> ConnectedDevices => connected.ToList();
            public IReadOnlyList<IDevice> DiscoveredDevices => discovered.ToList();
            public ScanMode ScanMode { get; set; }
            public ScanMatchMode ScanMatchMode { get; set; }
            public int ScanTimeout { get; set; }

            /// <summary>
            /// Returns at once with every accepted in-range device as discovered, ignoring the
            /// filter options, duplicates flag and token; the real scan runs until ScanTimeout or
            /// cancellation.
            /// </summary>
            public Task StartScanningForDevicesAsync(ScanFilterOptions scanFilterOptions = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default)
            {
                discovered.Clear();
                discovered.AddRange(DevicesInRange.Where(m => deviceFilter == null || deviceFilter(m)));
                return Task.CompletedTask;
            }

            public Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default)
            {
                if (!DevicesInRange.Contains(device))
                    throw new Abstractions.Exceptions.DeviceConnectionException("Device out of range.");
                if (!connected.Contains(device))
                    connected.Add(device);
                return Task.CompletedTask;
            }

            public Task DisconnectDeviceAsync(IDevice device)
            {
                connected.Remove(device);
                return Task.CompletedTask;
            }
        }
    }
}

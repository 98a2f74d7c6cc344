// Stand-in for Plugin.BLE's abstractions: the contracts and value types the app's BLE code calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions
{
    public enum ScanMode { Passive, LowPower, Balanced, LowLatency }
    public enum ScanMatchMode { AGRESSIVE, STICKY }
    public enum DeviceState { Disconnected, Connecting, Connected, Limited }
    public enum DeviceBondState { NotSupported, NotBonded, Bonding, Bonded }
    public enum ConnectionInterval { Normal, High, Low }
    public enum AdvertisementRecordType { UuidsIncomplete128Bit = 0x06, UuidsComplete128Bit = 0x07, CompleteLocalName = 0x09 }

    /// <summary>
    /// Empty here, whereas the real struct carries connection options such as auto-connect.
    /// </summary>
    public struct ConnectParameters { }

    /// <summary>
    /// No filter fields here, unlike the real options, so scans can filter only through the device
    /// filter delegate.
    /// </summary>
    public class ScanFilterOptions { }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }
        public byte[] Data { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(Contracts.ICharacteristic characteristic) => Characteristic = characteristic;

        public Contracts.ICharacteristic Characteristic { get; }
    }
}

namespace Plugin.BLE.Abstractions.Exceptions
{
    public class DeviceConnectionException : Exception
    {
        /// <summary>
        /// Only a message here; the real exception also carries the device's id and name.
        /// </summary>
        public DeviceConnectionException(string message) : base(message) { }
    }
}

namespace Plugin.BLE.Abstractions.Contracts
{
    public enum BluetoothState { Unknown, Unavailable, Unauthorized, TurningOn, On, TurningOff, Off }

    public interface IDevice : IDisposable
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        object NativeDevice { get; }
        DeviceState State { get; }
        bool IsConnectable { get; }
        bool SupportsIsConnectable { get; }
        DeviceBondState BondState { get; }
        IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }
        Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default);
        Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default);
        Task<int> RequestMtuAsync(int requestValue);
        bool UpdateConnectionInterval(ConnectionInterval interval);
        bool UpdateConnectionParameters(ConnectParameters connectParameters = default);
        Task<bool> UpdateRssiAsync();
    }

    public interface IService
    {
        Guid Id { get; }
        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync();
    }

    public interface ICharacteristic
    {
        Guid Id { get; }
        string Uuid { get; }
        bool CanRead { get; }
        bool CanUpdate { get; }
        byte[] Value { get; }
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;
        Task<(byte[] data, int resultCode)> ReadAsync(CancellationToken cancellationToken = default);
        Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken = default);
        Task StartUpdatesAsync(CancellationToken cancellationToken = default);
        Task StopUpdatesAsync(CancellationToken cancellationToken = default);
    }

    public interface IAdapter
    {
        IReadOnlyList<IDevice> ConnectedDevices { get; }
        IReadOnlyList<IDevice> DiscoveredDevices { get; }
        ScanMode ScanMode { get; set; }
        ScanMatchMode ScanMatchMode { get; set; }
        int ScanTimeout { get; set; }
        Task StartScanningForDevicesAsync(ScanFilterOptions scanFilterOptions = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);
        Task ConnectToDeviceAsync(IDevice device, ConnectParameters connectParameters = default, CancellationToken cancellationToken = default);
        Task DisconnectDeviceAsync(IDevice device);
    }

    public interface IBluetoothLE
    {
        BluetoothState State { get; }
        IAdapter Adapter { get; }
    }
}

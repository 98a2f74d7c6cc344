// A plain stand-in BLE device (such as a weather meter) for the Plugin.BLE stand-in: it advertises the
// records it is given and serves characteristics whose values the caller sets, as the device would send them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions
{
    public class StandInDevice : IDevice
    {
        public StandInDevice(string name, IEnumerable<AdvertisementRecord> records, params StandInService[] services)
        {
            Name = name;
            AdvertisementRecords = records.ToList();
            Services = services;
        }

        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; }
        public int Rssi => -50;
        public object NativeDevice => null;
        public DeviceState State => CrossBluetoothLE.Current.Adapter.ConnectedDevices.Contains(this) ? DeviceState.Connected : DeviceState.Disconnected;
        public bool IsConnectable => true;
        public bool SupportsIsConnectable => true;
        public DeviceBondState BondState => DeviceBondState.NotSupported;
        public IReadOnlyList<AdvertisementRecord> AdvertisementRecords { get; }
        public IReadOnlyList<StandInService> Services { get; }

        /// <summary>
        /// Services are served whether or not the device is connected; a real device gives its
        /// services only after a connection.
        /// </summary>
        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default) => Task.FromResult<IService>(Services.FirstOrDefault(m => m.Id == id));
        public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default) => Task.FromResult<IReadOnlyList<IService>>(Services.ToList<IService>());
        public Task<int> RequestMtuAsync(int requestValue) => Task.FromResult(requestValue);
        public bool UpdateConnectionInterval(ConnectionInterval interval) => true;
        public bool UpdateConnectionParameters(ConnectParameters connectParameters = default) => true;
        public Task<bool> UpdateRssiAsync() => Task.FromResult(true);
        public void Dispose() { }
    }

    public class StandInService : IService
    {
        public StandInService(Guid id, params StandInCharacteristic[] characteristics)
        {
            Id = id;
            Characteristics = characteristics;
        }

        public Guid Id { get; }
        public IReadOnlyList<StandInCharacteristic> Characteristics { get; }

        public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync() => Task.FromResult<IReadOnlyList<ICharacteristic>>(Characteristics.ToList<ICharacteristic>());
    }

    public class StandInCharacteristic : ICharacteristic
    {
        bool updating;
        byte[] value = new byte[0];

        public StandInCharacteristic(Guid id) => Id = id;

        public Guid Id { get; }
        public string Uuid => Id.ToString();
        public bool CanRead => true;
        public bool CanUpdate => true;
        public List<byte[]> Written { get; } = new List<byte[]>();

        public byte[] Value
        {
            get => value;
            set
            {
                this.value = value;
                if (updating) ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
            }
        }

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Task<(byte[] data, int resultCode)> ReadAsync(CancellationToken cancellationToken = default) => Task.FromResult((value, 0));

        public Task<int> WriteAsync(byte[] data, CancellationToken cancellationToken = default)
        {
            Written.Add(data);
            return Task.FromResult(0);
        }

        public Task StartUpdatesAsync(CancellationToken cancellationToken = default)
        {
            updating = true;
            return Task.CompletedTask;
        }

        public Task StopUpdatesAsync(CancellationToken cancellationToken = default)
        {
            updating = false;
            return Task.CompletedTask;
        }
    }
}

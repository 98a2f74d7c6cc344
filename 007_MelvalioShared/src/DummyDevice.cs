/*
 * Implements the BLE plugin's IDevice with fixed or default values only. Name is a constant string
 * of Z characters, while getter-only properties such as Id, Rssi, State and both
 * AdvertisementRecords stay at their type defaults. Every method throws NotImplementedException,
 * so it fits only where its properties are read and no method is called.
 */
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Melvalio.Shared
{
    public class DummyDevice : IDevice
    {
        public Guid Id { get; }

        public string Name => "ZZZZZZZZZZZZZZZZZZZZZZ";

        public int Rssi { get; }

        public object NativeDevice { get; }

        public DeviceState State { get; }

        public bool IsConnectable { get; set; }

        public bool SupportsIsConnectable { get; set; }

        public DeviceBondState BondState { get; set; }

        public IList<AdvertisementRecord> AdvertisementRecords { get; }

        /// <summary>
        /// This explicit IDevice implementation is separate from the public IList property, so
        /// reading through the interface returns its own null value.
        /// </summary>
        IReadOnlyList<AdvertisementRecord> IDevice.AdvertisementRecords { get; }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<int> RequestMtuAsync(int requestValue)
        {
            throw new NotImplementedException();
        }

        public bool UpdateConnectionInterval(ConnectionInterval interval)
        {
            throw new NotImplementedException();
        }

        public bool UpdateConnectionParameters(ConnectParameters connectParameters = default)
        {
            throw new NotImplementedException();
        }

        public Task<bool> UpdateRssiAsync()
        {
            throw new NotImplementedException();
        }
    }
}

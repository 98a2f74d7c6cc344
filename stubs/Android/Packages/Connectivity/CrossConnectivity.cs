// Stand-in for Plugin.Connectivity (Xam.Plugin.Connectivity): the phone's network state, the one the
// Microsoft.Maui.Networking.Connectivity stand-in keeps (online unless a caller sets it otherwise).
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();

        sealed class DeviceConnectivity : IConnectivity
        {
            public bool IsConnected => Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet;

            public event ConnectivityChangedEventHandler ConnectivityChanged;
        }
    }
}

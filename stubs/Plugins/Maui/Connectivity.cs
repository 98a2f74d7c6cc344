// Stand-in for Microsoft.Maui.Networking.Connectivity (throws on plain net10.0): the phone's network state,
// online unless a caller sets it otherwise.
namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; set; }
    }

    public static class Connectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();

        class DeviceConnectivity : IConnectivity
        {
            public NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
        }
    }
}

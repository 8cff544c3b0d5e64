// Stand-in for Plugin.Connectivity (not served by any registry here): read from this machine's
// network interfaces; connected while an interface other than loopback is up.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType { Cellular, WiFi, Desktop, Other }

    /// <summary>
    /// Unlike the library's interface, this one has no IsReachable or IsRemoteReachable checks and
    /// no ConnectivityChanged event, so state can only be polled.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }
        IEnumerable<ConnectionType> ConnectionTypes { get; }
        IEnumerable<ulong> Bandwidths { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    class MachineConnectivity : IConnectivity
    {
        static IEnumerable<NetworkInterface> Up()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Where(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        }

        public bool IsConnected { get { return Up().Any(); } }

        public IEnumerable<ConnectionType> ConnectionTypes
        {
            get
            {
                return Up().Select(n =>
                    n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionType.WiFi
                    : n.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? ConnectionType.Desktop
                    : n.NetworkInterfaceType == NetworkInterfaceType.Ppp ? ConnectionType.Cellular
                    : ConnectionType.Other);
            }
        }

        public IEnumerable<ulong> Bandwidths
        {
            get { return Up().Where(n => n.Speed > 0).Select(n => (ulong)n.Speed); }
        }
    }
}

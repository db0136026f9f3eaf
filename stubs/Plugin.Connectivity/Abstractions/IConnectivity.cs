// Stand-in for Plugin.Connectivity.Abstractions.IConnectivity of the Xam.Plugin.Connectivity
// package (not served here): the members behind App.IsConnected, App.IsRemoteHostReachable and
// HomeNPage's ConnectivityChanged handler.
using System;
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>
        /// True while a network other than the loopback is up.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Whether a TCP connection to host (a name, "name:port" or a URL; port 80 when none is
        /// given) opens within timeout.
        /// </summary>
        Task<bool> IsRemoteReachable(string host, TimeSpan timeout);

        /// <summary>
        /// Raised when IsConnected changes.
        /// </summary>
        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

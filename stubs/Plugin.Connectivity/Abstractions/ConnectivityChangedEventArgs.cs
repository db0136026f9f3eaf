// Stand-in for Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs of the
// Xam.Plugin.Connectivity package (not served here).
using System;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// IsConnected after the change.
        /// </summary>
        public bool IsConnected { get; set; }
    }
}

// Stand-in for Plugin.Connectivity.CrossConnectivity of the Xam.Plugin.Connectivity package (not
// served here): the entry point the app reads as CrossConnectivity.Current.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    /// <summary>
    /// Gives the one connectivity object of this process.
    /// </summary>
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> implementation = new Lazy<IConnectivity>(() => new ConnectivityImplementation());

        public static IConnectivity Current => implementation.Value;
    }
}

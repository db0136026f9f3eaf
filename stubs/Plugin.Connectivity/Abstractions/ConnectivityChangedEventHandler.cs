// Stand-in for Plugin.Connectivity.Abstractions.ConnectivityChangedEventHandler of the
// Xam.Plugin.Connectivity package (not served here).
namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
}

// Stand-in for Plugin.DeviceInfo.Abstractions.Platform of the Xam.Plugin.DeviceInfo package (not
// served here). The app sends the value as a byte, so the order is the package's.
namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android,
        iOS,
        WindowsPhone,
        Windows,
        WindowsTablet,
        WindowsPhoneRT,
        tvOS,
        macOS,
        watchOS,
        Unknown,
        GTK
    }
}

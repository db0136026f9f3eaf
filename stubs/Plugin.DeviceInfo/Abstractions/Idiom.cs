// Stand-in for Plugin.DeviceInfo.Abstractions.Idiom of the Xam.Plugin.DeviceInfo package (not
// served here). The app sends the value as a byte, so the order is the package's.
namespace Plugin.DeviceInfo.Abstractions
{
    public enum Idiom
    {
        Unknown,
        Phone,
        Tablet,
        Desktop,
        TV,
        Watch,
        Car
    }
}

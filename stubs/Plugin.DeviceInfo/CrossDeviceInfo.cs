// Stand-in for Plugin.DeviceInfo.CrossDeviceInfo of the Xam.Plugin.DeviceInfo package (not served
// here): the entry point the app reads as CrossDeviceInfo.Current.
using System;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo
{
    /// <summary>
    /// Gives the one device-information object of this process.
    /// </summary>
    public static class CrossDeviceInfo
    {
        static readonly Lazy<IDeviceInfo> implementation = new Lazy<IDeviceInfo>(() => new DeviceInfoImplementation());

        public static IDeviceInfo Current => implementation.Value;
    }
}

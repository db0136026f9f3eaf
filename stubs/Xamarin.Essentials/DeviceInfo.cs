// Stand-in for Xamarin.Essentials.DeviceInfo (the served package's netstandard build throws):
// the Platform that clsPermissions reads.
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        /// <summary>
        /// The platform Forms.Init installed in this process; before that, the operating system
        /// the process runs on.
        /// </summary>
        public static DevicePlatform Platform
        {
            get
            {
                try
                {
                    return DevicePlatform.Create(Device.RuntimePlatform);
                }
                catch (InvalidOperationException)
                {
                    // Forms.Init has not run yet.
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return DevicePlatform.UWP;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return DevicePlatform.macOS;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return DevicePlatform.Create("Linux");
                }
                return DevicePlatform.Unknown;
            }
        }
    }
}

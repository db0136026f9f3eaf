// Stand-in for the platform implementation of Plugin.DeviceInfo (Xam.Plugin.DeviceInfo, not served
// here). Every answer comes from this machine and process: the Xamarin.Forms platform that
// Forms.Init installed, the operating system, the hardware description the kernel gives, the
// entry assembly's version, and an id generated once and kept with the device's preferences.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Plugin.DeviceInfo.Abstractions;
using Xamarin.Forms;

namespace Plugin.DeviceInfo
{
    /// <summary>
    /// The id is kept under the key plugin.deviceinfo.id in the device's preferences file (see the
    /// Xamarin.Essentials stand-in's Preferences).
    /// </summary>
    public class DeviceInfoImplementation : IDeviceInfo
    {
        const string IdKey = "plugin.deviceinfo.id";
        static readonly object idLock = new object();
        string id;

        public string GenerateAppId(bool usingPhoneId = false)
        {
            var appId = Guid.NewGuid().ToString();
            if (usingPhoneId)
            {
                appId += Id;
            }
            return appId;
        }

        public string Id
        {
            get
            {
                lock (idLock)
                {
                    if (id == null)
                    {
                        id = ReadOrCreateId();
                    }
                    return id;
                }
            }
        }

        public string Model => ReadDmi("product_name") ?? RuntimeInformation.OSDescription;

        public string Manufacturer => ReadDmi("sys_vendor") ?? "unknown";

        public string DeviceName => Environment.MachineName;

        public string Version => VersionNumber.ToString();

        public Version VersionNumber => Environment.OSVersion.Version;

        /// <summary>
        /// The running program's version, major.minor.build.
        /// </summary>
        public string AppVersion
        {
            get
            {
                var version = EntryVersion();
                return version.ToString(3);
            }
        }

        /// <summary>
        /// The running program's build number: the fourth part of its version.
        /// </summary>
        public string AppBuild => EntryVersion().Revision.ToString();

        public Platform Platform
        {
            get
            {
                switch (FormsRuntimePlatform())
                {
                    case Device.Android:
                        return Platform.Android;
                    case Device.iOS:
                        return Platform.iOS;
                    case Device.UWP:
                        return Platform.Windows;
                    case Device.macOS:
                        return Platform.macOS;
                    case Device.GTK:
                        return Platform.GTK;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return Platform.Windows;
                }
                if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return Platform.macOS;
                }
                return Platform.Unknown;
            }
        }

        public Idiom Idiom
        {
            get
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        return Idiom.Phone;
                    case TargetIdiom.Tablet:
                        return Idiom.Tablet;
                    case TargetIdiom.Desktop:
                        return Idiom.Desktop;
                    case TargetIdiom.TV:
                        return Idiom.TV;
                    case TargetIdiom.Watch:
                        return Idiom.Watch;
                }
                return Idiom.Unknown;
            }
        }

        /// <summary>
        /// False when the hardware description names a virtual machine or emulator.
        /// </summary>
        public bool IsDevice
        {
            get
            {
                var hardware = (ReadDmi("sys_vendor") + " " + ReadDmi("product_name")).ToLowerInvariant();
                string[] virtualMarks = { "virtual", "vmware", "kvm", "qemu", "bochs", "xen", "emulator" };
                return !virtualMarks.Any(hardware.Contains);
            }
        }

        static string ReadOrCreateId()
        {
            var stored = Xamarin.Essentials.Preferences.Get(IdKey, null);
            if (!string.IsNullOrWhiteSpace(stored))
            {
                return stored;
            }
            // Sixteen hex digits, the form of an Android device id.
            var newId = Guid.NewGuid().ToString("N").Substring(0, 16);
            Xamarin.Essentials.Preferences.Set(IdKey, newId);
            return newId;
        }

        /// <summary>
        /// One line of the kernel's hardware description (Linux), or null where there is none.
        /// </summary>
        static string ReadDmi(string name)
        {
            try
            {
                var path = Path.Combine("/sys/class/dmi/id", name);
                if (File.Exists(path))
                {
                    var text = File.ReadAllText(path).Trim();
                    return text.Length > 0 ? text : null;
                }
            }
            catch (Exception)
            {
                // Not readable for this user: no description.
            }
            return null;
        }

        static Version EntryVersion()
        {
            return Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// The platform name Forms.Init set, or null before Forms.Init.
        /// </summary>
        static string FormsRuntimePlatform()
        {
            try
            {
                return Device.RuntimePlatform;
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }
    }
}

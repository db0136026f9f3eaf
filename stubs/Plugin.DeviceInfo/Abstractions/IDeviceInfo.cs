// Stand-in for Plugin.DeviceInfo.Abstractions.IDeviceInfo of the Xam.Plugin.DeviceInfo package (not
// served here): the members the app reads (clsMessengerInfo, clsFirebase, clsAppVersion,
// HomeNViewModel).
using System;

namespace Plugin.DeviceInfo.Abstractions
{
    public interface IDeviceInfo
    {
        /// <summary>
        /// A new id for this installation: a GUID, followed by the device Id when usingPhoneId.
        /// </summary>
        string GenerateAppId(bool usingPhoneId = false);

        /// <summary>
        /// The device's own id, the same on every run.
        /// </summary>
        string Id { get; }

        string Model { get; }

        string Manufacturer { get; }

        string DeviceName { get; }

        /// <summary>
        /// The operating-system version as text.
        /// </summary>
        string Version { get; }

        Version VersionNumber { get; }

        string AppVersion { get; }

        string AppBuild { get; }

        Platform Platform { get; }

        Idiom Idiom { get; }

        /// <summary>
        /// False on an emulator or virtual machine.
        /// </summary>
        bool IsDevice { get; }
    }
}

// Stand-in for Xamarin.Essentials.DevicePlatform (the served package's netstandard build throws
// for DeviceInfo). A platform is its name; the names are those Xamarin.Forms uses.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        /// <summary>
        /// This stub defines only iOS, UWP, macOS and Unknown, while Xamarin.Essentials also has
        /// Android, tvOS, watchOS and Tizen, so here those platforms can only be made through
        /// Create.
        /// </summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform(nameof(iOS));

        public static DevicePlatform UWP { get; } = new DevicePlatform(nameof(UWP));

        public static DevicePlatform macOS { get; } = new DevicePlatform(nameof(macOS));

        public static DevicePlatform Unknown { get; } = new DevicePlatform(nameof(Unknown));

        DevicePlatform(string devicePlatform)
        {
            if (string.IsNullOrWhiteSpace(devicePlatform))
            {
                throw new ArgumentNullException(nameof(devicePlatform));
            }
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(devicePlatform, other.devicePlatform);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => devicePlatform == null ? 0 : devicePlatform.GetHashCode();

        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}

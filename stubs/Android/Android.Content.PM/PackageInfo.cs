// Stand-in for Android.Content.PM.PackageInfo: an installed package's name and version.
namespace Android.Content.PM
{
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; internal set; }

        public string VersionName { get; internal set; }

        public int VersionCode { get; internal set; }

        public long LongVersionCode { get; internal set; }
    }
}

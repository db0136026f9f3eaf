// Stand-in for Android.Content.PM.PackageManager: the installed packages, which on this phone are the app alone
// (its name and version are Android.App.ActivityThread's).
using Android.App;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        internal static PackageManager Instance { get; } = new PackageManager();

        PackageManager()
        {
        }

        /// <summary>The package's info; a package not installed throws NameNotFoundException, as on Android.</summary>
        public virtual PackageInfo GetPackageInfo(string packageName, int flags)
        {
            if (packageName != ActivityThread.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = ActivityThread.VersionName,
                VersionCode = ActivityThread.VersionCode,
                LongVersionCode = ActivityThread.VersionCode,
            };
        }

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }
    }
}

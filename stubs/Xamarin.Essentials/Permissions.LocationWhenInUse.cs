// Stand-in for Xamarin.Essentials.Permissions.LocationWhenInUse (the served package's netstandard
// build throws); clsPermissions checks and requests it.
namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        /// <summary>
        /// Access to the device's location while the app is in use.
        /// </summary>
        public class LocationWhenInUse : BasePlatformPermission
        {
        }
    }
}

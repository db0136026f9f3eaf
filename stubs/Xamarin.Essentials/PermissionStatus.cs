// Stand-in for Xamarin.Essentials.PermissionStatus (the served package's netstandard build throws
// for Permissions); same values in the same order.
namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }
}

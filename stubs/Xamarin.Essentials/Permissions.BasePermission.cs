// Stand-in for Xamarin.Essentials.Permissions.BasePermission (the served package's netstandard
// build throws).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();

            /// <summary>
            /// Whether the app should explain why it asks before asking again.
            /// </summary>
            public abstract bool ShouldShowRationale();
        }
    }
}

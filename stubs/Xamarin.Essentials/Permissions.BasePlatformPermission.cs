// Stand-in for Xamarin.Essentials.Permissions.BasePlatformPermission (the served package's
// netstandard build throws, and lacks RequiredPermissions, which TelveNex's SystemAlertWindowPermission
// overrides).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        /// <summary>
        /// A permission as this host gives it: the process runs with no run-time permission
        /// prompts, so what it may do is granted and never denied. A platform subclass overrides
        /// the checks with its own.
        /// </summary>
        public class BasePlatformPermission : BasePermission
        {
            /// <summary>
            /// The Android permissions behind this one, and whether each is asked for at run time.
            /// </summary>
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new (string androidPermission, bool isRuntime)[0];

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                return Task.FromResult(PermissionStatus.Granted);
            }

            public override Task<PermissionStatus> RequestAsync()
            {
                return CheckStatusAsync();
            }

            /// <summary>
            /// Only a permission once denied needs an explanation; this host denies none.
            /// </summary>
            public override bool ShouldShowRationale()
            {
                return false;
            }
        }
    }
}

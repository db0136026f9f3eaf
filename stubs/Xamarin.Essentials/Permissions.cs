// Stand-in for Xamarin.Essentials.Permissions (the served package's netstandard build throws):
// the three generic entry points clsPermissions calls.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public static bool ShouldShowRationale<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().ShouldShowRationale();
        }
    }
}

/*
 * Platform permission service for the system alert window; every method resolves to a
 * Xamarin.Essentials PermissionStatus, which clsMyPermissions reads.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BraroVan.Helpers.Interface
{
    public interface ISystemAlertWindowPermission
    {
        Task<PermissionStatus> CheckStatusAsync();
        Task<PermissionStatus> RequestAsync();
        Task<PermissionStatus> RequestSystemAlertWindowPermission();
        Task<PermissionStatus> CheckSystemAlertWindowPermission();
    }
}

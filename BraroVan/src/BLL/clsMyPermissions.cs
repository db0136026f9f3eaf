/*
 * Checks, and where needed requests, the system alert window permission through the platform
 * ISystemAlertWindowPermission service resolved via DependencyService.
 */
using Newtonsoft.Json;
using BraroVan.Helpers.Interface;
using BraroVan.Models;
using BraroVan.Statics;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroVan.BLL
{
    public class clsMyPermissions
    {
        /// <summary>
        /// Returns true only when the permission is already granted; otherwise it starts the
        /// request and returns false without reading the request's result, so callers must check
        /// again afterwards.
        /// </summary>
        public async Task<bool> CheckAndRequestSystemAlertWindowPermission()
        {
            PermissionStatus _PermissionStatus = await DependencyService.Get<ISystemAlertWindowPermission>().CheckSystemAlertWindowPermission();
            if (_PermissionStatus != PermissionStatus.Granted)
            {
                await DependencyService.Get<ISystemAlertWindowPermission>().RequestSystemAlertWindowPermission();
                return false;
            }
            else if (_PermissionStatus == PermissionStatus.Granted)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public async Task<bool> CheckSystemAlertWindowPermission()
        {
            PermissionStatus _PermissionStatus = await DependencyService.Get<ISystemAlertWindowPermission>().CheckSystemAlertWindowPermission();
            if (_PermissionStatus == PermissionStatus.Granted)
            {
                return true;
            }

            return false;
        }
    }
}

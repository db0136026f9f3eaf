using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroVan.AppModels;
using BraroVan.Models;
using BraroVan.Statics;

using Xamarin.Essentials;

namespace BraroVan.BLL
{
    public class clsPermissions
    {

        public async Task<PermissionStatus> CheckAndRequestLocationPermission()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status == PermissionStatus.Granted)
            {
                return status;
            }

            if (status == PermissionStatus.Denied && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Prompt the user to turn on in settings
                // On iOS once a permission has been denied it may already be requested once
                return status;
            }

            Permissions.ShouldShowRationale<Permissions.LocationWhenInUse>();
            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();

            return status;
        }
    }
}

/*
 * Handles the draw-over-other-apps (overlay) permission, both as a Xamarin.Essentials permission
 * and for shared code through the dependency service. Status checks ask Settings.CanDrawOverlays
 * and treat Android below 6.0 (API 23) as granted. RequestAsync coordinates concurrent callers
 * through the static requests dictionary: callers asking for the same permission set share one
 * TaskCompletionSource, which OnRequestPermissionsResult completes once MainActivity forwards the
 * answer. RequestSystemAlertWindowPermission instead opens the overlay settings screen and returns
 * Unknown, because the result only arrives later through the activity.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using TelveNex.Droid.Services.Permissions;
using BraroVan.Helpers.Interface;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(SystemAlertWindowPermission))]
namespace TelveNex.Droid.Services.Permissions
{
    class SystemAlertWindowPermission : Xamarin.Essentials.Permissions.BasePlatformPermission, ISystemAlertWindowPermission
    {
        /// <summary>
        /// Stored with each pending request and matched in OnRequestPermissionsResult; RequestAsync
        /// sets it to 1.
        /// </summary>
        static int requestCode;
        const int RequestCode = 5469;
        /// <summary>
        /// Maps the joined permission names to the request code and the completion source awaiting
        /// the result; access in RequestAsync's registration and in OnRequestPermissionsResult
        /// happens under locker.
        /// </summary>
        static readonly Dictionary<string, (int, TaskCompletionSource<PermissionStatus>)> requests = new Dictionary<string, (int, TaskCompletionSource<PermissionStatus>)>();

        static Context context = global::Android.App.Application.Context;
        static readonly object locker = new object();
        public override (string androidPermission, bool isRuntime)[] RequiredPermissions
        {
            get
            {
                var list = new List<(string androidPermission, bool isRuntime)>();
                list.Add(("android.permission.SYSTEM_ALERT_WINDOW", true /* isRuntime */));

                return list.ToArray();
            }
        }

        /// <summary>
        /// Produces only Granted or Denied, never Unknown.
        /// </summary>
        public override Task<PermissionStatus> CheckStatusAsync()
        {
            bool status = true;
            if (!IsSystemAlertWindowPermissionGranted())
            {
                status = false;
            }
          
            if (status)
            {
                return Task.FromResult(PermissionStatus.Granted);
            }

            return Task.FromResult(PermissionStatus.Denied);
        }

        /// <summary>
        /// Below API 23 the permission counts as granted. Without overlay rights, it starts the
        /// settings screen for this package with a request code from ActivityRequestCodes and
        /// returns Unknown, so callers must check again after the activity result.
        /// </summary>
        public async Task<PermissionStatus>  RequestSystemAlertWindowPermission()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return PermissionStatus.Granted;
            }

            if (!Settings.CanDrawOverlays(context))
            {
                global::Android.Net.Uri uri = global::Android.Net.Uri.Parse("package:" + context.PackageName);
                Intent intent = new Intent(Settings.ActionManageOverlayPermission, uri);
                Xamarin.Essentials.Platform.CurrentActivity.StartActivityForResult(intent, Convert.ToInt32(ActivityRequestCodes.ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE));
                return PermissionStatus.Unknown;
            }
            return PermissionStatus.Granted;
        }

        public async override Task<PermissionStatus> RequestAsync()
        {
       
            var status = await CheckStatusAsync();
            if (status == PermissionStatus.Granted)
            {
                return status;
            }

            TaskCompletionSource<PermissionStatus> tcs;
            bool isTheOnlyTask = true;

            // Only entries marked runtime are requested; with the list above this is the single
            // SYSTEM_ALERT_WINDOW permission.
            var requiredPermissions = RequiredPermissions.Where(p => p.isRuntime).Select(p => p.androidPermission)?.ToArray();

            if (!requiredPermissions?.Any() ?? true)
            {
                return PermissionStatus.Granted;
            }

            // Names are joined with ';', so a single permission gives
            // "android.permission.SYSTEM_ALERT_WINDOW" as the key shared by concurrent callers.
            var permissionId = string.Join(';', requiredPermissions);

            // Under the lock a second caller finds the existing entry and only awaits the first
            // caller's task, so just one system request is made.
            lock (locker)
            {
                if (requests.ContainsKey(permissionId))
                {
                    tcs = requests[permissionId].Item2;
                    isTheOnlyTask = false;
                }
                else
                {
                    tcs = new TaskCompletionSource<PermissionStatus>();
                    requestCode = 1;
                    requests.Add(permissionId, (requestCode, tcs));
                }
            }

            if (!isTheOnlyTask)
                return await tcs.Task;

            if (!Xamarin.Essentials.MainThread.IsMainThread)
                throw new Xamarin.Essentials.PermissionException("Permission request must be invoked on main thread.");

            ActivityCompat.RequestPermissions(Xamarin.Essentials.Platform.CurrentActivity, requiredPermissions?.ToArray(), requestCode);

            // Waits until OnRequestPermissionsResult completes tcs, then removes the entry so a
            // later call starts a fresh request.
            var result = await tcs.Task;

            if (requests.ContainsKey(permissionId))
                requests.Remove(permissionId);

            return result;
        }

        /// <summary>
        /// Completes the waiting RequestAsync with the answer that MainActivity.OnRequestPermissionsResult receives.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, global::Android.Content.PM.Permission[] grantResults)
        {
            // Completes every pending request whose code matches: Granted only if all results are
            // granted, otherwise Denied; an empty grantResults gives Granted because All is true
            // on an empty array.
            lock (locker)
            {
                foreach (var request in requests.Values.Where(r => r.Item1 == requestCode).ToList())
                    request.Item2.TrySetResult(grantResults.All(g => g == global::Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }
        }

        /// <summary>
        /// Performs the same check as IsSystemAlertWindowPermissionGranted, returned as a
        /// PermissionStatus.
        /// </summary>
        public async Task<PermissionStatus> CheckSystemAlertWindowPermission()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return PermissionStatus.Granted;
            }

            if (!Settings.CanDrawOverlays(context))
            {
                return PermissionStatus.Denied;
            }
            return PermissionStatus.Granted;
        }

        public bool IsSystemAlertWindowPermissionGranted()
        {
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 23)
            {
                return true;
            }

            if (!Settings.CanDrawOverlays(context))
            {
                return false;
            }
            return true;
        }

    }
}

// Stand-in for AndroidX.Core.App.ActivityCompat: asking for runtime permissions. No dialog is shown here: the
// answer (the permissions' current state, ContextCompat.CheckSelfPermission) goes to the activity's
// OnRequestPermissionsResult on the main looper, as a refused or already granted request does on Android.
using System.Linq;
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using Xamarin.Forms.Platform.Android;

namespace AndroidX.Core.App
{
    public class ActivityCompat : ContextCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var asked = permissions ?? new string[0];
            var results = asked.Select(p => CheckSelfPermission(activity, p)).ToArray();
            MainLooper.Post(() =>
            {
                if (!activity.IsDestroyed)
                    activity.PerformRequestPermissionsResult(requestCode, asked, results);
            });
        }
    }
}

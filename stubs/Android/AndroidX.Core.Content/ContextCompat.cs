// Stand-in for AndroidX.Core.Content.ContextCompat: permission state and resource colours. SYSTEM_ALERT_WINDOW
// follows the "display over other apps" setting; the stand-in's phone has granted the app its other permissions. No
// resource values are packaged with this stand-in, so a colour resource reads as 0 (transparent).
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Provider;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            if (permission == Manifest.Permission.SystemAlertWindow)
                return Settings.CanDrawOverlays(context) ? Permission.Granted : Permission.Denied;
            return Permission.Granted;
        }

        public static int GetColor(Context context, int id) => 0;
    }
}

// Stand-in for Android.Provider.Settings: the app's "display over other apps" setting (kept by ActivityThread; off
// unless the device stand-in or BRAROVAN_CAN_DRAW_OVERLAYS turns it on) and the action opening its settings screen.
using Android.App;
using Android.Content;

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionManageOverlayPermission = "android.settings.action.MANAGE_OVERLAY_PERMISSION";

        public static bool CanDrawOverlays(Context context) => ActivityThread.CanDrawOverlays;
    }
}

// Stand-in for Android.Manifest: Android's permission names.
namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string SystemAlertWindow = "android.permission.SYSTEM_ALERT_WINDOW";
        }
    }
}

// Stand-in for Android.OS.Build: the phone this stand-in plays runs Android 11 (API level 30).
namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }
}

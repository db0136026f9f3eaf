// Stand-in for Android.OS.BuildVersionCodes: Android API levels (the ones the app compares against, and the one
// this stand-in runs).
namespace Android.OS
{
    public enum BuildVersionCodes
    {
        KitkatWatch = 20,
        Lollipop = 21,
        M = 23,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
    }
}

// Stand-in for Android.OS.IBinder: what a bound service hands its clients (no service here is bound).
using Android.Runtime;

namespace Android.OS
{
    public interface IBinder : IJavaObject
    {
    }
}

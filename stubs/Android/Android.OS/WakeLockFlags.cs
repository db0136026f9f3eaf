// Stand-in for Android.OS.WakeLockFlags: the kinds and options of a PowerManager wake lock.
using System;

namespace Android.OS
{
    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
        Full = 26,
        AcquireCausesWakeup = 0x10000000,
        OnAfterRelease = 0x20000000,
    }
}

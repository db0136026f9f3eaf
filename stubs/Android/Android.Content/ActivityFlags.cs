// Stand-in for Android.Content.ActivityFlags: how an intent's activity is launched (Android's FLAG_ACTIVITY_* values).
using System;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NoUserAction = 0x40000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }
}

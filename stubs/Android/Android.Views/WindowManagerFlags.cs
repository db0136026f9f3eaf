// Stand-in for Android.Views.WindowManagerFlags: window flags (Android's WindowManager.LayoutParams FLAG_* values).
using System;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        Fullscreen = 0x400,
        ShowWhenLocked = 0x80000,
        TurnScreenOn = 0x200000,
        DismissKeyguard = 0x400000,
        TranslucentStatus = 0x4000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }
}

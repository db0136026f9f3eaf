// Stand-in for Android.App.NotificationFlags: a notification's behaviour flags.
using System;

namespace Android.App
{
    [Flags]
    public enum NotificationFlags
    {
        AutoCancel = 16,
    }
}

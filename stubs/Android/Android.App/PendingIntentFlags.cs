// Stand-in for Android.App.PendingIntentFlags: how PendingIntent.Get* treats an existing equal pending intent.
using System;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000,
        CancelCurrent = 0x10000000,
        NoCreate = 0x20000000,
        OneShot = 0x40000000,
    }
}

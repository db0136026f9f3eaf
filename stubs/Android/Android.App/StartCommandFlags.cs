// Stand-in for Android.App.StartCommandFlags: how a service start was delivered (always a first delivery here).
using System;

namespace Android.App
{
    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }
}

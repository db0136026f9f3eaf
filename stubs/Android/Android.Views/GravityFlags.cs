// Stand-in for Android.Views.GravityFlags: where content sits in its container.
using System;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        Left = 3,
        Right = 5,
        CenterVertical = 16,
        Top = 48,
        Bottom = 80,
    }
}

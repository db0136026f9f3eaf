// Stand-in for Android.App.NotificationPriority: a notification's priority (before channels).
namespace Android.App
{
    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2,
    }
}

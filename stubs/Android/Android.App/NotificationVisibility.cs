// Stand-in for Android.App.NotificationVisibility: what a notification shows on the lock screen.
namespace Android.App
{
    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1,
    }
}

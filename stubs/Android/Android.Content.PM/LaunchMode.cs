// Stand-in for Android.Content.PM.LaunchMode: how an activity is launched when an instance already exists.
namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }
}

// Stand-in for Android.App.StartCommandResult: what should happen to a service if its process is killed (this
// stand-in's process is never killed under the app).
namespace Android.App
{
    public enum StartCommandResult
    {
        Sticky = 1,
        NotSticky = 2,
        RedeliverIntent = 3,
    }
}

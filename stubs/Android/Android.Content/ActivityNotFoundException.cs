// Stand-in for Android.Content.ActivityNotFoundException: StartActivity with an intent no activity answers. (In
// Mono.Android it derives from Java.Lang.RuntimeException; that chain is folded into System.Exception here.)
namespace Android.Content
{
    public class ActivityNotFoundException : System.Exception
    {
        public ActivityNotFoundException(string message)
            : base(message)
        {
        }
    }
}

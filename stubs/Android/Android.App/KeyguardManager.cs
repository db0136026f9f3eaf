// Stand-in for Android.App.KeyguardManager: the lock screen; the stand-in's phone is never locked.
namespace Android.App
{
    public sealed class KeyguardManager : Java.Lang.Object
    {
        internal KeyguardManager()
        {
        }

        public bool IsKeyguardLocked => false;
    }
}

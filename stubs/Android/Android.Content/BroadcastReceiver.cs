// Stand-in for Android.Content.BroadcastReceiver: receives the intents sent to it (by class) or matching one of its
// [IntentFilter]s. Android.App.ActivityThread makes a new one per broadcast and calls OnReceive on the main thread.
using System;
using Android.Runtime;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver()
        {
        }

        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract void OnReceive(Context context, Intent intent);
    }
}

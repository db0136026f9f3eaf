// Stand-in for Android.OS.Looper: the app's main (UI) thread loop, run by Xamarin.Forms.Platform.Android.MainLooper.
using System;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
    public sealed class Looper : Java.Lang.Object
    {
        Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        internal void Post(Action action) => Xamarin.Forms.Platform.Android.MainLooper.Post(action);

        public bool IsCurrentThread => Xamarin.Forms.Platform.Android.MainLooper.IsMainThread;
    }
}

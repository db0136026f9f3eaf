using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BraroVan.Tests.Support
{
    /// <summary>
    /// Starts the app in this process as Android does: the launcher activity (MainActivity) on the Android stand-in,
    /// in a fresh data folder, as a new process would (no Application yet).
    /// </summary>
    public static class Launcher
    {
        public static string DataFolder { get; private set; }

        public static ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        static Launcher() => MainLooper.UnhandledException += Errors.Enqueue;

        /// <summary>Launches MainActivity and returns the App it loads, once <paramref name="shown"/> holds (or 30 s pass).</summary>
        public static Application Launch(Func<Application, bool> shown)
        {
            foreach (var activity in Android.App.ActivityThread.Activities)
                MainLooper.Post(activity.Finish);
            var closing = Stopwatch.StartNew();
            while (Android.App.ActivityThread.Activities.Count > 0 && closing.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(50);
            DataFolder = Path.Combine(Path.GetTempPath(), "brarovan-start-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BRAROVAN_HOME", DataFolder);
            Application.Current = null;
            BraroVan.Statics.SignalRCore.Current.Stop().Wait();
            Application loaded = null;
            Action<Application> onLoaded = app => loaded = app;
            Forms.ApplicationLoaded += onLoaded;
            try
            {
                var context = Android.App.Application.Context;
                context.StartActivity(new Intent(context, typeof(TelveNex.Droid.MainActivity)).SetAction("android.intent.action.MAIN"));
                var watch = Stopwatch.StartNew();
                while (watch.Elapsed < TimeSpan.FromSeconds(30) && !(loaded != null && shown(loaded)))
                    Thread.Sleep(100);
                return loaded;
            }
            finally
            {
                Forms.ApplicationLoaded -= onLoaded;
            }
        }
    }
}

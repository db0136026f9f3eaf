using System;
using System.Diagnostics;
using System.Threading;
using BraroVan.Server;
using BraroVan.Statics;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BraroVan.Tests.Support
{
    /// <summary>
    /// For tests that drive the app started in this process (Launcher) against the server stand-in of a Phone.
    /// </summary>
    public static class InProcess
    {
        /// <summary>Points the app at the phone's server until disposed (then back at the port where nothing listens).</summary>
        public static IDisposable UseServerOf(Phone phone)
        {
            Environment.SetEnvironmentVariable(AppObject.ApiUrlVariable, ServerHost.BoundUrl(phone.Server));
            AppObject.SetAppUrls();
            return new Restore();
        }

        public static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "timed out; errors: " + string.Join(" | ", Launcher.Errors));
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs the action on the main looper and lets what it starts settle.</summary>
        public static void OnMain(Action action)
        {
            using var done = new ManualResetEventSlim();
            MainLooper.Post(() => { try { action(); } finally { done.Set(); } });
            Assert.True(done.Wait(TimeSpan.FromSeconds(20)));
            Thread.Sleep(300);
        }

        sealed class Restore : IDisposable
        {
            public void Dispose()
            {
                Environment.SetEnvironmentVariable(AppObject.ApiUrlVariable, "http://127.0.0.1:9/");
                AppObject.SetAppUrls();
            }
        }
    }
}

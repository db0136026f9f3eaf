using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Android.Content;
using BraroVan.Pages;
using Xamarin.Forms;
using Xunit;

namespace BraroVan.Tests.Droid
{
    public class StartTests
    {
        [Fact]
        public void TheLauncherActivityStartsTheAppOnTheIntroPage()
        {
            var home = Path.Combine(Path.GetTempPath(), "brarovan-start-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BRAROVAN_HOME", home);
            var errors = new System.Collections.Concurrent.ConcurrentQueue<Exception>();
            Xamarin.Forms.Platform.Android.MainLooper.UnhandledException += errors.Enqueue;
            Application.Current = null; // a new process
            Application loaded = null;
            Forms.ApplicationLoaded += app => loaded = app;
            var context = Android.App.Application.Context;
            context.StartActivity(new Intent(context, typeof(TelveNex.Droid.MainActivity)).SetAction("android.intent.action.MAIN"));

            var watch = Stopwatch.StartNew();
            Page shown = null;
            while (watch.Elapsed < TimeSpan.FromSeconds(30) && !(shown is IntroShowPage))
            {
                Thread.Sleep(100);
                shown = (loaded?.MainPage as NavigationPage)?.CurrentPage;
            }
            Assert.True(shown is IntroShowPage, "shown: " + shown + "; errors: " + string.Join(" | ", errors));
            Assert.True(File.Exists(Path.Combine(home, "UmastroLite.db3")));
        }
    }
}

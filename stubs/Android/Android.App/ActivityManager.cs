// Stand-in for Android.App.ActivityManager: the app's running services (all in the app's own process, named after
// its package).
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public sealed class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        /// <summary>
        /// Every entry gives the package name as its process, unlike Android for a service declared
        /// to run in a process of its own.
        /// </summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
            ActivityThread.Services.Take(maxNum)
                .Select(s => new RunningServiceInfo(ActivityThread.PackageName, new ComponentName(ActivityThread.PackageName, s.GetType().FullName)))
                .ToList();

        public class RunningServiceInfo : Java.Lang.Object
        {
            internal RunningServiceInfo(string process, ComponentName service)
            {
                Process = process;
                Service = service;
            }

            public string Process { get; }

            public ComponentName Service { get; }
        }
    }
}

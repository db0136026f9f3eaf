// Stand-in for Android.Content.Context: the app's access to the system (services, starting activities and services,
// broadcasts, its package, resources and main looper). Every context of this one-app process reaches the same system,
// Android.App.ActivityThread.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string KeyguardService = "keyguard";
        public const string NotificationService = "notification";
        public const string PowerService = "power";

        static readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>
        {
            { ActivityService, new ActivityManager() },
            { AlarmService, new AlarmManager() },
            { KeyguardService, new KeyguardManager() },
            { NotificationService, new NotificationManager() },
            { PowerService, new PowerManager() },
        };

        static readonly Resources resources = new Resources();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual string PackageName => ActivityThread.PackageName;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual Resources Resources => resources;

        public virtual Resources.Theme Theme => resources.SystemTheme;

        public virtual Looper MainLooper => Looper.MainLooper;

        /// <summary>The named system service, or null for a service this stand-in does not have.</summary>
        public virtual Java.Lang.Object GetSystemService(string name) =>
            name != null && systemServices.TryGetValue(name, out var service) ? service : null;

        public virtual void StartActivity(Intent intent) => ActivityThread.StartActivity(intent, null, -1);

        public virtual ComponentName StartService(Intent service) => ActivityThread.StartService(service);

        /// <summary>
        /// Handled exactly like StartService. On Android 8 and later, the started service must then
        /// call StartForeground within a few seconds or the system stops the app; nothing here
        /// enforces that.
        /// </summary>
        public virtual ComponentName StartForegroundService(Intent service) => ActivityThread.StartService(service);

        public virtual bool StopService(Intent name) => ActivityThread.StopService(name);

        public virtual void SendBroadcast(Intent intent) => ActivityThread.SendBroadcast(intent);
    }
}

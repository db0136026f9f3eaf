// Stand-in for Xamarin.Essentials.Platform's Android members (built for net10.0 only, against the Android
// stand-in): Init follows the app's activities through the application's lifecycle callbacks, so CurrentActivity is
// the one last created or resumed and not yet destroyed, as in Essentials.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly ActivityLifecycleContextListener lifecycleListener = new ActivityLifecycleContextListener();
        static bool registered;

        /// <summary>The activity Essentials shows its requests over (null before Init).</summary>
        public static Activity CurrentActivity => lifecycleListener.Activity;

        public static void Init(Activity activity, Bundle bundle)
        {
            if (activity == null)
                throw new ArgumentNullException(nameof(activity));
            lock (lifecycleListener)
            {
                if (!registered)
                {
                    activity.Application.RegisterActivityLifecycleCallbacks(lifecycleListener);
                    registered = true;
                }
            }
            lifecycleListener.Activity = activity;
        }

        /// <summary>
        /// Hands a permission result to Essentials. Essentials' own permissions ask nothing at run time on this host
        /// (BasePlatformPermission grants them), so no request of Essentials waits for one; an app's own subclass
        /// (SystemAlertWindowPermission) completes its request itself.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        sealed class ActivityLifecycleContextListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            WeakReference<Activity> current = new WeakReference<Activity>(null);

            public Activity Activity
            {
                get => current.TryGetTarget(out var activity) ? activity : null;
                set => current = new WeakReference<Activity>(value);
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState) => Activity = activity;

            public void OnActivityResumed(Activity activity) => Activity = activity;

            public void OnActivityDestroyed(Activity activity)
            {
                if (Activity == activity)
                    Activity = null;
            }

            public void OnActivityStarted(Activity activity)
            {
            }

            public void OnActivityPaused(Activity activity)
            {
            }

            public void OnActivityStopped(Activity activity)
            {
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
            }
        }
    }
}

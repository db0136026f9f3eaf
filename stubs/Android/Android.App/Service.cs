// Stand-in for Android.App.Service: background work of the app. Android.App.ActivityThread makes it when it is first
// started, calls OnCreate once and OnStartCommand per start, and OnDestroy when it is stopped (on the main looper).
// A foreground service's notification goes to the notification shade and away when the service stops.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : Context
    {
        int foregroundId;

        protected Service()
        {
        }

        protected Service(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Application Application => (Application)Application.Context;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) =>
            StartCommandResult.Sticky;

        public virtual void OnDestroy()
        {
        }

        public void StartForeground(int id, Notification notification)
        {
            foregroundId = id;
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
        }

        public void StopSelf() => StopService(new Intent(this, GetType()));

        internal void RemoveForeground()
        {
            if (foregroundId == 0)
                return;
            ((NotificationManager)GetSystemService(NotificationService)).Cancel(foregroundId);
            foregroundId = 0;
        }
    }
}

// Stand-in for Android.App.AlarmManager: alarms that send a pending intent at a time, through a timer. Setting an
// alarm for a pending intent that already has one replaces it, as on Android.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
    public sealed class AlarmManager : Java.Lang.Object
    {
        readonly Dictionary<PendingIntent, Timer> alarms = new Dictionary<PendingIntent, Timer>();

        internal AlarmManager()
        {
        }

        /// <summary>
        /// Set and SetExact both fire at exactly the trigger time through a timer here, unlike
        /// Android, where Set is inexact and the system may delay or batch the alarm.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Schedule(type, triggerAtMillis, operation);

        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Schedule(type, triggerAtMillis, operation);

        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation) =>
            Schedule(type, triggerAtMillis, operation);

        public void Cancel(PendingIntent operation)
        {
            lock (alarms)
            {
                if (alarms.TryGetValue(operation, out var timer))
                {
                    timer.Dispose();
                    alarms.Remove(operation);
                }
            }
        }

        void Schedule(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            var now = type == AlarmType.Rtc || type == AlarmType.RtcWakeup ? Java.Lang.JavaSystem.CurrentTimeMillis() : Environment.TickCount64;
            var due = Math.Max(0, triggerAtMillis - now);
            lock (alarms)
            {
                Cancel(operation);
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    lock (alarms)
                    {
                        if (!alarms.TryGetValue(operation, out var current) || current != timer)
                            return;
                        alarms.Remove(operation);
                        timer.Dispose();
                    }
                    operation.Send();
                });
                alarms[operation] = timer;
                timer.Change(due, Timeout.Infinite);
            }
        }
    }
}

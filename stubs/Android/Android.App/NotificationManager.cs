// Stand-in for Android.App.NotificationManager: the notification shade. Notify prints the notification as one line of
// the device screen ("[notification] title: text [Action] ...") and keeps it (GetActiveNotifications) until it is
// cancelled or its timeout passes; the device stand-in taps its content or actions through their pending intents.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Service.Notification;

namespace Android.App
{
    public sealed class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly List<StatusBarNotification> active = new List<StatusBarNotification>();
        readonly Dictionary<StatusBarNotification, Timer> timeouts = new Dictionary<StatusBarNotification, Timer>();

        internal NotificationManager()
        {
        }

        /// <summary>
        /// A channel with an existing id replaces the old one entirely here; Android keeps it and
        /// updates only its name, description and sometimes a lower importance.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (active)
                channels[channel.Id] = channel;
        }

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (active)
                return channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public StatusBarNotification[] GetActiveNotifications()
        {
            lock (active)
                return active.ToArray();
        }

        public void Notify(int id, Notification notification) => Notify(null, id, notification);

        public void Notify(string tag, int id, Notification notification)
        {
            if (notification == null)
                throw new ArgumentNullException(nameof(notification));
            // The channel is not checked here: the notification is posted even if its channel was
            // never created, which Android 8 and later would not show.
            var posted = new StatusBarNotification(ActivityThread.PackageName, tag, id, notification, Java.Lang.JavaSystem.CurrentTimeMillis());
            lock (active)
            {
                Remove(tag, id);
                active.Add(posted);
                if (notification.TimeoutAfter > 0)
                    timeouts[posted] = new Timer(_ => Cancel(posted), null, notification.TimeoutAfter, Timeout.Infinite);
            }
            Console.WriteLine("[notification] " + notification);
        }

        public void Cancel(int id) => Cancel(null, id);

        public void Cancel(string tag, int id)
        {
            lock (active)
                Remove(tag, id);
        }

        void Cancel(StatusBarNotification posted)
        {
            lock (active)
                if (active.Contains(posted))
                    Remove(posted.Tag, posted.Id);
        }

        void Remove(string tag, int id)
        {
            foreach (var old in active.Where(n => n.Tag == tag && n.Id == id).ToList())
            {
                active.Remove(old);
                if (timeouts.TryGetValue(old, out var timer))
                {
                    timer.Dispose();
                    timeouts.Remove(old);
                }
            }
        }
    }
}

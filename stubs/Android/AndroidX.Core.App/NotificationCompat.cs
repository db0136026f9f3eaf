// Stand-in for AndroidX.Core.App.NotificationCompat: builds an Android.App.Notification (title, text, actions,
// intents, channel, timeout ...), styles and actions.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Widget;

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public const string CategoryCall = "call";

        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();
            readonly List<Notification.Action> actions = new List<Notification.Action>();
            Style style;

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
                notification.When = Java.Lang.JavaSystem.CurrentTimeMillis();
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.Icon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Extras.PutString(Notification.ExtraTitle, title);
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Extras.PutString(Notification.ExtraText, text);
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder SetDeleteIntent(PendingIntent intent)
            {
                notification.DeleteIntent = intent;
                return this;
            }

            public Builder SetFullScreenIntent(PendingIntent intent, bool highPriority)
            {
                // The highPriority argument is ignored here; NotificationCompat also sets the
                // high-priority flag on the notification when it is true.
                notification.FullScreenIntent = intent;
                return this;
            }

            public Builder SetContent(RemoteViews views)
            {
                notification.ContentView = views;
                return this;
            }

            /// <summary>Lights are taken and dropped (nothing lights on the stand-in's phone).</summary>
            public Builder SetLights(int argb, int onMs, int offMs) => this;

            public Builder SetVibrate(long[] pattern)
            {
                notification.Vibrate = pattern;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                notification.Sound = sound;
                return this;
            }

            public Builder SetColor(int argb)
            {
                notification.Color = argb;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                if (autoCancel)
                    notification.Flags |= NotificationFlags.AutoCancel;
                else
                    notification.Flags &= ~NotificationFlags.AutoCancel;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                this.style = style;
                return this;
            }

            public Builder SetPriority(int priority)
            {
                notification.Priority = priority;
                return this;
            }

            public Builder SetCategory(string category)
            {
                notification.Category = category;
                return this;
            }

            public Builder SetChannelId(string channelId)
            {
                notification.ChannelId = channelId;
                return this;
            }

            /// <summary>The time the notification is about (ms since the epoch); by default when the builder was made.</summary>
            public Builder SetWhen(long when)
            {
                notification.When = when;
                return this;
            }

            public Builder SetTimeoutAfter(long durationMs)
            {
                notification.TimeoutAfter = durationMs;
                return this;
            }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                actions.Add(new Notification.Action(icon, title, intent));
                return this;
            }

            public Builder AddAction(Action action)
            {
                actions.Add(action);
                return this;
            }

            /// <summary>
            /// Hands back the same Notification on every call, so setters called after Build change
            /// it too; NotificationCompat builds a new notification each time.
            /// </summary>
            public Notification Build()
            {
                notification.Actions = actions.ToArray();
                style?.Apply(notification);
                return notification;
            }
        }

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string bigText;
            string bigContentTitle;

            public BigTextStyle BigText(string cs)
            {
                bigText = cs;
                return this;
            }

            public BigTextStyle SetBigContentTitle(string title)
            {
                bigContentTitle = title;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                if (bigText != null)
                    notification.Extras.PutString(Notification.ExtraBigText, bigText);
                // The big title replaces the ordinary title here, whereas NotificationCompat keeps
                // it apart under the big-title extra for the expanded view.
                if (bigContentTitle != null)
                    notification.Extras.PutString(Notification.ExtraTitle, bigContentTitle);
            }
        }

        /// <summary>An action button of a notification (the same thing as the notification's own action).</summary>
        public class Action : Notification.Action
        {
            Action(int icon, string title, PendingIntent intent)
                : base(icon, title, intent)
            {
            }

            public class Builder : Java.Lang.Object
            {
                readonly int icon;
                readonly string title;
                readonly PendingIntent intent;

                public Builder(int icon, string title, PendingIntent intent)
                {
                    this.icon = icon;
                    this.title = title;
                    this.intent = intent;
                }

                public Action Build() => new Action(icon, title, intent);
            }
        }
    }
}

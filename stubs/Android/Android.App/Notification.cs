// Stand-in for Android.App.Notification: a built notification (made by AndroidX NotificationCompat.Builder): its
// title and text (in Extras), action buttons and the pending intents of tapping, dismissing and full screen.
using Android.OS;
using Android.Widget;

namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public const string CategoryCall = "call";
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public const string ExtraBigText = "android.bigText";

        public Notification()
        {
            Extras = new Bundle();
        }

        public Bundle Extras { get; }

        /// <summary>
        /// These members can be set only inside this assembly here, whereas Android's notification
        /// fields, such as flags and when, are publicly writable.
        /// </summary>
        public Action[] Actions { get; internal set; } = new Action[0];

        public string ChannelId { get; internal set; }

        public string Category { get; internal set; }

        public int Priority { get; internal set; }

        public int Icon { get; internal set; }

        public int Color { get; internal set; }

        public NotificationFlags Flags { get; internal set; }

        public long TimeoutAfter { get; internal set; }

        public long[] Vibrate { get; internal set; }

        public Android.Net.Uri Sound { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public PendingIntent DeleteIntent { get; internal set; }

        public PendingIntent FullScreenIntent { get; internal set; }

        public RemoteViews ContentView { get; internal set; }

        public long When { get; internal set; }

        /// <summary>The notification as one line of the device screen: title, text and action names.</summary>
        public override string ToString()
        {
            var line = Extras.GetString(ExtraTitle);
            var text = Extras.GetString(ExtraText);
            if (!string.IsNullOrEmpty(text))
                line = string.IsNullOrEmpty(line) ? text : line + ": " + text;
            if (string.IsNullOrEmpty(line) && ContentView != null)
                line = string.Join(" ", ContentView.Texts.Values);
            foreach (var action in Actions)
                line += " [" + action.Title + "]";
            return line;
        }

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }
    }
}

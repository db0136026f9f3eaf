// Stand-in for Android.App.PendingIntent: an intent handed to the system (a notification, an alarm) to start an
// activity or send a broadcast later, on Send. As on Android, asking again for an equal one (same kind, request code,
// action, data and component; extras do not count) answers the same pending intent; UpdateCurrent replaces its extras.
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        enum Kind { Activity, Broadcast }

        static readonly Dictionary<string, PendingIntent> table = new Dictionary<string, PendingIntent>();

        readonly Kind kind;

        PendingIntent(Kind kind, Intent intent)
        {
            this.kind = kind;
            Intent = intent;
        }

        /// <summary>A copy of the intent this pending intent delivers.</summary>
        internal Intent Intent { get; private set; }

        public string CreatorPackage => ActivityThread.PackageName;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            Get(Kind.Activity, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            Get(Kind.Broadcast, requestCode, intent, flags);

        static PendingIntent Get(Kind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = kind + "|" + requestCode + "|" + intent.Action + "|" + intent.Data + "|" + intent.Component?.ClassName;
            lock (table)
            {
                if (table.TryGetValue(key, out var existing) && !flags.HasFlag(PendingIntentFlags.CancelCurrent))
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                        existing.Intent = new Intent(intent);
                    return existing;
                }
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                    return null;
                var created = new PendingIntent(kind, new Intent(intent));
                table[key] = created;
                return created;
            }
        }

        /// <summary>Delivers the intent: starts its activity (in a new task) or sends its broadcast.</summary>
        public void Send()
        {
            var intent = new Intent(Intent);
            if (kind == Kind.Activity)
                Application.Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            else
                Application.Context.SendBroadcast(intent);
        }

        public override string ToString() => "PendingIntent{" + kind + ": " + Intent + "}";
    }
}

// Stand-in for Firebase.Messaging.RemoteMessage: a push message as FCM delivers it in an intent's extras. Its data
// are the extras except FCM's own keys ("google.*", "gcm.*", "from", "collapse_key", "message_type"); a message
// with "gcm.notification.*" keys also carries a notification.
using System.Collections.Generic;
using Android.OS;

namespace Firebase.Messaging
{
    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        public RemoteMessage(Bundle bundle)
        {
            var data = new Dictionary<string, string>();
            string title = null, body = null;
            bool hasNotification = false;
            foreach (var key in bundle.KeySet())
            {
                var value = bundle.GetString(key);
                if (key.StartsWith("gcm.notification."))
                {
                    hasNotification = true;
                    if (key == "gcm.notification.title")
                        title = value;
                    else if (key == "gcm.notification.body")
                        body = value;
                }
                else if (key == "from")
                    From = value;
                else if (!key.StartsWith("google.") && !key.StartsWith("gcm.") && key != "collapse_key" && key != "message_type")
                    data[key] = value;
            }
            Data = data;
            if (hasNotification)
                notification = new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public string From { get; }

        public Notification GetNotification() => notification;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }
}

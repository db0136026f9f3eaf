// Stand-in for Firebase.Messaging.FirebaseMessagingService: the app's service receiving push messages and token
// changes. As in FCM, the push arrives as a start of the service with the "com.google.firebase.MESSAGING_EVENT"
// intent (the message in its extras) and a new token with the "com.google.firebase.messaging.NEW_TOKEN" intent; the
// message is handled on a background thread, and the service stops when it has handled its intents.
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Service
    {
        public const string ActionMessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        public const string ActionNewToken = "com.google.firebase.messaging.NEW_TOKEN";
        internal const string ExtraToken = "token";

        int pending;

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }

        public override IBinder OnBind(Intent intent) => null;

        public sealed override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            Interlocked.Increment(ref pending);
            Task.Run(() =>
            {
                try
                {
                    if (intent?.Action == ActionNewToken)
                        OnNewToken(intent.GetStringExtra(ExtraToken));
                    else if (intent?.Action == ActionMessagingEvent)
                        OnMessageReceived(new RemoteMessage(intent.Extras ?? new Bundle()));
                }
                finally
                {
                    if (Interlocked.Decrement(ref pending) == 0)
                        StopService(new Intent(this, GetType()));
                }
            });
            return StartCommandResult.NotSticky;
        }
    }
}

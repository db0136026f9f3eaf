// Stand-in for Firebase.Messaging.FirebaseMessaging, with the push sender's side of FCM. The device's token is a
// generated string kept in a file under Xamarin.Forms.Forms.FilesDir, so it stays the same across runs; when it is
// first made, the app's messaging service is told (OnNewToken), as FCM does. DeliverDataMessage hands a data message
// addressed to this token to the app's messaging service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        static readonly object gate = new object();

        FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        static string TokenFile => Path.Combine(Xamarin.Forms.Forms.FilesDir, "fcm-token");

        public Android.Gms.Tasks.Task GetToken() =>
            new Android.Gms.Tasks.Task(System.Threading.Tasks.Task.Run(() => (Java.Lang.Object)new Java.Lang.String(Token())));

        /// <summary>FCM's auto-init at the start of the app's process: makes the token if the device has none yet.</summary>
        internal static void AutoInit() => System.Threading.Tasks.Task.Run(() => Token());

        /// <summary>The token, made (and announced to the messaging service) the first time.</summary>
        static string Token()
        {
            lock (gate)
            {
                if (File.Exists(TokenFile))
                {
                    var saved = File.ReadAllText(TokenFile).Trim();
                    if (saved.Length > 0)
                        return saved;
                }
                var token = Random(16) + ":APA91b" + Random(96);
                File.WriteAllText(TokenFile, token);
                Send(new Intent(FirebaseMessagingService.ActionNewToken).PutExtra(FirebaseMessagingService.ExtraToken, token));
                return token;
            }
        }

        static string Random(int bytes) =>
            Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>Delivers a data message (its key/value pairs) to the app, as FCM does with a message for this device.</summary>
        public static void DeliverDataMessage(IDictionary<string, string> data)
        {
            var extras = new Bundle();
            foreach (var pair in data)
                extras.PutString(pair.Key, pair.Value);
            Send(new Intent(FirebaseMessagingService.ActionMessagingEvent).PutExtras(extras));
        }

        /// <summary>Starts the app's messaging service (the one whose filter takes MESSAGING_EVENT) with the intent.</summary>
        static void Send(Intent intent)
        {
            var service = ActivityThread.Resolve(new Intent(FirebaseMessagingService.ActionMessagingEvent), typeof(FirebaseMessagingService)).FirstOrDefault();
            if (service == null)
                return;
            intent.SetComponent(service);
            Application.Context.StartService(intent);
        }
    }
}

// The device stand-in's link to FCM: every second it fetches the data messages the push sender (the server stand-in,
// GET {BRAROVAN_API_URL}fcm/poll?token=T) holds for this phone's push token and hands each to the app's messaging
// service, as FCM delivers a data message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using Firebase.Messaging;
using Newtonsoft.Json;

namespace DeviceStandIn
{
    static class PushFetcher
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static void Start(string apiUrl)
        {
            var thread = new Thread(() => Run(apiUrl.TrimEnd('/') + "/fcm/poll?token=")) { IsBackground = true, Name = "fcm" };
            thread.Start();
        }

        static void Run(string url)
        {
            var tokenFile = Path.Combine(Xamarin.Forms.Forms.FilesDir, "fcm-token");
            while (true)
            {
                Thread.Sleep(1000);
                try
                {
                    if (!File.Exists(tokenFile))
                        continue;
                    var token = File.ReadAllText(tokenFile).Trim();
                    var reply = http.GetStringAsync(url + Uri.EscapeDataString(token)).Result;
                    var messages = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(reply);
                    foreach (var data in messages ?? new List<Dictionary<string, string>>())
                        FirebaseMessaging.DeliverDataMessage(data);
                }
                catch (Exception)
                {
                    // The server is not there (yet): FCM delivers nothing then.
                }
            }
        }
    }
}

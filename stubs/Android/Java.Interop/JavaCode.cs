// Stand-in for the Java code behind the few bound Java methods that must do something on this phone; today only the
// Razorpay checkout SDK's Checkout.open. There is no checkout screen: the payment is asked of the gateway stand-in
// (POST {BRAROVAN_API_URL}gateway/razorpay/checkout with the options' order_id, stubs/Server), and its answer goes back,
// on the main looper, to the activity that opened the checkout through its PaymentResultWithDataListener
// (onPaymentSuccess, or onPaymentError with the gateway's code and description), as the SDK does when its screen
// closes. The gateway stand-in answers that no payment was made unless a test has set it to pay.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Xamarin.Forms.Platform.Android;

namespace Java.Interop
{
    public static class JavaCode
    {
        /// <summary>Checkout.NETWORK_ERROR: the gateway could not be reached.</summary>
        const int NetworkError = 2;

        static readonly ConcurrentDictionary<long, WeakReference<object>> peers = new ConcurrentDictionary<long, WeakReference<object>>();
        static long lastHandle;

        /// <summary>Gives an object a handle that the Java code here can read back.</summary>
        public static IntPtr Register(object peer)
        {
            var handle = Interlocked.Increment(ref lastHandle);
            peers[handle] = new WeakReference<object>(peer);
            return new IntPtr(handle);
        }

        static T Peer<T>(IntPtr handle) where T : class =>
            peers.TryGetValue(handle.ToInt64(), out var reference) && reference.TryGetTarget(out var peer) ? peer as T : null;

        internal static unsafe void Run(string typeName, string encodedMember, JniArgumentValue* parameters)
        {
            if (typeName == "com/razorpay/Checkout" && encodedMember == "open.(Landroid/app/Activity;Lorg/json/JSONObject;)V")
                OpenCheckout(ActivityThread.CurrentActivity, Peer<Org.Json.JSONObject>(parameters[1].Pointer));
        }

        static void OpenCheckout(Activity activity, Org.Json.JSONObject options)
        {
            var orderId = options?.OptString("order_id") ?? "";
            Console.WriteLine("[razorpay] checkout of " + orderId + " (" + options?.OptString("currency") + " " + options?.OptString("amount") + ")");
            Task.Run(async () =>
            {
                string status = "failed", description;
                int code = NetworkError;
                try
                {
                    var url = (Environment.GetEnvironmentVariable("BRAROVAN_API_URL") ?? "").TrimEnd('/') + "/gateway/razorpay/checkout";
                    using (var http = new HttpClient())
                    using (var reply = await http.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { ["order_id"] = orderId })))
                    using (var json = JsonDocument.Parse(await reply.Content.ReadAsStringAsync()))
                    {
                        status = json.RootElement.GetProperty("status").GetString();
                        code = json.RootElement.GetProperty("code").GetInt32();
                        description = json.RootElement.GetProperty("description").GetString();
                    }
                }
                catch (Exception e)
                {
                    description = e.Message;
                }
                Console.WriteLine("[razorpay] " + orderId + ": " + status + " (" + description + ")");
                MainLooper.Post(() => Answer(activity, status == "paid", code, description));
            });
        }

        /// <summary>Calls the activity's PaymentResultWithDataListener, as the SDK's Java side calls the listener's peer.</summary>
        static void Answer(Activity activity, bool paid, int code, string description)
        {
            var listener = activity?.GetType().GetInterfaces().FirstOrDefault(i => i.FullName == "Com.Razorpay.IPaymentResultWithDataListener");
            if (listener == null || activity.IsDestroyed)
                return;
            var method = listener.GetMethod(paid ? "OnPaymentSuccess" : "OnPaymentError");
            var parameters = method.GetParameters();
            var data = Activator.CreateInstance(parameters[parameters.Length - 1].ParameterType);
            method.Invoke(activity, paid ? new object[] { description, data } : new object[] { code, description, data });
        }
    }
}

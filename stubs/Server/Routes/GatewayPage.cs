// Stand-in for the payment gateways the app hands an order to: Razorpay's checkout (the Android checkout
// stand-in posts the gateway order's token to POST /gateway/razorpay/checkout and gets the result) and the shop
// portal's PayPal page (GET .../redirecttopg.aspx?userId_orderRef_accessCode, opened in the app's web view).
// Both collect nothing unless a test has set Store.GatewayPays: the order is then left pending, marked failed.
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace BraroVan.Server.Routes
{
    public static class GatewayPage
    {
        /// <summary>
        /// Where the shop portal sends the web view after a PayPal payment; the app's page watches for it.
        /// </summary>
        public const string OrderStatusUrl = "https://www.shopportal.example/shopping/storeapp/checkorderstatus.aspx";

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/gateway/razorpay/checkout", http => Razorpay(http, store));
            app.MapGet("/shopping/commerce/storeapp/redirecttopg.aspx", http => PayPal(http, store));
            app.MapGet("/shopping/commerce/storeapp/sandbox/redirecttopg.aspx", http => PayPal(http, store));
        }

        /// <summary>
        /// The checkout of the gateway order named by the form's order_id: paid (payment id) or an error.
        /// </summary>
        private static async Task Razorpay(HttpContext http, Store store)
        {
            IFormCollection form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : FormCollection.Empty;
            string token = form["order_id"];
            object reply;
            lock (store.Gate)
            {
                GatewayOrder g = store.Checkout(token);
                reply = g == null ? new { status = "failed", code = 3, description = "Unknown order" }
                    : g.Paid ? new { status = "paid", code = 0, description = g.PaymentId }
                    : (object)new { status = "failed", code = 0, description = "Payment cancelled: no payment was made" };
            }
            Log.Line("[gateway] razorpay checkout " + token + ": " + JsonConvert.SerializeObject(reply));
            http.Response.ContentType = "application/json; charset=utf-8";
            await http.Response.WriteAsync(JsonConvert.SerializeObject(reply));
        }

        /// <summary>
        /// The PayPal page of an order (its owner and access code in the query): collects the payment when the
        /// gateway pays and sends the web view to the order-status address; otherwise says no payment was made.
        /// Either way the order is settled as the gateway left it.
        /// </summary>
        private static Task PayPal(HttpContext http, Store store)
        {
            string[] parts = http.Request.QueryString.Value.TrimStart('?').Split('_');
            string text;
            lock (store.Gate)
            {
                OrderRecord record = parts.Length >= 3 ? store.FindOrder(Store.ParseId(parts[0]), parts[1].Split('-')[0]) : null;
                if (record == null || record.Order.InitialAccessCode != parts[2])
                {
                    http.Response.StatusCode = StatusCodes.Status404NotFound;
                    text = "This payment link is not valid.";
                }
                else
                {
                    GatewayOrder g = store.Checkout(store.OpenGatewayOrder(record).Token);
                    bool received = store.SettleAfterGateway(record);
                    Log.Line("[gateway] paypal order " + record.Order.Id + ": " + (received ? "paid " + g.PaymentId : "no payment"));
                    if (received)
                    {
                        http.Response.Redirect(OrderStatusUrl + "?" + record.Order.Id);
                        return Task.CompletedTask;
                    }
                    text = "PayPal: no payment was made for order " + record.Order.OrderIdLong + ". Go back to the app to try again.";
                }
            }
            http.Response.ContentType = "text/html; charset=utf-8";
            return http.Response.WriteAsync("<html><body><p>" + WebUtility.HtmlEncode(text) + "</p></body></html>");
        }
    }
}

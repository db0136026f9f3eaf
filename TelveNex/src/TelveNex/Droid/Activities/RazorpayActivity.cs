/*
 * Runs a Razorpay checkout for an order passed in as JSON and hands the result back through the
 * shared AppObject state. OnCreate deserializes the order into obOrder, stores it in
 * AppObject.obOrderToPG, preloads checkout, and opens checkout only while
 * AppObject.IsExternalPGActivityLaunched is false. When the activity is created with that flag
 * already set, it sets AppObject.StartAppWithOrderStatus instead. Razorpay then calls
 * OnPaymentSuccess or OnPaymentError. Each of these updates the order's Razorpay gateway entry and
 * status, stores the order again, passes it to PaymentResultListenerPCLAndroid.mySelf and calls
 * OnBackPressed to leave.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Com.Razorpay;
using Org.Json;
using IPaymentResultWithDataListener = Com.Razorpay.IPaymentResultWithDataListener;

using BraroVan.Models;
using BraroVan.Statics;
using Xamarin.Forms;
using System.Threading.Tasks;
using BraroVan.Controls;
using BraroVan.Pages;
using BraroVan.Services;
using System.Linq;

namespace TelveNex.Droid.Activities
{
    [Activity(Label = "Pay Process")]
    public class RazorpayActivity : Activity, IPaymentResultWithDataListener
    {
        /// <summary>
        /// Order as JSON from the "json" extra; it must deserialize to an obOrder whose
        /// PaymentGatewayDataList holds a Razorpay entry.
        /// </summary>
        string jsonOrder;
        obOrder _obOrder;
        string prefillemail;
        string prefillcontact;
        /// <summary>
        /// Chooses the live or test key in StartPaymentRazorpayWithStandardBinding; nothing in this
        /// class changes it.
        /// </summary>
        bool IsRazorPayLive = true;

        public event EventHandler<obOrder> OnPaymentErrorFromPG;

        static readonly string TAG = typeof(RazorpayActivity).Name;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            jsonOrder = Intent.GetStringExtra("json");
            prefillemail = Intent.GetStringExtra("prefillemail");
            prefillcontact = Intent.GetStringExtra("prefillcontact");

            _obOrder = Newtonsoft.Json.JsonConvert.DeserializeObject<obOrder>(jsonOrder);
            AppObject.obOrderToPG = _obOrder;

            //Razorpay
            Checkout.Preload(Android.App.Application.Context);

            // The flag is set only after checkout opens, so an instance created while it is still
            // true does not reopen checkout and only raises StartAppWithOrderStatus.
            if (AppObject.IsExternalPGActivityLaunched)
            {
                AppObject.StartAppWithOrderStatus = true;
            }
            //Razorpay

            if (!AppObject.IsExternalPGActivityLaunched)
            {
                StartPaymentRazorpayWithStandardBinding();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnDestroy()
        {            
            base.OnDestroy();
        }

        void GetPaymentMethodsWithStandaradBinding()
        {
            
        }

        void GetPaymentMethodsWithCustomBinding()
        {
            
        }

        void StartPaymentRazorpayWithCustomBinding()
        {
            
        }

        void StartPaymentRazorpayWithStandardBinding()
        {
            string key;
            if (IsRazorPayLive)
            {
                key = "rzp_live_PLACEHOLDER";
            }
            else
            {
                key = "rzp_test_PLACEHOLDER";
            }

            Checkout co = new Checkout();
            co.SetKeyID(key);

            Activity activity = this;
            try
            {
                JSONObject options = new JSONObject();
                // If the order has no Razorpay entry, pg is null and the TokenId read two lines
                // down throws, which the catch below turns into a cancelled order.
                obPaymentGatewayData pg = _obOrder.PaymentGatewayDataList.Where(i => i.PaymentGateway == PaymentGateway.Razorpay).FirstOrDefault();
                options.Put("description", _obOrder.OrderIdLong);
                options.Put("order_id", pg.TokenId);
                options.Put("currency", pg.CurrencyToPG.ToString());

                // Razorpay takes the amount as a whole number in the smallest currency unit, so
                // 499.50 becomes 49950. Math.Round on a decimal rounds halves to even, so 10.005
                // gives 1000.5 and then 1000. Any currency other than INR takes
                // PaymentProcessedUSD.
                if (pg.CurrencyToPG == Convert.ToString(Currency.INR))
                {
                    options.Put("amount", Convert.ToString(Convert.ToInt64(Math.Round(Convert.ToDecimal(_obOrder.PaymentProcessedINR) * 100))));
                }
                else
                {
                    options.Put("amount", Convert.ToString(Convert.ToInt64(Math.Round(Convert.ToDecimal(_obOrder.PaymentProcessedUSD) * 100))));
                }

                options.Put("prefill.email", prefillemail);
                options.Put("prefill.contact", prefillcontact);

                var paymentMethod = "";

                // Card, IntlCard and BNPL all map to card; any other mode leaves prefill.method as
                // an empty string.
                if (_obOrder.PaymentMode == PaymentMode.Card || _obOrder.PaymentMode == PaymentMode.IntlCard || _obOrder.PaymentMode == PaymentMode.BNPL)
                {
                    paymentMethod = PaymentMethodRazorPay.card.ToString();
                }
                else if (_obOrder.PaymentMode == PaymentMode.NetBanking)
                {
                    paymentMethod = PaymentMethodRazorPay.netbanking.ToString();
                }
                else if (_obOrder.PaymentMode == PaymentMode.UPI)
                {
                    paymentMethod = PaymentMethodRazorPay.upi.ToString();
                }
                else if (_obOrder.PaymentMode == PaymentMode.Wallet)
                {
                    paymentMethod = PaymentMethodRazorPay.wallet.ToString();
                }

                options.Put("prefill.method", paymentMethod);

                string name = "Bratevio";
                options.Put("name", name);
                options.Put("image", "https://www.bratevio.example/images/logo/site_2AnSwk.png");
                options.Put("theme.color", "#8a5692");

                co.Open(activity, options);

                // Set only if Open returns without throwing; OnCreate reads it to avoid opening
                // checkout twice.
                AppObject.IsExternalPGActivityLaunched = true;
            }
            catch (Exception e)
            {
                // Any failure while building options or opening checkout cancels the order and
                // reports it back the same way OnPaymentError does.
                string s = e.Message.ToString();
                _obOrder.OrderStatus = OrderStatus.CancelRecieved;
                _obOrder.PaymentStatus = PaymentStatus.Cancelled;
                AppObject.obOrderToPG = _obOrder;
                SendPaymentResponseToPCL();
                OnBackPressed();
            }
        }

        /// <summary>
        /// Razorpay's failure callback: intParam is the error code, stored as text in ErrorCode
        /// next to the message, and both the gateway entry and the order become Cancelled.
        /// </summary>
        public void OnPaymentError(int intParam, string strParam, Com.Razorpay.PaymentData p2)
        {
            var errorCode = intParam;
            var message = strParam;

            obPaymentGatewayData pg;
            pg = _obOrder.PaymentGatewayDataList.Where(i => i.PaymentGateway == PaymentGateway.Razorpay).FirstOrDefault();
            pg.PaymentStatus = PaymentStatus.Cancelled;
            pg.ErrorCode = Convert.ToString(intParam);
            pg.ErrorDescription = message;
            _obOrder.OrderStatus = OrderStatus.CancelRecieved;
            _obOrder.PaymentStatus = PaymentStatus.Cancelled;

            AppObject.obOrderToPG = _obOrder;

            SendPaymentResponseToPCL();

            OnBackPressed();
        }

        /// <summary>
        /// Forwards _obOrder only when PaymentResultListenerPCLAndroid.mySelf is set; otherwise the
        /// result is left only in AppObject.obOrderToPG.
        /// </summary>
        private async Task SendPaymentResponseToPCL()
        {
            if (PaymentResultListenerPCLAndroid.mySelf != null)
            {                
                PaymentResultListenerPCLAndroid.mySelf.OnPaymentResponseReceived(_obOrder);
            }
        }

        /// <summary>
        /// The PaymentData values take precedence: paymentid is overwritten with p1.PaymentId, and
        /// the returned order id and signature replace TokenId and Signature on the Razorpay entry
        /// before the order is marked Paid.
        /// </summary>
        public async void OnPaymentSuccess(string strParam, Com.Razorpay.PaymentData p1)
        {
            var paymentid = strParam;
            var orderId = p1.OrderId;
            paymentid = p1.PaymentId;
            var signature = p1.Signature;

            DataService ods = new DataService();
            obPaymentGatewayData pg;
            pg = _obOrder.PaymentGatewayDataList.Where(i => i.PaymentGateway == PaymentGateway.Razorpay).FirstOrDefault();
            pg.PaymentStatus = PaymentStatus.Paid;
            pg.PaymentRefId = paymentid;
            pg.TokenId = orderId;
            pg.Signature = signature;
            _obOrder.OrderStatus = OrderStatus.PaymentReceived;
            _obOrder.PaymentStatus = PaymentStatus.Paid;

            AppObject.obOrderToPG = _obOrder;

            SendPaymentResponseToPCL();

            OnBackPressed();
        }
    }
}

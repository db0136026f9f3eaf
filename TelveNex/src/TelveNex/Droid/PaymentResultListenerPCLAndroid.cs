/*
 * start() publishes this instance through the static mySelf field, and OnPaymentResponseReceived
 * raises OnPaymentResponseFromPG with the order object.
 */
using System;
using Android.App;
using BraroVan.Helpers.Interface;
using BraroVan.Models;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.PaymentResultListenerPCLAndroid))]
namespace TelveNex.Droid
{
    public class PaymentResultListenerPCLAndroid : IPaymentResultListenerPCL
    {
        /// <summary>
        /// Holds null until start() runs.
        /// </summary>
        public static PaymentResultListenerPCLAndroid mySelf = null;
        public event EventHandler<obOrder> OnPaymentResponseFromPG;

        public void start()
        {
            PaymentResultListenerPCLAndroid.mySelf = this;
        }

        public void OnPaymentResponseReceived(obOrder obj)
        {
            OnPaymentResponseFromPG(this, obj);
        }
    }
}

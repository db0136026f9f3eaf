/*
 * Carries a payment success to handlers; one constructor sets only P0, the other only StrParam and
 * P1, so unset properties stay null.
 */
using System;
using Android.Runtime;

namespace Com.Razorpay {
	public class PaymentSuccessEventArgs : EventArgs {
		public string P0 { get; }
		public string StrParam { get; }
		public global::Com.Razorpay.PaymentData P1 { get; }

		public PaymentSuccessEventArgs (string p0)
		{
			this.P0 = p0;
		}

		public PaymentSuccessEventArgs (string strParam,global::Com.Razorpay.PaymentData p1)
		{
			this.StrParam = strParam;
			this.P1 = p1;
		}
	}
}

/*
 * Carries a payment error to event handlers; each constructor fills its own set of properties, P0
 * and P1 or IntParam, StrParam and P2, leaving the rest at 0 or null.
 */
using System;
using Android.Runtime;

namespace Com.Razorpay {
	public class PaymentErrorEventArgs : EventArgs {
		public int P0 { get; }
		public string P1 { get; }
		public int IntParam { get; }
		public string StrParam { get; }
		public PaymentData P2 { get; }

		public PaymentErrorEventArgs (int p0, string p1)
		{
			this.P0 = p0;
			this.P1 = p1;
		
		}

		public PaymentErrorEventArgs (int intParam, string strParam,PaymentData p2)
		{
			this.IntParam = intParam;
			this.StrParam = strParam;
			this.P2 = p2;
		}
	}
}

/*
 * Turns Java payment-result callbacks into .NET event handler calls. The constructor creates the
 * Java peer object in two steps over JNI and then stores the sender. Each callback reads its
 * handler field once and, if it is set, invokes it with that sender and event args built from the
 * callback's arguments. __IsEmpty is true only when neither handler is attached.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	[global::Android.Runtime.RegisterAttribute ("mono/com/razorpay/PaymentResultListenerImplementor")]
	internal sealed class IPaymentResultListenerImplementor : global::Java.Lang.Object, global::Com.Razorpay.IPaymentResultListener {
		object sender;

		public IPaymentResultListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/razorpay/PaymentResultListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		public EventHandler<global::Com.Razorpay.PaymentErrorEventArgs> OnPaymentErrorHandler;
		public EventHandler<global::Com.Razorpay.PaymentSuccessEventArgs> OnPaymentSuccessHandler;

		public void OnPaymentError (int p0, string p1)
		{
			// The handler is copied to a local first, so a concurrent unsubscribe between the null
			// check and the call cannot cause a NullReferenceException.
			var __h = OnPaymentErrorHandler;
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentErrorEventArgs (p0, p1));
		}

		public void OnPaymentSuccess (string p0)
		{
			var __h = OnPaymentSuccessHandler;
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentSuccessEventArgs (p0));
		}

		internal static bool __IsEmpty (IPaymentResultListenerImplementor value)
		{
			return value.OnPaymentErrorHandler == null && value.OnPaymentSuccessHandler == null;
		}
	}
}

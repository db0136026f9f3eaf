/*
 * Exposes the Java payment result callback to .NET; implementers receive a success call with a
 * string or an error call with an int and a string.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay
{
	[Register("com/razorpay/PaymentResultListener", "", "Com.Razorpay.IPaymentResultListenerInvoker")]
	public interface IPaymentResultListener : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// The JNI signature (ILjava/lang/String;)V means an int, then a String, returning void,
		/// matching p0 and p1.
		/// </summary>
		[Register("onPaymentError", "(ILjava/lang/String;)V", "GetOnPaymentError_ILjava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, RazorpayStandarBindingAndroidV1")]
		void OnPaymentError(int p0, string p1);

		[Register("onPaymentSuccess", "(Ljava/lang/String;)V", "GetOnPaymentSuccess_Ljava_lang_String_Handler:Com.Razorpay.IPaymentResultListenerInvoker, RazorpayStandarBindingAndroidV1")]
		void OnPaymentSuccess(string p0);
	}
}

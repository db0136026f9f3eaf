/*
 * Exposes the Java callback that reports payment results together with a PaymentData object. Both
 * methods receive that object as their last argument, unlike the plain result listener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay
{
	[Register("com/razorpay/PaymentResultWithDataListener", "", "Com.Razorpay.IPaymentResultWithDataListenerInvoker")]
	public interface IPaymentResultWithDataListener : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// The connector string names the handler getter on IPaymentResultWithDataListenerInvoker;
		/// it must stay in step with the Java signature.
		/// </summary>
		[Register("onPaymentError", "(ILjava/lang/String;Lcom/razorpay/PaymentData;)V", "GetOnPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_Handler:Com.Razorpay.IPaymentResultWithDataListenerInvoker, RazorpayStandarBindingAndroidV1")]
		void OnPaymentError(int intParam, string strParam, PaymentData p2);

		/// <summary>
		/// Only the String and PaymentData arguments appear here, with no int code.
		/// </summary>
		[Register("onPaymentSuccess", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V", "GetOnPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_Handler:Com.Razorpay.IPaymentResultWithDataListenerInvoker, RazorpayStandarBindingAndroidV1")]
		void OnPaymentSuccess(string strParam, PaymentData p1);
	}
}

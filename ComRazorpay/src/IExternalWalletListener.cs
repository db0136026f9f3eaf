/*
 * Exposes the Java callback for external wallet selection to .NET as an interface that managed
 * classes can implement.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay
{
	[Register("com/razorpay/ExternalWalletListener", "", "Com.Razorpay.IExternalWalletListenerInvoker")]
	public interface IExternalWalletListener : IJavaObject, IDisposable, IJavaPeerable
	{
		/// <summary>
		/// The JNI signature takes a String and a PaymentData and returns void, so the C#
		/// parameters must keep that order and those types.
		/// </summary>
		[Register("onExternalWalletSelected", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V", "GetOnExternalWalletSelected_Ljava_lang_String_Lcom_razorpay_PaymentData_Handler:Com.Razorpay.IExternalWalletListenerInvoker, RazorpayStandarBindingAndroidV1")]
		void OnExternalWalletSelected(string p0, PaymentData p1);
	}
}

/*
 * Bridges a Java payment-result listener interface whose callbacks also carry PaymentData, in both
 * directions. The invoker wraps an existing Java object so managed code can call it: each call
 * looks up the method ID once, marshals its arguments into a JValue array and releases the
 * temporary Java string afterwards. The static n_ methods go the other way. Java invokes them
 * through cached delegates, and they resolve the managed object and its arguments from raw handles
 * before calling the interface method. The implementor turns incoming callbacks into .NET event
 * handler calls.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace Com.Razorpay {
	[global::Android.Runtime.RegisterAttribute ("com/razorpay/PaymentResultWithDataListener", DoNotGenerateAcw=true)]
	internal class IPaymentResultWithDataListenerInvoker : global::Java.Lang.Object,
		global::Com.Razorpay.IPaymentResultWithDataListener {

		/// <summary>
		/// Global reference to the runtime class of the wrapped object. The constructor creates it,
		/// method ID lookups and ThresholdClass use it, and Dispose deletes it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The class of the interface itself, as registered in _members; it is used only for the
		/// instance check in Validate.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns a managed wrapper for the handle; transfer decides whether the wrapper takes
		/// ownership of the JNI reference.
		/// </summary>
		public static new global::Com.Razorpay.IPaymentResultWithDataListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPaymentResultWithDataListener> (handle, transfer);
		}

		/// <summary>
		/// Validate runs in the constructor initializer, before the base constructor. A handle
		/// whose object does not implement the interface therefore throws InvalidCastException,
		/// naming its actual Java class, before any wrapper exists.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.PaymentResultWithDataListener"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it means a repeated Dispose skips the delete instead of
		/// freeing the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IPaymentResultWithDataListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame. It is promoted to a global reference so later calls can use it, and the local
			// one is freed at once.
			IntPtr  local_ref  =  JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached on first request, so the native-callable wrapper around the n_ method is created
		/// only once and then reused.
		/// </summary>
		static Delegate cb_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_;
#pragma warning disable 0169
		static Delegate GetOnPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_Handler ()
		{
			if (cb_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_ == null)
				cb_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPILL_V) n_OnPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_);
			return cb_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_;
		}

		/// <summary>
		/// The references passed in belong to the calling JNI frame, so each is read with
		/// DoNotTransfer and never released here.
		/// </summary>
		static void n_OnPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_ (IntPtr jnienv, IntPtr native__this, int intParam, IntPtr native_strParam, IntPtr native_p2)
		{
			global::Com.Razorpay.IPaymentResultWithDataListener __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPaymentResultWithDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string strParam = JNIEnv.GetString (native_strParam, JniHandleOwnership.DoNotTransfer);
			global::Com.Razorpay.PaymentData p2 = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.OnPaymentError (intParam, strParam, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID, zero until the first call looks it up in class_ref by name and
		/// JNI signature.
		/// </summary>
		IntPtr id_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_;
		public unsafe void OnPaymentError (int intParam, string strParam, global::Com.Razorpay.PaymentData p2)
		{
			if (id_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_ == IntPtr.Zero)
				id_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_ = JNIEnv.GetMethodID (class_ref, "onPaymentError", "(ILjava/lang/String;Lcom/razorpay/PaymentData;)V");
			// NewString produces a local reference, which is deleted once the Java call returns so
			// repeated calls do not fill the local reference table.
			IntPtr native_strParam = JNIEnv.NewString (strParam);
			// Three stack slots, in the order of the Java signature (int, String, PaymentData). A
			// null p2 is passed as a zero handle, which Java receives as null.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (intParam);
			__args [1] = new JValue (native_strParam);
			__args [2] = new JValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onPaymentError_ILjava_lang_String_Lcom_razorpay_PaymentData_, __args);
			JNIEnv.DeleteLocalRef (native_strParam);
		}

		static Delegate cb_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_;
#pragma warning disable 0169
		static Delegate GetOnPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_Handler ()
		{
			if (cb_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_ == null)
				cb_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_OnPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_);
			return cb_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_;
		}

		static void n_OnPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_ (IntPtr jnienv, IntPtr native__this, IntPtr native_strParam, IntPtr native_p1)
		{
			global::Com.Razorpay.IPaymentResultWithDataListener __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPaymentResultWithDataListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string strParam = JNIEnv.GetString (native_strParam, JniHandleOwnership.DoNotTransfer);
			global::Com.Razorpay.PaymentData p1 = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnPaymentSuccess (strParam, p1);
		}
#pragma warning restore 0169

		IntPtr id_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_;
		/// <summary>
		/// Same pattern as OnPaymentError, with two slots: the string, then the PaymentData handle
		/// or zero for null.
		/// </summary>
		public unsafe void OnPaymentSuccess (string strParam, global::Com.Razorpay.PaymentData p1)
		{
			if (id_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_ == IntPtr.Zero)
				id_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_ = JNIEnv.GetMethodID (class_ref, "onPaymentSuccess", "(Ljava/lang/String;Lcom/razorpay/PaymentData;)V");
			IntPtr native_strParam = JNIEnv.NewString (strParam);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_strParam);
			__args [1] = new JValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onPaymentSuccess_Ljava_lang_String_Lcom_razorpay_PaymentData_, __args);
			JNIEnv.DeleteLocalRef (native_strParam);
		}

		/// <summary>
		/// Ties the Java interface name to this type; JniPeerMembers, ThresholdType and
		/// java_class_ref all read from it.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/razorpay/PaymentResultWithDataListener", typeof (IPaymentResultWithDataListenerInvoker));
	}

	/// <summary>
	/// The managed-side implementation handed to Java. Its callbacks raise whichever handler is
	/// attached, passing the stored sender, and they do nothing when that handler is null.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("mono/com/razorpay/PaymentResultWithDataListenerImplementor")]
	internal sealed class IPaymentResultWithDataListenerImplementor : global::Java.Lang.Object, global::Com.Razorpay.IPaymentResultWithDataListener {
		object sender;

		public IPaymentResultWithDataListenerImplementor (object sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/razorpay/PaymentResultWithDataListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}
		public EventHandler<global::Com.Razorpay.PaymentErrorEventArgs> OnPaymentErrorHandler;
		public EventHandler<global::Com.Razorpay.PaymentSuccessEventArgs> OnPaymentSuccessHandler;

		public void OnPaymentError (int intParam, string strParam, global::Com.Razorpay.PaymentData p2)
		{
			var __h = OnPaymentErrorHandler;
			// The PaymentData reference is passed unchanged into the event args, together with the
			// code and description.
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentErrorEventArgs (intParam, strParam, p2));
		}

		public void OnPaymentSuccess (string strParam, global::Com.Razorpay.PaymentData p1)
		{
			var __h = OnPaymentSuccessHandler;
			if (__h != null)
				__h (sender, new global::Com.Razorpay.PaymentSuccessEventArgs (strParam, p1));
		}

		/// <summary>
		/// True only when neither handler is set, which lets a caller tell that no subscriber
		/// remains.
		/// </summary>
		internal static bool __IsEmpty (IPaymentResultWithDataListenerImplementor value)
		{
			return value.OnPaymentErrorHandler == null && value.OnPaymentSuccessHandler == null;
		}
	}
}

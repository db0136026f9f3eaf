/*
 * Managed view of a Java payment-result object that is also Java-serializable, exposing seven
 * read-only properties. Each getter calls the matching Java getter through virtual JNI dispatch
 * and converts the result to a managed string or JSON object. Each property also has a paired
 * static n_ callback and a lazily built delegate, so that a managed subclass overriding the
 * property can answer when Java calls the getter.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	[global::Android.Runtime.Register ("com/razorpay/PaymentData", DoNotGenerateAcw=true)]
	public class PaymentData : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Shared across all instances, this table caches the class and method lookups keyed by the
		/// name-plus-signature strings used below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PaymentData", typeof (PaymentData));

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected PaymentData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PaymentData () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already set, the Java object exists and a second one must not be
			// created.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// The no-argument constructor signature takes no arguments, so null is passed for the
			// argument pointer.
			JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

#pragma warning disable 0169
		/// <summary>
		/// The Register attribute on Data names GetGetDataHandler as its connector, and this field
		/// caches the delegate it builds.
		/// </summary>
		static Delegate cb_getData;
		static Delegate GetGetDataHandler ()
		{
			if (cb_getData == null)
				cb_getData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetData);
			return cb_getData;
		}
#pragma warning restore 0169

		static IntPtr n_GetData (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Data property is virtual, so a managed override supplies the value.
			// ToLocalJniHandle returns a new local reference, which JNI hands back to the Java
			// caller.
			return JNIEnv.ToLocalJniHandle (__this.Data);
		}

		public virtual unsafe global::Org.Json.JSONObject Data {
			[global::Android.Runtime.Register ("getData", "()Lorg/json/JSONObject;", "GetGetDataHandler")]
			get {
				// Virtual dispatch honours a Java subclass override of getData. The returned local
				// reference is passed with TransferLocalRef, so GetObject takes ownership and
				// releases it.
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getData.()Lorg/json/JSONObject;", this, null);
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Built on the first request and then reused, the same way as cb_getData.
		/// </summary>
		static Delegate cb_getExternalWallet;
		static Delegate GetGetExternalWalletHandler ()
		{
			if (cb_getExternalWallet == null)
				cb_getExternalWallet = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExternalWallet);
			return cb_getExternalWallet;
		}
#pragma warning restore 0169

		static IntPtr n_GetExternalWallet (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// NewString creates a local reference that is returned to Java, and the JNI frame
			// reclaims it after the call returns.
			return JNIEnv.NewString (__this.ExternalWallet);
		}

		public virtual unsafe string ExternalWallet {
			[global::Android.Runtime.Register ("getExternalWallet", "()Ljava/lang/String;", "GetGetExternalWalletHandler")]
			get {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getExternalWallet.()Ljava/lang/String;", this, null);
				// GetString copies the Java string into a managed string and, because ownership is
				// transferred, deletes the local reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for getOrderId, built on the first request.
		/// </summary>
		static Delegate cb_getOrderId;
		static Delegate GetGetOrderIdHandler ()
		{
			if (cb_getOrderId == null)
				cb_getOrderId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetOrderId);
			return cb_getOrderId;
		}
#pragma warning restore 0169

		static IntPtr n_GetOrderId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reads the possibly overridden OrderId and returns it to Java as a new string
			// reference.
			return JNIEnv.NewString (__this.OrderId);
		}

		public virtual unsafe string OrderId {
			[global::Android.Runtime.Register ("getOrderId", "()Ljava/lang/String;", "GetGetOrderIdHandler")]
			get {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getOrderId.()Ljava/lang/String;", this, null);
				// The string is converted and its local reference is released in a single step.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for getPaymentId, built on the first request.
		/// </summary>
		static Delegate cb_getPaymentId;
		static Delegate GetGetPaymentIdHandler ()
		{
			if (cb_getPaymentId == null)
				cb_getPaymentId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetPaymentId);
			return cb_getPaymentId;
		}
#pragma warning restore 0169

		static IntPtr n_GetPaymentId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The value comes from the managed PaymentId property, so a subclass override is what
			// Java sees.
			return JNIEnv.NewString (__this.PaymentId);
		}

		public virtual unsafe string PaymentId {
			[global::Android.Runtime.Register ("getPaymentId", "()Ljava/lang/String;", "GetGetPaymentIdHandler")]
			get {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getPaymentId.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for getSignature, built on the first request.
		/// </summary>
		static Delegate cb_getSignature;
		static Delegate GetGetSignatureHandler ()
		{
			if (cb_getSignature == null)
				cb_getSignature = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSignature);
			return cb_getSignature;
		}
#pragma warning restore 0169

		static IntPtr n_GetSignature (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed Signature value to Java as a new local string reference.
			return JNIEnv.NewString (__this.Signature);
		}

		public virtual unsafe string Signature {
			[global::Android.Runtime.Register ("getSignature", "()Ljava/lang/String;", "GetGetSignatureHandler")]
			get {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSignature.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for getUserContact, built on the first request.
		/// </summary>
		static Delegate cb_getUserContact;
		static Delegate GetGetUserContactHandler ()
		{
			if (cb_getUserContact == null)
				cb_getUserContact = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserContact);
			return cb_getUserContact;
		}
#pragma warning restore 0169

		static IntPtr n_GetUserContact (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed UserContact value to Java as a new local string reference.
			return JNIEnv.NewString (__this.UserContact);
		}

		public virtual unsafe string UserContact {
			[global::Android.Runtime.Register ("getUserContact", "()Ljava/lang/String;", "GetGetUserContactHandler")]
			get {
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getUserContact.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

#pragma warning disable 0169
		/// <summary>
		/// Cached delegate for getUserEmail, built on the first request.
		/// </summary>
		static Delegate cb_getUserEmail;
		static Delegate GetGetUserEmailHandler ()
		{
			if (cb_getUserEmail == null)
				cb_getUserEmail = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUserEmail);
			return cb_getUserEmail;
		}
#pragma warning restore 0169

		static IntPtr n_GetUserEmail (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Razorpay.PaymentData __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PaymentData> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed UserEmail value to Java as a new local string reference.
			return JNIEnv.NewString (__this.UserEmail);
		}

		public virtual unsafe string UserEmail {
			[global::Android.Runtime.Register ("getUserEmail", "()Ljava/lang/String;", "GetGetUserEmailHandler")]
			get {
				// The lookup key must match the Java name and signature exactly, or the method
				// lookup fails at call time.
				JniObjectReference __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getUserEmail.()Ljava/lang/String;", this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}
}

/*
 * Lets managed code call onResponse on a Java object that implements the JSON callback interface,
 * and gives Java an entry point for calling onResponse on a managed implementation. A constructed
 * wrapper first checks that the handle really implements the interface. It then keeps its own
 * global reference to the object's runtime class, which it uses for method lookup and releases in
 * Dispose. Outgoing calls use a method ID that is looked up once and cached per instance. Incoming
 * calls go through a delegate that is created once and shared.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay
{
	[global::Android.Runtime.Register("com/razorpay/RzpJSONCallback", DoNotGenerateAcw=true)]
	internal class IRzpJSONCallbackInvoker : global::Java.Lang.Object, global::Com.Razorpay.IRzpJSONCallback {
		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance. It is
		/// created in the constructor, used for the method ID lookup and ThresholdClass, and
		/// deleted in Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Razorpay.IRzpJSONCallback GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Razorpay.IRzpJSONCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor, so a handle that does not implement the interface
		/// throws InvalidCastException before the wrapper takes ownership of it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.RzpJSONCallback"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check and the reset mean that repeated Dispose calls delete the global
			// reference only once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRzpJSONCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that dies with the current JNI frame. It is
			// promoted to a global reference so it outlives that frame, and the local one is
			// deleted at once so it does not fill the local reference table.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/RzpJSONCallback", typeof (IRzpJSONCallbackInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

#pragma warning disable 0169
		static Delegate cb_onResponse_Lorg_json_JSONObject_;
		static Delegate GetOnResponse_Lorg_json_JSONObject_Handler ()
		{
			// The delegate is built on the first request and reused afterwards; there is no lock,
			// so concurrent first calls may each build one.
			if (cb_onResponse_Lorg_json_JSONObject_ == null)
				cb_onResponse_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnResponse_Lorg_json_JSONObject_);
			return cb_onResponse_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Java calls this entry point. Both handles are wrapped with DoNotTransfer because JNI
		/// owns them for the duration of the call.
		/// </summary>
		static void n_OnResponse_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Razorpay.IRzpJSONCallback __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IRzpJSONCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Org.Json.JSONObject p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnResponse (p0);
		}
#pragma warning restore 0169

		IntPtr id_onResponse_Lorg_json_JSONObject_;
		public unsafe void OnResponse (global::Org.Json.JSONObject p0)
		{
			// The ID is resolved against this instance's own class reference and stays valid while
			// that class is loaded, so caching it per instance is sufficient.
			if (id_onResponse_Lorg_json_JSONObject_ == IntPtr.Zero)
				id_onResponse_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "onResponse", "(Lorg/json/JSONObject;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onResponse_Lorg_json_JSONObject_, __args);
		}

	}
}

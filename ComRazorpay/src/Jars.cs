/*
 * Exposes a Java checkout fragment and its nested builder to C# through JNI. Each public method
 * packs its arguments into a stack-allocated JniArgumentValue array, turning strings and Java
 * objects into JNI references, and invokes the matching Java member through the class's shared
 * JniPeerMembers lookup. Calls from Java come in through the static n_* callbacks, which the
 * runtime finds through the connector names in the Register attributes. These callbacks map the
 * incoming handle back to its managed wrapper and call the virtual C# method, so a subclass
 * override runs. The instance setters and Open act on one Java object, while Preload,
 * ClearUserData and HandleActivityResult are static and need no instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']"
	[Register ("com/razorpay/Checkout", DoNotGenerateAcw=true)]
	public class Checkout : global::Android.App.Fragment {

		/// <summary>
		/// These are const values registered under the Java field names, so their numbers are
		/// copied into every calling assembly at compile time; changing one here takes effect in
		/// callers only after they are rebuilt.
		/// </summary>
		[Register ("INCOMPATIBLE_PLUGIN")]
		public const int IncompatiblePlugin = 7;

		[Register ("INVALID_OPTIONS")]
		public const int InvalidOptions = 3;

		[Register ("NETWORK_ERROR")]
		public const int NetworkError = 2;

		[Register ("PAYMENT_CANCELED")]
		public const int PaymentCanceled = 0;

		[Register ("RZP_REQUEST_CODE")]
		public const int RzpRequestCode = 62442;

		[Register ("TLS_ERROR")]
		public const int TlsError = 6;

		/// <summary>
		/// This is the activation constructor: the runtime uses it to wrap an existing Java object,
		/// and transfer says whether the wrapper takes over the given reference.
		/// </summary>
		protected Checkout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Caches the JNI class lookup for the Java class once per process; every instance and
		/// static call below resolves its method IDs through this object by the encoded
		/// name-plus-signature strings.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/Checkout", typeof (Checkout));
		/// <summary>
		/// Raw JNI class handle, owned by _members; callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning the shared _members makes the base Java.Lang.Object machinery resolve members
		/// against this Java class rather than a superclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the runtime which Java class and managed type this
		/// binding stands for, so it can tell whether an instance is exactly this type or a managed
		/// subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/constructor[@name='Checkout' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Checkout ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means the object is being built for an already existing Java
			// instance, so no second Java object may be created.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() is used instead of typeof(Checkout) so that a managed subclass creates an
			// instance of its own Java counterpart.
			var __ret = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// Takes ownership of the local reference returned by the create step; the wrapper
			// turns it into the handle it keeps.
			SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java no-argument constructor on the object now bound to this wrapper, which
			// completes construction.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		
		[global::System.Obsolete (@"deprecated")]
		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='setPublicKey' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setPublicKey", "(Ljava/lang/String;)V", "")]
		public unsafe void SetPublicKey (string public_key)
		{
			// Makes a JNI local reference to a new Java string; it must be freed after the call.
			IntPtr native_public_key = JNIEnv.NewString (public_key);
			// try/finally guarantees the local string reference is deleted even when the Java call
			// throws.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_public_key);
				// A nonvirtual call always runs the Java class's own setPublicKey, even when this
				// object is a managed subclass.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setPublicKey.(Ljava/lang/String;)V", this, __args);
			} finally {
				// Frees the local reference at once; repeated calls in a long-running native frame
				// would otherwise fill the JNI local reference table.
				JNIEnv.DeleteLocalRef (native_public_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='clearUserData' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("clearUserData", "(Landroid/content/Context;)V", "")]
		public static unsafe void ClearUserData (global::Android.Content.Context context)
		{
			// Static call; it needs no Checkout instance.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent as a JNI null reference. A non-null one is cast to
				// Java.Lang.Object to get its handle, so the context must be a bound Java object.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod ("clearUserData.(Landroid/content/Context;)V", __args);
			} finally {
				// Keeps the managed wrapper alive until the Java call returns; without it the
				// collector could finalize the wrapper and release the handle while Java still
				// uses it.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='setFullScreenDisable' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setFullScreenDisable", "(Z)V", "")]
		public unsafe void SetFullScreenDisable (bool isDisable)
		{
			// A bool needs no conversion or cleanup, so this method has no try/finally.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (isDisable);
			// Like the other setters, this is a nonvirtual call and always reaches the Java
			// implementation directly.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setFullScreenDisable.(Z)V", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='setKeyID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setKeyID", "(Ljava/lang/String;)V", "")]
		public unsafe void SetKeyID (string public_key)
		{
			// Same steps as SetPublicKey, but it calls the Java method setKeyID; the parameter
			// name does not change which Java method is invoked.
			IntPtr native_public_key = JNIEnv.NewString (public_key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_public_key);
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setKeyID.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_public_key);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='setImage' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setImage", "(I)V", "")]
		public unsafe void SetImage (int image)
		{
			// The int is passed through unchanged; its meaning is left to the Java side.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (image);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod ("setImage.(I)V", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='preload' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("preload", "(Landroid/content/Context;)V", "")]
		public static unsafe void Preload (global::Android.Content.Context context)
		{
			// Static, with the same null handling and KeepAlive pattern as ClearUserData.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				_members.StaticMethods.InvokeVoidMethod ("preload.(Landroid/content/Context;)V", __args);
			} finally {
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='open' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='org.json.JSONObject']]"
		[Register ("open", "(Landroid/app/Activity;Lorg/json/JSONObject;)V", "")]
		public unsafe void Open (global::Android.App.Activity a, global::Org.Json.JSONObject o)
		{
			// Both arguments are reference types, so each gets a null check and a KeepAlive.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (a == null ? IntPtr.Zero : ((global::Java.Lang.Object) a).Handle);
				__args [1] = new JniArgumentValue (o == null ? IntPtr.Zero : ((global::Java.Lang.Object) o).Handle);
				// Arguments keep Java's order: the activity first, then the JSON object.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("open.(Landroid/app/Activity;Lorg/json/JSONObject;)V", this, __args);
			} finally {
				// Keeps a and o alive across the call, so their handles stay valid until Java
				// returns.
				global::System.GC.KeepAlive (a);
				global::System.GC.KeepAlive (o);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='handleActivityResult' and count(parameter)=6 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='android.content.Intent'] and parameter[5][@type='com.razorpay.PaymentResultWithDataListener'] and parameter[6][@type='com.razorpay.ExternalWalletListener']]"
		[Register ("handleActivityResult", "(Landroid/app/Activity;IILandroid/content/Intent;Lcom/razorpay/PaymentResultWithDataListener;Lcom/razorpay/ExternalWalletListener;)V", "")]
		public static unsafe void HandleActivityResult (global::Android.App.Activity activity, int requestCode, int resultCode, global::Android.Content.Intent data, global::Com.Razorpay.IPaymentResultWithDataListener listener, global::Com.Razorpay.IExternalWalletListener externalWalletListener)
		{
			// Static call that forwards all six activity-result values to Java in the order of the
			// JNI signature.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (activity == null ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
				// requestCode and resultCode are plain ints and need no reference handling or
				// KeepAlive.
				__args [1] = new JniArgumentValue (requestCode);
				__args [2] = new JniArgumentValue (resultCode);
				__args [3] = new JniArgumentValue (data == null ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				// The listener interfaces are cast to Java.Lang.Object to get a handle. An
				// implementation that does not derive from Java.Lang.Object throws
				// InvalidCastException here, before Java is called.
				__args [4] = new JniArgumentValue (listener == null ? IntPtr.Zero : ((global::Java.Lang.Object) listener).Handle);
				__args [5] = new JniArgumentValue (externalWalletListener == null ? IntPtr.Zero : ((global::Java.Lang.Object) externalWalletListener).Handle);
				// The whole descriptor string must match the Java method exactly, or the method
				// lookup fails at runtime.
				_members.StaticMethods.InvokeVoidMethod ("handleActivityResult.(Landroid/app/Activity;IILandroid/content/Intent;Lcom/razorpay/PaymentResultWithDataListener;Lcom/razorpay/ExternalWalletListener;)V", __args);
			} finally {
				// Only the four reference arguments need to be kept alive; the two ints are copied
				// by value into __args.
				global::System.GC.KeepAlive (activity);
				global::System.GC.KeepAlive (data);
				global::System.GC.KeepAlive (listener);
				global::System.GC.KeepAlive (externalWalletListener);
			}
		}

		/// <summary>
		/// Cached delegate for the onError connector, created on first use and then reused so the
		/// runtime gets the same delegate each time.
		/// </summary>
		static Delegate cb_onError_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnError_ILjava_lang_String_Handler ()
		{
			// JNINativeWrapper.CreateDelegate wraps the callback so that a managed exception
			// thrown inside it is handled at the JNI boundary instead of unwinding into Java
			// frames.
			if (cb_onError_ILjava_lang_String_ == null)
				cb_onError_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_OnError_ILjava_lang_String_);
			return cb_onError_ILjava_lang_String_;
		}

		/// <summary>
		/// Entry point called from Java. The signature must match _JniMarshal_PPIL_V: the JNI env,
		/// the Java this, an int and a string reference.
		/// </summary>
		static void n_OnError_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int code, IntPtr native_message)
		{
			// DoNotTransfer, because the reference belongs to the calling Java frame; the lookup
			// returns the existing managed wrapper for that Java object.
			global::Com.Razorpay.Checkout __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without taking ownership of
			// native_message.
			string message = JNIEnv.GetString (native_message, JniHandleOwnership.DoNotTransfer);
			// Virtual call, so a C# subclass override of OnError receives the error.
			__this.OnError (code, message);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='onError' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("onError", "(ILjava/lang/String;)V", "GetOnError_ILjava_lang_String_Handler")]
		public virtual unsafe void OnError (int code, string message)
		{
			// Called from C#, this forwards to Java's onError. The string reference is freed in
			// the finally block.
			IntPtr native_message = JNIEnv.NewString (message);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (code);
				__args [1] = new JniArgumentValue (native_message);
				// Virtual dispatch here, unlike the setters, so the call follows Java's override
				// rules for onError.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onError.(ILjava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_message);
			}
		}

		/// <summary>
		/// Cached connector delegate for onSuccess, built the same way as
		/// cb_onError_ILjava_lang_String_.
		/// </summary>
		static Delegate cb_onSuccess_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnSuccess_Ljava_lang_String_Handler ()
		{
			if (cb_onSuccess_Ljava_lang_String_ == null)
				cb_onSuccess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSuccess_Ljava_lang_String_);
			return cb_onSuccess_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for onSuccess: it resolves the wrapper, copies the ID string and
		/// calls the virtual OnSuccess.
		/// </summary>
		static void n_OnSuccess_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_razorpayPaymentID)
		{
			global::Com.Razorpay.Checkout __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string razorpayPaymentID = JNIEnv.GetString (native_razorpayPaymentID, JniHandleOwnership.DoNotTransfer);
			// Reaches a subclass override if there is one; otherwise the base OnSuccess below
			// calls back into Java.
			__this.OnSuccess (razorpayPaymentID);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout']/method[@name='onSuccess' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("onSuccess", "(Ljava/lang/String;)V", "GetOnSuccess_Ljava_lang_String_Handler")]
		public virtual unsafe void OnSuccess (string razorpayPaymentID)
		{
			// Same pattern as OnError: make a local string reference, make a virtual Java call,
			// then delete the reference.
			IntPtr native_razorpayPaymentID = JNIEnv.NewString (razorpayPaymentID);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_razorpayPaymentID);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onSuccess.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_razorpayPaymentID);
			}
		}


		// Metadata.xml XPath class reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']"
		[Register ("com/razorpay/Checkout$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object {

			/// <summary>
			/// The nested class has its own peer-member cache keyed by the JNI name of the inner
			/// class, with the $ separator.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/Checkout$Builder", typeof (Builder));
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Activation constructor used when Java hands back a Builder that has no managed
			/// wrapper yet.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']/constructor[@name='Checkout.Builder' and count(parameter)=0]"
			[Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same guard as the Checkout constructor: skip creation when a Java instance
				// already exists.
				if (Handle != IntPtr.Zero)
					return;

				var __ret = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__ret.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			}
			
			/// <summary>
			/// Each Builder method has a cached connector delegate, so a managed subclass can
			/// override it and be called from Java.
			/// </summary>
			static Delegate cb_disableFullscreen_Z;
#pragma warning disable 0169
			static Delegate GetDisableFullscreen_ZHandler ()
			{
				if (cb_disableFullscreen_Z == null)
					cb_disableFullscreen_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_DisableFullscreen_Z);
				return cb_disableFullscreen_Z;
			}

			/// <summary>
			/// The result is returned to Java as a new local reference; Java receives null if the
			/// override returns null.
			/// </summary>
			static IntPtr n_DisableFullscreen_Z (IntPtr jnienv, IntPtr native__this, bool isDisable)
			{
				global::Com.Razorpay.Checkout.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				// The managed Builder result is converted to a JNI local handle owned by the
				// calling Java frame.
				return JNIEnv.ToLocalJniHandle (__this.DisableFullscreen (isDisable));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']/method[@name='disableFullscreen' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register ("disableFullscreen", "(Z)Lcom/razorpay/Checkout$Builder;", "GetDisableFullscreen_ZHandler")]
			public virtual unsafe global::Com.Razorpay.Checkout.Builder DisableFullscreen (bool isDisable)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (isDisable);
				// The Java method returns a Builder, which allows chained calls such as new
				// Builder().SetKeyId(k).SetImage(i).Build().
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("disableFullscreen.(Z)Lcom/razorpay/Checkout$Builder;", this, __args);
				// TransferLocalRef hands the returned local reference to the wrapper lookup, so it
				// is released and not leaked.
				return global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			static Delegate cb_setImage_I;
#pragma warning disable 0169
			static Delegate GetSetImage_IHandler ()
			{
				if (cb_setImage_I == null)
					cb_setImage_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_SetImage_I);
				return cb_setImage_I;
			}

			static IntPtr n_SetImage_I (IntPtr jnienv, IntPtr native__this, int image)
			{
				global::Com.Razorpay.Checkout.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.SetImage (image));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']/method[@name='setImage' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setImage", "(I)Lcom/razorpay/Checkout$Builder;", "GetSetImage_IHandler")]
			public virtual unsafe global::Com.Razorpay.Checkout.Builder SetImage (int image)
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (image);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setImage.(I)Lcom/razorpay/Checkout$Builder;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Connector for setKeyId; note the lowercase d, which differs from the Checkout method
			/// setKeyID.
			/// </summary>
			static Delegate cb_setKeyId_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetKeyId_Ljava_lang_String_Handler ()
			{
				if (cb_setKeyId_Ljava_lang_String_ == null)
					cb_setKeyId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_SetKeyId_Ljava_lang_String_);
				return cb_setKeyId_Ljava_lang_String_;
			}

			static IntPtr n_SetKeyId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_public_key)
			{
				global::Com.Razorpay.Checkout.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string public_key = JNIEnv.GetString (native_public_key, JniHandleOwnership.DoNotTransfer);
				// The managed string from GetString goes to the virtual SetKeyId, and its Builder
				// result is handed back to Java as a local handle.
				return JNIEnv.ToLocalJniHandle (__this.SetKeyId (public_key));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']/method[@name='setKeyId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[Register ("setKeyId", "(Ljava/lang/String;)Lcom/razorpay/Checkout$Builder;", "GetSetKeyId_Ljava_lang_String_Handler")]
			public virtual unsafe global::Com.Razorpay.Checkout.Builder SetKeyId (string public_key)
			{
				// The local string reference is deleted in finally after the Java call has read
				// it.
				IntPtr native_public_key = JNIEnv.NewString (public_key);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_public_key);
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setKeyId.(Ljava/lang/String;)Lcom/razorpay/Checkout$Builder;", this, __args);
					// Returning inside try still runs the finally block, so the string reference
					// is freed after the result is wrapped.
					return global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_public_key);
				}
			}

			/// <summary>
			/// Connector cache for build; it takes no arguments, hence the PP_L marshal type.
			/// </summary>
			static Delegate cb_build;
#pragma warning disable 0169
			static Delegate GetBuildHandler ()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Lets Java reach a managed Build override; the Checkout it returns is converted to a
			/// local handle.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.Checkout.Builder __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='Checkout.Builder']/method[@name='build' and count(parameter)=0]"
			[Register ("build", "()Lcom/razorpay/Checkout;", "GetBuildHandler")]
			public virtual unsafe global::Com.Razorpay.Checkout Build ()
			{
				// null is passed for the arguments because build takes none.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("build.()Lcom/razorpay/Checkout;", this, null);
				// The Checkout is wrapped with TransferLocalRef, so the caller gets a managed
				// Checkout that owns its reference.
				return global::Java.Lang.Object.GetObject<global::Com.Razorpay.Checkout> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			
		}
	}
}

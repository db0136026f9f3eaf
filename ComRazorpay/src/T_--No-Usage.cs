/*
 * Wraps a Java object that implements the interface named in the Register attribute, so managed
 * code can call its methods and Java can call back into a managed implementation. Construction
 * checks the handle against the interface class, then keeps a global reference to the object's
 * actual runtime class. Each outgoing call looks up its Java method ID against that class once and
 * caches it in a per-instance field. It then packs the arguments into a stack array of JValue and
 * invokes through JNIEnv, deleting any temporary string references afterwards. Each incoming path
 * pairs a lazily built static delegate with a static n_ method that finds the managed peer,
 * converts arguments and forwards to the interface member.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {
#pragma warning disable 1591

		// Metadata.xml XPath class reference: path="/api/package[@name='com.razorpay']/interface[@name='PluginCheckoutInteractor']"
		[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutInteractor", DoNotGenerateAcw=true)]
		internal class IPluginCheckoutInteractorInvoker : global::Java.Lang.Object, global::Com.Razorpay.IPluginCheckoutInteractor {
			/// <summary>
			/// Binds this type to the Java interface name given in the Register attribute.
			/// JniPeerType resolves that Java class, and java_class_ref exposes its raw handle for
			/// the instance check in Validate. The field is static, so every invoker instance
			/// shares one lookup.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PluginCheckoutInteractor", typeof (IPluginCheckoutInteractorInvoker));

			/// <summary>
			/// Handle of the interface class itself, not of the wrapped object's class. Validate
			/// needs the interface here so that any implementing class passes the IsInstanceOf
			/// test.
			/// </summary>
			static IntPtr java_class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			/// <summary>
			/// Global reference to the concrete Java class of the wrapped object. It is set once in
			/// the constructor and freed in Dispose. Every method ID below is resolved against it,
			/// so methods declared on the interface are found through the implementing class. It
			/// reads IntPtr.Zero after disposal.
			/// </summary>
			IntPtr class_ref;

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
			/// Maps a raw JNI handle to a managed IPluginCheckoutInteractor through the runtime's
			/// peer lookup. The transfer value says whether the caller's reference is handed over,
			/// so passing TransferLocalRef for a reference the caller still uses would release it
			/// too early.
			/// </summary>
			public static global::Com.Razorpay.IPluginCheckoutInteractor GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (handle, transfer);
			}

			/// <summary>
			/// Runs as the argument to the base constructor, so a handle whose object does not
			/// implement the interface is rejected before a peer exists. The message names the
			/// object's real Java class first and the expected interface second; an object of class
			/// java.lang.String would report 'java.lang.String' as the type that could not be
			/// converted.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.razorpay.PluginCheckoutInteractor"));
				return handle;
			}

			/// <summary>
			/// Deletes the class global reference only when one is held, then zeroes the field. A
			/// second Dispose therefore skips the delete instead of releasing the same reference
			/// twice, and the base disposal still runs each time.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Because Validate runs inside the base-constructor call, an incompatible handle
			/// throws before this body runs, and no class reference is ever allocated for it.
			/// </summary>
			public IPluginCheckoutInteractorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// GetObjectClass yields a local reference that is valid only in the current JNI
				// frame. It is promoted to a global reference that survives later calls, and the
				// local one is then dropped to free its slot in the local reference table.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Delegate for Java-to-managed calls of getSdkPlugins, created on first request and
			/// reused afterwards. Keeping it in a static field keeps it reachable, so the garbage
			/// collector cannot collect it while native code may call through it.
			/// </summary>
			static Delegate cb_getSdkPlugins;
#pragma warning disable 0169
			/// <summary>
			/// The null check is not locked, so two threads can each build a delegate; the later
			/// assignment wins and both wrap the same n_GetSdkPlugins.
			/// </summary>
			static Delegate GetGetSdkPluginsHandler ()
			{
				if (cb_getSdkPlugins == null)
					cb_getSdkPlugins = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSdkPlugins);
				return cb_getSdkPlugins;
			}

			/// <summary>
			/// Entry point when Java calls getSdkPlugins on a managed implementation. It resolves
			/// the managed object behind native__this without taking ownership of the JNI
			/// reference, reads SdkPlugins and returns it to Java as a new string reference.
			/// </summary>
			static IntPtr n_GetSdkPlugins (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.SdkPlugins);
			}
#pragma warning restore 0169

			/// <summary>
			/// Method ID cache for getSdkPlugins; zero means not yet looked up. It is per instance
			/// because it is resolved against this instance's class_ref.
			/// </summary>
			IntPtr id_getSdkPlugins;
			public string SdkPlugins {
				get {
					// The lookup happens only on the first read, and later reads reuse the stored
					// ID. A race between threads only repeats the lookup. The signature
					// ()Ljava/lang/String; must match the Java declaration exactly for GetMethodID
					// to find it.
					if (id_getSdkPlugins == IntPtr.Zero)
						id_getSdkPlugins = JNIEnv.GetMethodID (class_ref, "getSdkPlugins", "()Ljava/lang/String;");
					// CallObjectMethod returns a local reference. TransferLocalRef hands it to
					// GetString, which converts it and releases it, so repeated reads do not pile
					// up local references.
					return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getSdkPlugins), JniHandleOwnership.TransferLocalRef);
				}
			}

			/// <summary>
			/// Cached delegate for incoming processPayment calls. Its marshal type takes the
			/// environment pointer, the receiver and one object reference, and returns nothing,
			/// matching n_ProcessPayment_Ljava_lang_String_.
			/// </summary>
			static Delegate cb_processPayment_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetProcessPayment_Ljava_lang_String_Handler ()
			{
				if (cb_processPayment_Ljava_lang_String_ == null)
					cb_processPayment_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ProcessPayment_Ljava_lang_String_);
				return cb_processPayment_Ljava_lang_String_;
			}

			/// <summary>
			/// Reads the incoming Java string with DoNotTransfer because that reference belongs to
			/// the caller's JNI frame, not to this method, and must not be released here.
			/// </summary>
			static void n_ProcessPayment_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.ProcessPayment (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for processPayment with a one-string, void signature, filled on first call.
			/// </summary>
			IntPtr id_processPayment_Ljava_lang_String_;
			/// <summary>
			/// Creates a local Java string for p0 and passes it as the only JValue. The reference
			/// is deleted only after CallVoidMethod returns, since Java reads the string during the
			/// call. The stackalloc buffer lives in this stack frame, so the argument array makes
			/// no managed allocation.
			/// </summary>
			public unsafe void ProcessPayment (string p0)
			{
				if (id_processPayment_Ljava_lang_String_ == IntPtr.Zero)
					id_processPayment_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "processPayment", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_processPayment_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming verifyGPayResponse calls, built the same lazy way as
			/// the others and shaped for one object argument with no result.
			/// </summary>
			static Delegate cb_verifyGPayResponse_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetVerifyGPayResponse_Ljava_lang_String_Handler ()
			{
				if (cb_verifyGPayResponse_Ljava_lang_String_ == null)
					cb_verifyGPayResponse_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_VerifyGPayResponse_Ljava_lang_String_);
				return cb_verifyGPayResponse_Ljava_lang_String_;
			}

			/// <summary>
			/// Resolves the managed peer, converts the one string argument without taking its
			/// reference, and forwards to VerifyGPayResponse.
			/// </summary>
			static void n_VerifyGPayResponse_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.VerifyGPayResponse (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance ID for verifyGPayResponse, zero until the first outgoing call.
			/// </summary>
			IntPtr id_verifyGPayResponse_Ljava_lang_String_;
			/// <summary>
			/// Same steps as ProcessPayment: resolve the ID once, wrap p0 in a local Java string,
			/// invoke, then delete the local reference so it does not count against the frame's
			/// local reference limit.
			/// </summary>
			public unsafe void VerifyGPayResponse (string p0)
			{
				if (id_verifyGPayResponse_Ljava_lang_String_ == IntPtr.Zero)
					id_verifyGPayResponse_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "verifyGPayResponse", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_verifyGPayResponse_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming callNativeIntent calls, whose marshal type carries two
			/// object references after the receiver.
			/// </summary>
			static Delegate cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetCallNativeIntent_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_CallNativeIntent_Ljava_lang_String_Ljava_lang_String_);
				return cb_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Both string arguments are converted with DoNotTransfer; p0 and p1 keep the order
			/// Java passed them in.
			/// </summary>
			static void n_CallNativeIntent_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.CallNativeIntent (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for the two-string callNativeIntent signature.
			/// </summary>
			IntPtr id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_;
			/// <summary>
			/// Both Java strings are created before the argument buffer is filled, and both are
			/// deleted after the call. The slots follow the signature's order, p0 first and p1
			/// second; swapping them would silently swap the values the Java method sees.
			/// </summary>
			public unsafe void CallNativeIntent (string p0, string p1)
			{
				if (id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod  (Handle, id_callNativeIntent_Ljava_lang_String_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
			}

			/// <summary>
			/// Cached delegate for incoming checkSmsPermission calls, which take no arguments
			/// beyond the environment and the receiver.
			/// </summary>
			static Delegate cb_checkSmsPermission;
#pragma warning disable 0169
			static Delegate GetCheckSmsPermissionHandler ()
			{
				if (cb_checkSmsPermission == null)
					cb_checkSmsPermission = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_CheckSmsPermission);
				return cb_checkSmsPermission;
			}

			/// <summary>
			/// With no arguments to convert, the only work is finding the managed peer and
			/// forwarding the call.
			/// </summary>
			static void n_CheckSmsPermission (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.CheckSmsPermission ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for checkSmsPermission with signature ()V.
			/// </summary>
			IntPtr id_checkSmsPermission;
			/// <summary>
			/// With no arguments, CallVoidMethod is called without a JValue buffer, which is why
			/// this method needs no unsafe modifier and frees nothing afterwards.
			/// </summary>
			public void CheckSmsPermission ()
			{
				if (id_checkSmsPermission == IntPtr.Zero)
					id_checkSmsPermission = JNIEnv.GetMethodID (class_ref, "checkSmsPermission", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_checkSmsPermission);
			}

			/// <summary>
			/// Cached delegate for incoming invokePopup calls with one string argument.
			/// </summary>
			static Delegate cb_invokePopup_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetInvokePopup_Ljava_lang_String_Handler ()
			{
				if (cb_invokePopup_Ljava_lang_String_ == null)
					cb_invokePopup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InvokePopup_Ljava_lang_String_);
				return cb_invokePopup_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the incoming string and forwards it to InvokePopup on the managed
			/// implementation.
			/// </summary>
			static void n_InvokePopup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.InvokePopup (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance ID for invokePopup, resolved against class_ref on first use.
			/// </summary>
			IntPtr id_invokePopup_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 as a temporary Java string, calls invokePopup, and releases the temporary
			/// afterwards.
			/// </summary>
			public unsafe void InvokePopup (string p0)
			{
				if (id_invokePopup_Ljava_lang_String_ == IntPtr.Zero)
					id_invokePopup_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "invokePopup", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_invokePopup_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming isUserRegisteredOnUPI calls. Unlike the void callbacks,
			/// its marshal type declares a bool result.
			/// </summary>
			static Delegate cb_isUserRegisteredOnUPI_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetIsUserRegisteredOnUPI_Ljava_lang_String_Handler ()
			{
				if (cb_isUserRegisteredOnUPI_Ljava_lang_String_ == null)
					cb_isUserRegisteredOnUPI_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsUserRegisteredOnUPI_Ljava_lang_String_);
				return cb_isUserRegisteredOnUPI_Ljava_lang_String_;
			}

			/// <summary>
			/// The managed bool from the implementation is returned directly as the callback's
			/// result to the Java caller.
			/// </summary>
			static bool n_IsUserRegisteredOnUPI_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				bool __ret = __this.IsUserRegisteredOnUPI (p0);
				return __ret;
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for isUserRegisteredOnUPI, whose signature (Ljava/lang/String;)Z declares a
			/// boolean return.
			/// </summary>
			IntPtr id_isUserRegisteredOnUPI_Ljava_lang_String_;
			/// <summary>
			/// Uses CallBooleanMethod because the Java method returns a boolean. The result is
			/// stored before the temporary string is deleted and is returned after that cleanup.
			/// </summary>
			public unsafe bool IsUserRegisteredOnUPI (string p0)
			{
				if (id_isUserRegisteredOnUPI_Ljava_lang_String_ == IntPtr.Zero)
					id_isUserRegisteredOnUPI_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "isUserRegisteredOnUPI", "(Ljava/lang/String;)Z");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				bool __ret = JNIEnv.CallBooleanMethod  (Handle, id_isUserRegisteredOnUPI_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
				return __ret;
			}

			/// <summary>
			/// Cached delegate for incoming onCheckoutBackPress calls with no arguments.
			/// </summary>
			static Delegate cb_onCheckoutBackPress;
#pragma warning disable 0169
			static Delegate GetOnCheckoutBackPressHandler ()
			{
				if (cb_onCheckoutBackPress == null)
					cb_onCheckoutBackPress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCheckoutBackPress);
				return cb_onCheckoutBackPress;
			}

			/// <summary>
			/// Finds the managed peer and forwards the back-press notification.
			/// </summary>
			static void n_OnCheckoutBackPress (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnCheckoutBackPress ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onCheckoutBackPress with signature ()V.
			/// </summary>
			IntPtr id_onCheckoutBackPress;
			/// <summary>
			/// Argument-free call; nothing is allocated or freed around it.
			/// </summary>
			public void OnCheckoutBackPress ()
			{
				if (id_onCheckoutBackPress == IntPtr.Zero)
					id_onCheckoutBackPress = JNIEnv.GetMethodID (class_ref, "onCheckoutBackPress", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onCheckoutBackPress);
			}

			/// <summary>
			/// Cached delegate for incoming onCheckoutRendered calls with no arguments.
			/// </summary>
			static Delegate cb_onCheckoutRendered;
#pragma warning disable 0169
			static Delegate GetOnCheckoutRenderedHandler ()
			{
				if (cb_onCheckoutRendered == null)
					cb_onCheckoutRendered = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCheckoutRendered);
				return cb_onCheckoutRendered;
			}

			/// <summary>
			/// Forwards the notification to the managed implementation's OnCheckoutRendered.
			/// </summary>
			static void n_OnCheckoutRendered (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnCheckoutRendered ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onCheckoutRendered, filled on first use.
			/// </summary>
			IntPtr id_onCheckoutRendered;
			/// <summary>
			/// Resolves the ID once, then calls the Java method on this object's handle.
			/// </summary>
			public void OnCheckoutRendered ()
			{
				if (id_onCheckoutRendered == IntPtr.Zero)
					id_onCheckoutRendered = JNIEnv.GetMethodID (class_ref, "onCheckoutRendered", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onCheckoutRendered);
			}

			/// <summary>
			/// Cached delegate for incoming onComplete calls carrying one string.
			/// </summary>
			static Delegate cb_onComplete_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnComplete_Ljava_lang_String_Handler ()
			{
				if (cb_onComplete_Ljava_lang_String_ == null)
					cb_onComplete_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnComplete_Ljava_lang_String_);
				return cb_onComplete_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the incoming string without owning its reference and forwards it to
			/// OnComplete.
			/// </summary>
			static void n_OnComplete_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnComplete (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onComplete with a one-string, void signature.
			/// </summary>
			IntPtr id_onComplete_Ljava_lang_String_;
			/// <summary>
			/// Passes p0 to Java as a temporary string reference and deletes it once the call has
			/// returned.
			/// </summary>
			public unsafe void OnComplete (string p0)
			{
				if (id_onComplete_Ljava_lang_String_ == IntPtr.Zero)
					id_onComplete_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onComplete", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_onComplete_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for the argument-free onDismiss overload. The one-string overload
			/// has its own delegate field below, so the two are never mixed up.
			/// </summary>
			static Delegate cb_onDismiss;
#pragma warning disable 0169
			static Delegate GetOnDismissHandler ()
			{
				if (cb_onDismiss == null)
					cb_onDismiss = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnDismiss);
				return cb_onDismiss;
			}

			/// <summary>
			/// Forwards to the managed OnDismiss overload with no parameters.
			/// </summary>
			static void n_OnDismiss (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnDismiss ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Java declares two onDismiss overloads. This field caches the ID for ()V only,
			/// because GetMethodID tells overloads apart solely by signature.
			/// </summary>
			IntPtr id_onDismiss;
			/// <summary>
			/// Calls the argument-free overload; the string overload below resolves its own ID.
			/// </summary>
			public void OnDismiss ()
			{
				if (id_onDismiss == IntPtr.Zero)
					id_onDismiss = JNIEnv.GetMethodID (class_ref, "onDismiss", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onDismiss);
			}

			/// <summary>
			/// Cached delegate for the one-string onDismiss overload.
			/// </summary>
			static Delegate cb_onDismiss_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnDismiss_Ljava_lang_String_Handler ()
			{
				if (cb_onDismiss_Ljava_lang_String_ == null)
					cb_onDismiss_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnDismiss_Ljava_lang_String_);
				return cb_onDismiss_Ljava_lang_String_;
			}

			/// <summary>
			/// Forwards to the managed OnDismiss(string) overload, chosen by the single converted
			/// argument.
			/// </summary>
			static void n_OnDismiss_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnDismiss (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for the (Ljava/lang/String;)V overload of onDismiss, kept apart from
			/// id_onDismiss.
			/// </summary>
			IntPtr id_onDismiss_Ljava_lang_String_;
			/// <summary>
			/// Same name as the overload above, but it resolves and calls the one-string Java
			/// signature and frees its temporary string afterwards.
			/// </summary>
			public unsafe void OnDismiss (string p0)
			{
				if (id_onDismiss_Ljava_lang_String_ == IntPtr.Zero)
					id_onDismiss_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onDismiss", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_onDismiss_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming onError calls carrying one string.
			/// </summary>
			static Delegate cb_onError_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnError_Ljava_lang_String_Handler ()
			{
				if (cb_onError_Ljava_lang_String_ == null)
					cb_onError_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnError_Ljava_lang_String_);
				return cb_onError_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to OnError.
			/// </summary>
			static void n_OnError_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnError (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onError, filled on first call.
			/// </summary>
			IntPtr id_onError_Ljava_lang_String_;
			/// <summary>
			/// Sends p0 as a temporary Java string and releases it after the call.
			/// </summary>
			public unsafe void OnError (string p0)
			{
				if (id_onError_Ljava_lang_String_ == IntPtr.Zero)
					id_onError_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onError", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_onError_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming onFault calls carrying one string.
			/// </summary>
			static Delegate cb_onFault_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnFault_Ljava_lang_String_Handler ()
			{
				if (cb_onFault_Ljava_lang_String_ == null)
					cb_onFault_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnFault_Ljava_lang_String_);
				return cb_onFault_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to OnFault.
			/// </summary>
			static void n_OnFault_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnFault (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onFault with a one-string, void signature.
			/// </summary>
			IntPtr id_onFault_Ljava_lang_String_;
			/// <summary>
			/// Sends p0 as a temporary Java string and releases it once the call returns.
			/// </summary>
			public unsafe void OnFault (string p0)
			{
				if (id_onFault_Ljava_lang_String_ == IntPtr.Zero)
					id_onFault_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onFault", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_onFault_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming onLoad calls with no arguments.
			/// </summary>
			static Delegate cb_onLoad;
#pragma warning disable 0169
			static Delegate GetOnLoadHandler ()
			{
				if (cb_onLoad == null)
					cb_onLoad = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnLoad);
				return cb_onLoad;
			}

			/// <summary>
			/// Forwards the load notification to the managed implementation.
			/// </summary>
			static void n_OnLoad (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnLoad ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onLoad with signature ()V.
			/// </summary>
			IntPtr id_onLoad;
			/// <summary>
			/// Argument-free call with no references to create or delete.
			/// </summary>
			public void OnLoad ()
			{
				if (id_onLoad == IntPtr.Zero)
					id_onLoad = JNIEnv.GetMethodID (class_ref, "onLoad", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_onLoad);
			}

			/// <summary>
			/// Cached delegate for incoming onSubmit calls carrying one string.
			/// </summary>
			static Delegate cb_onSubmit_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetOnSubmit_Ljava_lang_String_Handler ()
			{
				if (cb_onSubmit_Ljava_lang_String_ == null)
					cb_onSubmit_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnSubmit_Ljava_lang_String_);
				return cb_onSubmit_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to OnSubmit.
			/// </summary>
			static void n_OnSubmit_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnSubmit (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for onSubmit, resolved against class_ref on first use.
			/// </summary>
			IntPtr id_onSubmit_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0, invokes onSubmit, then deletes the local reference.
			/// </summary>
			public unsafe void OnSubmit (string p0)
			{
				if (id_onSubmit_Ljava_lang_String_ == IntPtr.Zero)
					id_onSubmit_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSubmit", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_onSubmit_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming relay calls carrying one string.
			/// </summary>
			static Delegate cb_relay_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetRelay_Ljava_lang_String_Handler ()
			{
				if (cb_relay_Ljava_lang_String_ == null)
					cb_relay_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Relay_Ljava_lang_String_);
				return cb_relay_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to Relay.
			/// </summary>
			static void n_Relay_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Relay (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for relay with a one-string, void signature.
			/// </summary>
			IntPtr id_relay_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 as a temporary Java string for the call and frees it afterwards.
			/// </summary>
			public unsafe void Relay (string p0)
			{
				if (id_relay_Ljava_lang_String_ == IntPtr.Zero)
					id_relay_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "relay", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_relay_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming requestExtraAnalyticsData calls with no arguments.
			/// </summary>
			static Delegate cb_requestExtraAnalyticsData;
#pragma warning disable 0169
			static Delegate GetRequestExtraAnalyticsDataHandler ()
			{
				if (cb_requestExtraAnalyticsData == null)
					cb_requestExtraAnalyticsData = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RequestExtraAnalyticsData);
				return cb_requestExtraAnalyticsData;
			}

			/// <summary>
			/// Finds the managed peer and forwards the request.
			/// </summary>
			static void n_RequestExtraAnalyticsData (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.RequestExtraAnalyticsData ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for requestExtraAnalyticsData with signature ()V.
			/// </summary>
			IntPtr id_requestExtraAnalyticsData;
			/// <summary>
			/// Argument-free call; the ID lookup happens only on the first call.
			/// </summary>
			public void RequestExtraAnalyticsData ()
			{
				if (id_requestExtraAnalyticsData == IntPtr.Zero)
					id_requestExtraAnalyticsData = JNIEnv.GetMethodID (class_ref, "requestExtraAnalyticsData", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_requestExtraAnalyticsData);
			}

			/// <summary>
			/// Cached delegate for incoming requestOtpPermission calls with no arguments.
			/// </summary>
			static Delegate cb_requestOtpPermission;
#pragma warning disable 0169
			static Delegate GetRequestOtpPermissionHandler ()
			{
				if (cb_requestOtpPermission == null)
					cb_requestOtpPermission = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_RequestOtpPermission);
				return cb_requestOtpPermission;
			}

			/// <summary>
			/// Finds the managed peer and forwards the request.
			/// </summary>
			static void n_RequestOtpPermission (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.RequestOtpPermission ();
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for requestOtpPermission with signature ()V.
			/// </summary>
			IntPtr id_requestOtpPermission;
			/// <summary>
			/// Argument-free call with nothing to allocate or release.
			/// </summary>
			public void RequestOtpPermission ()
			{
				if (id_requestOtpPermission == IntPtr.Zero)
					id_requestOtpPermission = JNIEnv.GetMethodID (class_ref, "requestOtpPermission", "()V");
				JNIEnv.CallVoidMethod  (Handle, id_requestOtpPermission);
			}

			/// <summary>
			/// Cached delegate for incoming sendDataToWebView calls. Its marshal type takes an int
			/// and then an object reference after the receiver.
			/// </summary>
			static Delegate cb_sendDataToWebView_ILjava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSendDataToWebView_ILjava_lang_String_Handler ()
			{
				if (cb_sendDataToWebView_ILjava_lang_String_ == null)
					cb_sendDataToWebView_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_V) n_SendDataToWebView_ILjava_lang_String_);
				return cb_sendDataToWebView_ILjava_lang_String_;
			}

			/// <summary>
			/// The int p0 arrives by value and is used as is; only native_p1 is a reference and
			/// needs conversion to a managed string.
			/// </summary>
			static void n_SendDataToWebView_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.SendDataToWebView (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for sendDataToWebView with signature (ILjava/lang/String;)V.
			/// </summary>
			IntPtr id_sendDataToWebView_ILjava_lang_String_;
			/// <summary>
			/// p0 goes straight into a JValue, so only p1 needs a local Java string and cleanup.
			/// Slot order follows the signature, with the int first and the string second;
			/// reversing them would pass a number where Java expects an object.
			/// </summary>
			public unsafe void SendDataToWebView (int p0, string p1)
			{
				if (id_sendDataToWebView_ILjava_lang_String_ == IntPtr.Zero)
					id_sendDataToWebView_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "sendDataToWebView", "(ILjava/lang/String;)V");
				IntPtr native_p1 = JNIEnv.NewString (p1);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (native_p1);
				JNIEnv.CallVoidMethod  (Handle, id_sendDataToWebView_ILjava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p1);
			}

			/// <summary>
			/// Cached delegate for incoming setAppToken calls carrying one string.
			/// </summary>
			static Delegate cb_setAppToken_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetAppToken_Ljava_lang_String_Handler ()
			{
				if (cb_setAppToken_Ljava_lang_String_ == null)
					cb_setAppToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetAppToken_Ljava_lang_String_);
				return cb_setAppToken_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the token string and forwards it to SetAppToken.
			/// </summary>
			static void n_SetAppToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetAppToken (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for setAppToken, filled on first call.
			/// </summary>
			IntPtr id_setAppToken_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 as a temporary Java string, calls setAppToken, then releases the temporary.
			/// </summary>
			public unsafe void SetAppToken (string p0)
			{
				if (id_setAppToken_Ljava_lang_String_ == IntPtr.Zero)
					id_setAppToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setAppToken", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_setAppToken_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming setDeviceToken calls carrying one string.
			/// </summary>
			static Delegate cb_setDeviceToken_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetDeviceToken_Ljava_lang_String_Handler ()
			{
				if (cb_setDeviceToken_Ljava_lang_String_ == null)
					cb_setDeviceToken_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetDeviceToken_Ljava_lang_String_);
				return cb_setDeviceToken_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to SetDeviceToken.
			/// </summary>
			static void n_SetDeviceToken_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetDeviceToken (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for setDeviceToken with a one-string, void signature.
			/// </summary>
			IntPtr id_setDeviceToken_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 for the call and deletes the local reference after it returns.
			/// </summary>
			public unsafe void SetDeviceToken (string p0)
			{
				if (id_setDeviceToken_Ljava_lang_String_ == IntPtr.Zero)
					id_setDeviceToken_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDeviceToken", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_setDeviceToken_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming setDimensions calls with two int arguments.
			/// </summary>
			static Delegate cb_setDimensions_II;
#pragma warning disable 0169
			static Delegate GetSetDimensions_IIHandler ()
			{
				if (cb_setDimensions_II == null)
					cb_setDimensions_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPII_V) n_SetDimensions_II);
				return cb_setDimensions_II;
			}

			/// <summary>
			/// Both ints arrive by value, so the call is forwarded without any conversion.
			/// </summary>
			static void n_SetDimensions_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.SetDimensions (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for setDimensions with signature (II)V.
			/// </summary>
			IntPtr id_setDimensions_II;
			/// <summary>
			/// Both arguments are ints passed by value, so no Java objects are created and nothing
			/// needs deleting afterwards. The order p0 then p1 matches the signature.
			/// </summary>
			public unsafe void SetDimensions (int p0, int p1)
			{
				if (id_setDimensions_II == IntPtr.Zero)
					id_setDimensions_II = JNIEnv.GetMethodID (class_ref, "setDimensions", "(II)V");
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_setDimensions_II, __args);
			}

			/// <summary>
			/// Cached delegate for incoming setMerchantOptions calls carrying one string.
			/// </summary>
			static Delegate cb_setMerchantOptions_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetMerchantOptions_Ljava_lang_String_Handler ()
			{
				if (cb_setMerchantOptions_Ljava_lang_String_ == null)
					cb_setMerchantOptions_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetMerchantOptions_Ljava_lang_String_);
				return cb_setMerchantOptions_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to SetMerchantOptions.
			/// </summary>
			static void n_SetMerchantOptions_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetMerchantOptions (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for setMerchantOptions, filled on first call.
			/// </summary>
			IntPtr id_setMerchantOptions_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 as a temporary Java string, invokes the method, and frees the reference
			/// afterwards.
			/// </summary>
			public unsafe void SetMerchantOptions (string p0)
			{
				if (id_setMerchantOptions_Ljava_lang_String_ == IntPtr.Zero)
					id_setMerchantOptions_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMerchantOptions", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_setMerchantOptions_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming setPaymentID calls carrying one string.
			/// </summary>
			static Delegate cb_setPaymentID_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetSetPaymentID_Ljava_lang_String_Handler ()
			{
				if (cb_setPaymentID_Ljava_lang_String_ == null)
					cb_setPaymentID_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetPaymentID_Ljava_lang_String_);
				return cb_setPaymentID_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts the string argument and forwards it to SetPaymentID.
			/// </summary>
			static void n_SetPaymentID_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.SetPaymentID (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for setPaymentID with a one-string, void signature.
			/// </summary>
			IntPtr id_setPaymentID_Ljava_lang_String_;
			/// <summary>
			/// Wraps p0 for the call and releases the local reference once it returns.
			/// </summary>
			public unsafe void SetPaymentID (string p0)
			{
				if (id_setPaymentID_Ljava_lang_String_ == IntPtr.Zero)
					id_setPaymentID_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setPaymentID", "(Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				JNIEnv.CallVoidMethod  (Handle, id_setPaymentID_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

			/// <summary>
			/// Cached delegate for incoming showAlertDialog calls, whose marshal type carries three
			/// object references after the receiver.
			/// </summary>
			static Delegate cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_);
				return cb_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Converts all three strings in order and forwards them together to ShowAlertDialog.
			/// </summary>
			static void n_ShowAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				string p2 = JNIEnv.GetString (native_p2, JniHandleOwnership.DoNotTransfer);
				__this.ShowAlertDialog (p0, p1, p2);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for the three-string showAlertDialog signature.
			/// </summary>
			IntPtr id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
			/// <summary>
			/// Creates three local Java strings, fills the three slots in parameter order, invokes,
			/// then deletes all three references. Each string holds a local-reference slot until
			/// the call returns.
			/// </summary>
			public unsafe void ShowAlertDialog (string p0, string p1, string p2)
			{
				if (id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
					id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				IntPtr native_p1 = JNIEnv.NewString (p1);
				IntPtr native_p2 = JNIEnv.NewString (p2);
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (native_p1);
				__args [2] = new JValue (native_p2);
				JNIEnv.CallVoidMethod  (Handle, id_showAlertDialog_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, __args);
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}

			/// <summary>
			/// Cached delegate for incoming toast calls. Its marshal type takes an object reference
			/// followed by an int.
			/// </summary>
			static Delegate cb_toast_Ljava_lang_String_I;
#pragma warning disable 0169
			static Delegate GetToast_Ljava_lang_String_IHandler ()
			{
				if (cb_toast_Ljava_lang_String_I == null)
					cb_toast_Ljava_lang_String_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLI_V) n_Toast_Ljava_lang_String_I);
				return cb_toast_Ljava_lang_String_I;
			}

			/// <summary>
			/// Only p0 needs converting; p1 is an int received by value.
			/// </summary>
			static void n_Toast_Ljava_lang_String_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Razorpay.IPluginCheckoutInteractor __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.IPluginCheckoutInteractor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.Toast (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// ID cache for toast with signature (Ljava/lang/String;I)V.
			/// </summary>
			IntPtr id_toast_Ljava_lang_String_I;
			/// <summary>
			/// The string goes into slot 0 and the int into slot 1, matching the signature's order.
			/// Only the string's local reference needs deleting after the call.
			/// </summary>
			public unsafe void Toast (string p0, int p1)
			{
				if (id_toast_Ljava_lang_String_I == IntPtr.Zero)
					id_toast_Ljava_lang_String_I = JNIEnv.GetMethodID (class_ref, "toast", "(Ljava/lang/String;I)V");
				IntPtr native_p0 = JNIEnv.NewString (p0);
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (native_p0);
				__args [1] = new JValue (p1);
				JNIEnv.CallVoidMethod  (Handle, id_toast_Ljava_lang_String_I, __args);
				JNIEnv.DeleteLocalRef (native_p0);
			}

		}

#pragma warning restore 1591

}

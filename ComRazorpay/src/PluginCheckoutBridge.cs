/*
 * Exposes a Java class to managed code. Each member converts its .NET arguments into JNI values,
 * calls the Java method of the same name through the shared _members table, and converts any
 * result back. String arguments become JNI local references, and each method frees them in a
 * finally block after the call. InvokePopup, OnCheckoutBackPress and ProcessPayment are virtual
 * and dispatched virtually; each has a cached static delegate and a native callback so a call made
 * on the Java side can reach a managed override. Every other method is bound nonvirtually. The
 * single constructor is protected and wraps an existing Java reference, so this class never
 * creates a new Java object itself.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {
// Metadata.xml XPath class reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']"
[global::Android.Runtime.Register ("com/razorpay/PluginCheckoutBridge", DoNotGenerateAcw=true)]
public class PluginCheckoutBridge : global::Java.Lang.Object {
	/// <summary>
	/// Holds the JNI class lookup and the method-ID cache for every call below, keyed by strings of
	/// the form "name.signature"; the type argument ties that Java class to this managed type.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/PluginCheckoutBridge", typeof (PluginCheckoutBridge));

	/// <summary>
	/// Raw JNI handle of the Java class, taken from the same _members table so that class and
	/// method lookups share one source.
	/// </summary>
	internal new static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	/// <summary>
	/// Returning the static _members makes every instance, and any subclass that does not override
	/// this, resolve methods against this Java class.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get {
			return _members;
		}
	}

	/// <summary>
	/// The base Java.Lang.Object compares ThresholdClass and ThresholdType with the runtime type to
	/// decide whether a call on a derived managed type must go through virtual dispatch.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Advanced)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps a Java object that already exists; transfer says whether this wrapper takes over the
	/// given reference or leaves it with the caller.
	/// </summary>
	protected PluginCheckoutBridge (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='getSdkPlugins' and count(parameter)=0]"
	public unsafe string SdkPlugins {
		[Register ("getSdkPlugins", "()Ljava/lang/String;", "")]
		get {
			// The signature "()Ljava/lang/String;" means no parameters and a java.lang.String
			// result.
			const string __id = "getSdkPlugins.()Ljava/lang/String;";
			// A nonvirtual call runs this Java class's getSdkPlugins even on a Java subclass that
			// overrides it; null is passed because there are no arguments.
			var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, null);
			// TransferLocalRef lets the conversion release the returned local reference once the
			// Java string has been copied into a .NET string.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	/// Cached delegate for the invokePopup connector, created at most once and then reused for
	/// later registrations.
	/// </summary>
	static Delegate cb_invokePopup_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Named as the third argument of InvokePopup's Register attribute, so the runtime calls it by
	/// that name when it binds a Java method to a managed override.
	/// </summary>
	static Delegate GetInvokePopup_Ljava_lang_String_Handler ()
	{
		// Lazy creation: the first call builds the wrapper and later calls return the same
		// delegate; the cast picks a native shape of (env, this, one reference) returning void.
		if (cb_invokePopup_Ljava_lang_String_ == null)
			cb_invokePopup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_InvokePopup_Ljava_lang_String_);
		return cb_invokePopup_Ljava_lang_String_;
	}

	/// <summary>
	/// Entry point from Java: jnienv is the calling thread's environment, native__this the Java
	/// receiver and native_x0 the string argument.
	/// </summary>
	static void n_InvokePopup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_x0)
	{
		// DoNotTransfer because the receiver reference belongs to the Java caller's frame; this
		// only finds or creates the managed peer for it.
		var __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PluginCheckoutBridge> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// The string reference is likewise owned by the caller, so it is read without being
		// released.
		var p0 = JNIEnv.GetString (native_x0, JniHandleOwnership.DoNotTransfer);
		// Virtual dispatch here means a managed subclass overriding InvokePopup receives the call
		// from Java.
		__this.InvokePopup (p0);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='invokePopup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("invokePopup", "(Ljava/lang/String;)V", "GetInvokePopup_Ljava_lang_String_Handler")]
	public virtual unsafe void InvokePopup (string? x0)
	{
		// Signature "(Ljava/lang/String;)V": one String parameter, void result.
		const string __id = "invokePopup.(Ljava/lang/String;)V";
		// Allocates a JNI local reference holding a copy of x0, which the finally block must
		// delete.
		IntPtr native_x0 = JNIEnv.NewString (x0);
		// try/finally guarantees the local reference is deleted even when the Java method throws;
		// the local reference table of a thread is limited in size.
		try {
			// The argument array lives on the stack and disappears when the method returns, so
			// nothing needs freeing apart from the JNI reference.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_x0);
			// Virtual invocation, unlike the other void methods, so an override in a Java subclass
			// is honoured.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			// Safe to delete right after the call, because Java has finished with the argument by
			// the time the call returns.
			JNIEnv.DeleteLocalRef (native_x0);
		}
	}

	/// <summary>
	/// Cached connector delegate for onCheckoutBackPress, built lazily like the one for
	/// invokePopup.
	/// </summary>
	static Delegate cb_onCheckoutBackPress;
#pragma warning disable 0169
	/// <summary>
	/// The shape _JniMarshal_PP_V carries only env and receiver, matching the parameterless "()V"
	/// signature.
	/// </summary>
	static Delegate GetOnCheckoutBackPressHandler ()
	{
		if (cb_onCheckoutBackPress == null)
			cb_onCheckoutBackPress = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_OnCheckoutBackPress);
		return cb_onCheckoutBackPress;
	}

	/// <summary>
	/// Called from Java with no arguments besides the receiver; it forwards to the virtual managed
	/// method so that overrides run.
	/// </summary>
	static void n_OnCheckoutBackPress (IntPtr jnienv, IntPtr native__this)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PluginCheckoutBridge> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		__this.OnCheckoutBackPress ();
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onCheckoutBackPress' and count(parameter)=0]"
	[Register ("onCheckoutBackPress", "()V", "GetOnCheckoutBackPressHandler")]
	public virtual unsafe void OnCheckoutBackPress ()
	{
		// "()V" means no parameters and no result, which is why null is passed as the argument
		// pointer below.
		const string __id = "onCheckoutBackPress.()V";
		// Virtual dispatch, matching the virtual modifier on this member.
		_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
	}

	/// <summary>
	/// Cached connector delegate for processPayment, created on first request.
	/// </summary>
	static Delegate cb_processPayment_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Referenced by name from ProcessPayment's Register attribute; returns the same delegate on
	/// every call after the first.
	/// </summary>
	static Delegate GetProcessPayment_Ljava_lang_String_Handler ()
	{
		if (cb_processPayment_Ljava_lang_String_ == null)
			cb_processPayment_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ProcessPayment_Ljava_lang_String_);
		return cb_processPayment_Ljava_lang_String_;
	}

	/// <summary>
	/// native_data is the Java string argument; it is converted to a .NET string before the managed
	/// method runs.
	/// </summary>
	static void n_ProcessPayment_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_data)
	{
		var __this = global::Java.Lang.Object.GetObject<global::Com.Razorpay.PluginCheckoutBridge> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
		// DoNotTransfer: the reference stays owned by the Java caller and is not freed here.
		var p0 = JNIEnv.GetString (native_data, JniHandleOwnership.DoNotTransfer);
		__this.ProcessPayment (p0);
	}
#pragma warning restore 0169

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='processPayment' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("processPayment", "(Ljava/lang/String;)V", "GetProcessPayment_Ljava_lang_String_Handler")]
	public virtual unsafe void ProcessPayment (string? data)
	{
		// Same pattern as InvokePopup: a one-string signature, a local reference freed in finally,
		// and virtual dispatch.
		const string __id = "processPayment.(Ljava/lang/String;)V";
		IntPtr native_data = JNIEnv.NewString (data);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_data);
			// The virtual call lets a Java subclass override of processPayment run instead of this
			// class's version.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_data);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='callNativeIntent' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("callNativeIntent", "(Ljava/lang/String;)V", "")]
	public unsafe void CallNativeIntent (string? url)
	{
		// Overload with only a URL; the signature string tells it apart from the two-argument
		// callNativeIntent below, which shares the name.
		const string __id = "callNativeIntent.(Ljava/lang/String;)V";
		IntPtr native_url = JNIEnv.NewString (url);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_url);
			// Nonvirtual, so this class's implementation always runs even on a Java subclass that
			// overrides it.
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_url);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='callNativeIntent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
	[Register ("callNativeIntent", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
	public unsafe void CallNativeIntent (string? url, string? packageName)
	{
		// The two String parameters, as in "(Ljava/lang/String;Ljava/lang/String;)V", select the
		// second overload of callNativeIntent.
		const string __id = "callNativeIntent.(Ljava/lang/String;Ljava/lang/String;)V";
		IntPtr native_url = JNIEnv.NewString (url);
		IntPtr native_packageName = JNIEnv.NewString (packageName);
		try {
			// The argument order must match the Java signature: the URL in slot 0, the package
			// name in slot 1.
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_url);
			__args [1] = new JniArgumentValue (native_packageName);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_url);
			JNIEnv.DeleteLocalRef (native_packageName);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='isUserRegisteredOnUPI' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("isUserRegisteredOnUPI", "(Ljava/lang/String;)Z", "")]
	public unsafe bool IsUserRegisteredOnUPI (string? packageName)
	{
		// The trailing Z in the signature means the Java method returns a boolean.
		const string __id = "isUserRegisteredOnUPI.(Ljava/lang/String;)Z";
		IntPtr native_packageName = JNIEnv.NewString (packageName);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_packageName);
			// The boolean result is a primitive, so there is no returned reference to release;
			// only the argument reference is freed.
			var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			JNIEnv.DeleteLocalRef (native_packageName);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onCheckoutRendered' and count(parameter)=0]"
	[Register ("onCheckoutRendered", "()V", "")]
	public unsafe void OnCheckoutRendered ()
	{
		// No arguments, so there is no local reference and no try/finally block.
		const string __id = "onCheckoutRendered.()V";
		_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='oncomplete' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("oncomplete", "(Ljava/lang/String;)V", "")]
	public unsafe void Oncomplete (string? response)
	{
		// The response string crosses as a local reference freed after the call, as in the other
		// one-string methods.
		const string __id = "oncomplete.(Ljava/lang/String;)V";
		IntPtr native_response = JNIEnv.NewString (response);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_response);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_response);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='ondismiss' and count(parameter)=0]"
	[Register ("ondismiss", "()V", "")]
	public unsafe void Ondismiss ()
	{
		// Parameterless overload of ondismiss; the "()V" signature keeps it apart from the
		// one-string version below.
		const string __id = "ondismiss.()V";
		_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='ondismiss' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("ondismiss", "(Ljava/lang/String;)V", "")]
	public unsafe void Ondismiss (string? response)
	{
		// One-string overload of ondismiss, chosen by the "(Ljava/lang/String;)V" signature.
		const string __id = "ondismiss.(Ljava/lang/String;)V";
		IntPtr native_response = JNIEnv.NewString (response);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_response);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_response);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onerror' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("onerror", "(Ljava/lang/String;)V", "")]
	public unsafe void Onerror (string? message)
	{
		// Passes the message to Java's onerror; the reference is released in finally whether or
		// not the call throws.
		const string __id = "onerror.(Ljava/lang/String;)V";
		IntPtr native_message = JNIEnv.NewString (message);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_message);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_message);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onfault' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("onfault", "(Ljava/lang/String;)V", "")]
	public unsafe void Onfault (string? response)
	{
		// Same one-string, nonvirtual pattern, calling Java's onfault.
		const string __id = "onfault.(Ljava/lang/String;)V";
		IntPtr native_response = JNIEnv.NewString (response);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_response);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_response);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onload' and count(parameter)=0]"
	[Register ("onload", "()V", "")]
	public unsafe void Onload ()
	{
		// No arguments: a nonvirtual call with a null argument pointer.
		const string __id = "onload.()V";
		_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='onsubmit' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("onsubmit", "(Ljava/lang/String;)V", "")]
	public unsafe void Onsubmit (string? data)
	{
		// Forwards data to Java's onsubmit and frees the temporary reference afterward.
		const string __id = "onsubmit.(Ljava/lang/String;)V";
		IntPtr native_data = JNIEnv.NewString (data);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_data);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_data);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='relay' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("relay", "(Ljava/lang/String;)V", "")]
	public unsafe void Relay (string? data)
	{
		// Forwards data to Java's relay using the same one-string pattern.
		const string __id = "relay.(Ljava/lang/String;)V";
		IntPtr native_data = JNIEnv.NewString (data);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_data);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_data);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='requestExtraAnalyticsData' and count(parameter)=0]"
	[Register ("requestExtraAnalyticsData", "()V", "")]
	public unsafe void RequestExtraAnalyticsData ()
	{
		// Parameterless nonvirtual call; nothing is allocated or freed.
		const string __id = "requestExtraAnalyticsData.()V";
		_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='setAppToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setAppToken", "(Ljava/lang/String;)V", "")]
	public unsafe void SetAppToken (string? app_token)
	{
		// The token is copied into a Java string for the call, and the local reference is deleted
		// once the call returns.
		const string __id = "setAppToken.(Ljava/lang/String;)V";
		IntPtr native_app_token = JNIEnv.NewString (app_token);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_app_token);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_app_token);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='setDeviceToken' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setDeviceToken", "(Ljava/lang/String;)V", "")]
	public unsafe void SetDeviceToken (string? device_token)
	{
		// Same as SetAppToken, but calls setDeviceToken.
		const string __id = "setDeviceToken.(Ljava/lang/String;)V";
		IntPtr native_device_token = JNIEnv.NewString (device_token);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_device_token);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_device_token);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='setDimensions' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
	[Register ("setDimensions", "(II)V", "")]
	public unsafe void SetDimensions (int width, int height)
	{
		// "(II)V": two Java ints and no result; C# int and Java int are both 32-bit, so the values
		// pass through unchanged.
		const string __id = "setDimensions.(II)V";
		// Only primitives are passed, so no JNI references are created and no try/finally is
		// needed.
		JniArgumentValue* __args = stackalloc JniArgumentValue [2];
		__args [0] = new JniArgumentValue (width);
		__args [1] = new JniArgumentValue (height);
		_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='setMerchantOptions' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setMerchantOptions", "(Ljava/lang/String;)V", "")]
	public unsafe void SetMerchantOptions (string? dashOptions)
	{
		// dashOptions goes across as a single Java string; any structure inside it is left to the
		// Java side.
		const string __id = "setMerchantOptions.(Ljava/lang/String;)V";
		IntPtr native_dashOptions = JNIEnv.NewString (dashOptions);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_dashOptions);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_dashOptions);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='setPaymentID' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
	[Register ("setPaymentID", "(Ljava/lang/String;)V", "")]
	public unsafe void SetPaymentID (string? id)
	{
		// Passes id as a Java string to setPaymentID.
		const string __id = "setPaymentID.(Ljava/lang/String;)V";
		IntPtr native_id = JNIEnv.NewString (id);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (native_id);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_id);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='showAlertDialog' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
	[Register ("showAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
	public unsafe void ShowAlertDialog (string? message, string? negativeButtonText, string? positiveButtonText)
	{
		// Three string parameters, in the order message, negative button text, positive button
		// text.
		const string __id = "showAlertDialog.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
		IntPtr native_message = JNIEnv.NewString (message);
		IntPtr native_negativeButtonText = JNIEnv.NewString (negativeButtonText);
		IntPtr native_positiveButtonText = JNIEnv.NewString (positiveButtonText);
		try {
			// The slots must follow the signature order; swapping slots 1 and 2 would swap the two
			// button labels.
			JniArgumentValue* __args = stackalloc JniArgumentValue [3];
			__args [0] = new JniArgumentValue (native_message);
			__args [1] = new JniArgumentValue (native_negativeButtonText);
			__args [2] = new JniArgumentValue (native_positiveButtonText);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			// Each of the three local references is deleted separately once the call is done.
			JNIEnv.DeleteLocalRef (native_message);
			JNIEnv.DeleteLocalRef (native_negativeButtonText);
			JNIEnv.DeleteLocalRef (native_positiveButtonText);
		}
	}

	// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='PluginCheckoutBridge']/method[@name='toast' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
	[Register ("toast", "(Ljava/lang/String;I)V", "")]
	public unsafe void Toast (string? message, int duration)
	{
		// "(Ljava/lang/String;I)V": a string followed by a Java int, with no result.
		const string __id = "toast.(Ljava/lang/String;I)V";
		IntPtr native_message = JNIEnv.NewString (message);
		try {
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (native_message);
			// duration is a primitive placed straight into slot 1, so only the message reference
			// needs deleting in finally.
			__args [1] = new JniArgumentValue (duration);
			_members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, __args);
		} finally {
			JNIEnv.DeleteLocalRef (native_message);
		}
	}

}
}

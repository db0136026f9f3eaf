/*
 * Exposes the Java class com.razorpay.CheckoutActivity to managed code as an Activity subclass
 * whose public methods forward to the Java object. Each method packs its arguments into a
 * stack-allocated JniArgumentValue array. Strings become JNI local references, and objects become
 * their handles, with null becoming a zero handle. The method then calls Java through the shared
 * _members cache, using a name-plus-signature key. String references are deleted, and object
 * wrappers kept alive, in finally blocks, so cleanup runs even when the Java call throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	// com.razorpay.CheckoutActivity
	[Register ("com/razorpay/CheckoutActivity", DoNotGenerateAcw = true)]
	public sealed class CheckoutActivity : global::Android.App.Activity {

		/// <summary>
		/// One cache per class, shared by every instance: it resolves the Java class and looks up
		/// method IDs from the id strings below, so each id must match the Java method name and JNI
		/// signature exactly or the lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/CheckoutActivity", typeof (CheckoutActivity));

		internal static IntPtr class_ref {
			// Raw JNI class handle, the same reference ThresholdClass returns.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Together with ThresholdType, tells the base Activity binding which Java class and
			// managed type this peer's members belong to.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether this wrapper takes over the
		/// given reference or leaves it with the caller.
		/// </summary>
		internal CheckoutActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe CheckoutActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string signature = "()V";

			// A handle is already set when the Java side created the object and activated this
			// wrapper, so no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			// The three steps must stay in this order: the new local reference is handed to this
			// wrapper by SetHandle with TransferLocalRef before FinishCreateInstance completes
			// construction.
			var reference = _members.InstanceMethods.StartCreateInstance (signature, GetType (), null);
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (signature, this, null);
		}

		[Register ("addJavascriptInterfaceToPrimaryWebview", "(Ljava/lang/Object;Ljava/lang/String;)V", "")]
		public unsafe void AddJavascriptInterfaceToPrimaryWebview (Java.Lang.Object jsInterface, string name)
		{
			const string id = "addJavascriptInterfaceToPrimaryWebview.(Ljava/lang/Object;Ljava/lang/String;)V";
			// NewString makes a JNI local reference to a Java copy of name; it is deleted in
			// finally because local references are limited and otherwise stay alive until the
			// native frame returns.
			IntPtr nativeName = JNIEnv.NewString (name);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [2];
				// A null interface is passed as a zero handle, which Java receives as null.
				args [0] = new JniArgumentValue (jsInterface == null ? IntPtr.Zero : jsInterface.Handle);
				args [1] = new JniArgumentValue (nativeName);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeName);
				// Keeps the managed wrapper reachable until the Java call returns, so its Java
				// reference is not released while the raw handle is still in use.
				GC.KeepAlive (jsInterface);
			}
		}

		[Register ("checkSmsPermission", "()V", "")]
		public unsafe void CheckSmsPermission ()
		{
			const string id = "checkSmsPermission.()V";
			// Passing null as the argument array matches the empty ()V signature.
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, null);
		}

		[Register ("clearWebViewHistory", "(I)V", "")]
		public unsafe void ClearWebViewHistory (int webViewType)
		{
			const string id = "clearWebViewHistory.(I)V";
			// One slot per parameter in signature order; the stack buffer only lives for this
			// call.
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (webViewType);
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
		}

		[Register ("destroy", "(ILjava/lang/String;)V", "")]
		public unsafe void Destroy (int resultCode, string result)
		{
			const string id = "destroy.(ILjava/lang/String;)V";
			// The result string becomes a local reference that is deleted whether or not the call
			// throws; resultCode is passed unchanged as a Java int.
			IntPtr nativeResult = JNIEnv.NewString (result);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [2];
				args [0] = new JniArgumentValue (resultCode);
				args [1] = new JniArgumentValue (nativeResult);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeResult);
			}
		}

		[Register ("getWebView", "(I)Landroid/webkit/WebView;", "")]
		public unsafe global::Android.Webkit.WebView GetWebView (int webViewType)
		{
			const string id = "getWebView.(I)Landroid/webkit/WebView;";
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (webViewType);
			// The Java call returns a local reference; GetObject with TransferLocalRef reuses or
			// creates a WebView wrapper and takes over that reference, so no DeleteLocalRef is
			// needed here.
			var result = _members.InstanceMethods.InvokeAbstractObjectMethod (id, this, args);
			return Java.Lang.Object.GetObject<global::Android.Webkit.WebView> (result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("hideProgressBar", "()V", "")]
		public unsafe void HideProgressBar ()
		{
			const string id = "hideProgressBar.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, null);
		}

		[Register ("isWebViewVisible", "(I)Z", "")]
		public unsafe bool IsWebViewVisible (int webViewType)
		{
			const string id = "isWebViewVisible.(I)Z";
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (webViewType);
			// The Java boolean comes back directly as a bool, so no reference has to be created or
			// freed.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod (id, this, args);
		}

		[Register ("loadData", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe void LoadData (int webViewType, string data, string mimeType, string encoding)
		{
			const string id = "loadData.(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr nativeData = JNIEnv.NewString (data);
			IntPtr nativeMimeType = JNIEnv.NewString (mimeType);
			IntPtr nativeEncoding = JNIEnv.NewString (encoding);
			try {
				// Slots must follow the signature: type, data, MIME type, encoding; swapping two
				// strings still compiles but sends the wrong values.
				JniArgumentValue* args = stackalloc JniArgumentValue [4];
				args [0] = new JniArgumentValue (webViewType);
				args [1] = new JniArgumentValue (nativeData);
				args [2] = new JniArgumentValue (nativeMimeType);
				args [3] = new JniArgumentValue (nativeEncoding);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeData);
				JNIEnv.DeleteLocalRef (nativeMimeType);
				JNIEnv.DeleteLocalRef (nativeEncoding);
			}
		}

		[Register ("loadDataWithBaseURL", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe void LoadDataWithBaseURL (int webViewType, string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			const string id = "loadDataWithBaseURL.(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V";
			IntPtr nativeBaseUrl = JNIEnv.NewString (baseUrl);
			IntPtr nativeData = JNIEnv.NewString (data);
			IntPtr nativeMimeType = JNIEnv.NewString (mimeType);
			IntPtr nativeEncoding = JNIEnv.NewString (encoding);
			IntPtr nativeHistoryUrl = JNIEnv.NewString (historyUrl);
			try {
				// Five strings become five local references, each deleted in finally; the int goes
				// first, as in the signature.
				JniArgumentValue* args = stackalloc JniArgumentValue [6];
				args [0] = new JniArgumentValue (webViewType);
				args [1] = new JniArgumentValue (nativeBaseUrl);
				args [2] = new JniArgumentValue (nativeData);
				args [3] = new JniArgumentValue (nativeMimeType);
				args [4] = new JniArgumentValue (nativeEncoding);
				args [5] = new JniArgumentValue (nativeHistoryUrl);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeBaseUrl);
				JNIEnv.DeleteLocalRef (nativeData);
				JNIEnv.DeleteLocalRef (nativeMimeType);
				JNIEnv.DeleteLocalRef (nativeEncoding);
				JNIEnv.DeleteLocalRef (nativeHistoryUrl);
			}
		}

		[Register ("loadUrl", "(ILjava/lang/String;)V", "")]
		public unsafe void LoadUrl (int webViewType, string url)
		{
			const string id = "loadUrl.(ILjava/lang/String;)V";
			IntPtr nativeUrl = JNIEnv.NewString (url);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [2];
				args [0] = new JniArgumentValue (webViewType);
				args [1] = new JniArgumentValue (nativeUrl);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeUrl);
			}
		}

		[Register ("makeWebViewVisible", "(I)V", "")]
		public unsafe void MakeWebViewVisible (int webViewType)
		{
			const string id = "makeWebViewVisible.(I)V";
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			args [0] = new JniArgumentValue (webViewType);
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
		}

		[Register ("onBackPressed", "()V", "")]
		public override unsafe void OnBackPressed ()
		{
			const string id = "onBackPressed.()V";
			// Overrides Activity.OnBackPressed by calling the Java implementation on this object
			// instead of the base binding.
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, null);
		}

		[Register ("onConfigurationChanged", "(Landroid/content/res/Configuration;)V", "")]
		public override unsafe void OnConfigurationChanged (global::Android.Content.Res.Configuration newConfig)
		{
			const string id = "onConfigurationChanged.(Landroid/content/res/Configuration;)V";
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				// The Configuration is cast to Java.Lang.Object only to read its handle; null
				// becomes a zero handle.
				args [0] = new JniArgumentValue (newConfig == null ? IntPtr.Zero : ((Java.Lang.Object) newConfig).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				GC.KeepAlive (newConfig);
			}
		}

		/// <summary>
		/// Declared with new rather than override, so code holding this object as an Activity calls
		/// the base OnCreate, not this forwarder; only calls through a CheckoutActivity reference
		/// reach it.
		/// </summary>
		[Register ("onCreate", "(Landroid/os/Bundle;)V", "")]
		public new unsafe void OnCreate (global::Android.OS.Bundle savedInstanceState)
		{
			const string id = "onCreate.(Landroid/os/Bundle;)V";
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				args [0] = new JniArgumentValue (savedInstanceState == null ? IntPtr.Zero : ((Java.Lang.Object) savedInstanceState).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				GC.KeepAlive (savedInstanceState);
			}
		}

		/// <summary>
		/// Like OnCreate, this hides the base method with new, so which one runs depends on the
		/// static type of the reference.
		/// </summary>
		[Register ("onSaveInstanceState", "(Landroid/os/Bundle;)V", "")]
		public new unsafe void OnSaveInstanceState (global::Android.OS.Bundle outState)
		{
			const string id = "onSaveInstanceState.(Landroid/os/Bundle;)V";
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [1];
				args [0] = new JniArgumentValue (outState == null ? IntPtr.Zero : ((Java.Lang.Object) outState).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				GC.KeepAlive (outState);
			}
		}

		[Register ("postSms", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public unsafe void PostSms (string sender, string message)
		{
			const string id = "postSms.(Ljava/lang/String;Ljava/lang/String;)V";
			// Sender and message travel as two separate Java strings in that order, and both local
			// references are freed after the call.
			IntPtr nativeSender = JNIEnv.NewString (sender);
			IntPtr nativeMessage = JNIEnv.NewString (message);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [2];
				args [0] = new JniArgumentValue (nativeSender);
				args [1] = new JniArgumentValue (nativeMessage);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeSender);
				JNIEnv.DeleteLocalRef (nativeMessage);
			}
		}

		[Register ("setSmsPermission", "(Z)V", "")]
		public unsafe void SetSmsPermission (bool granted)
		{
			const string id = "setSmsPermission.(Z)V";
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			// The bool is passed as a Java boolean with no conversion.
			args [0] = new JniArgumentValue (granted);
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
		}

		[Register ("showProgressBar", "(I)V", "")]
		public unsafe void ShowProgressBar (int progress)
		{
			const string id = "showProgressBar.(I)V";
			JniArgumentValue* args = stackalloc JniArgumentValue [1];
			// No range is checked here; the int is passed as-is.
			args [0] = new JniArgumentValue (progress);
			_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
		}

		[Register ("showToast", "(Ljava/lang/String;I)V", "")]
		public unsafe void ShowToast (string message, int duration)
		{
			const string id = "showToast.(Ljava/lang/String;I)V";
			// The string comes first and the int second, unlike the other methods here taking
			// both, which put the int first.
			IntPtr nativeMessage = JNIEnv.NewString (message);
			try {
				JniArgumentValue* args = stackalloc JniArgumentValue [2];
				args [0] = new JniArgumentValue (nativeMessage);
				args [1] = new JniArgumentValue (duration);
				_members.InstanceMethods.InvokeAbstractVoidMethod (id, this, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeMessage);
			}
		}
	}
}

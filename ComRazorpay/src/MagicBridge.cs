/*
 * Managed wrapper for the Java MagicBridge class that exposes only its relay method. Because the
 * constructor is protected, instances are obtained from existing Java references rather than
 * created directly.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	[global::Android.Runtime.Register ("com/razorpay/MagicBridge", DoNotGenerateAcw=true)]
	public class MagicBridge : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/MagicBridge", typeof (MagicBridge));

		internal static IntPtr class_ref {
			get {
				// The class handle comes from the shared static member table, so every instance
				// uses the same reference.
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

		protected MagicBridge (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		// Metadata.xml XPath method reference: path="/api/package[@name='com.razorpay']/class[@name='MagicBridge']/method[@name='relay' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("relay", "(Ljava/lang/String;)V", "")]
		public unsafe void Relay (string data)
		{
			// The managed string is copied into a new Java string held as a local reference. The
			// finally block deletes that reference whether or not the call throws.
			IntPtr native_data = JNIEnv.NewString (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_data);
				// The call is nonvirtual, so a Java subclass override of relay is bypassed and the
				// declared method always runs.
				_members.InstanceMethods.InvokeNonvirtualVoidMethod ("relay.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_data);
			}
		}
	}
}

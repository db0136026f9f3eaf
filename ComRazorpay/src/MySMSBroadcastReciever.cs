/*
 * Managed wrapper for the Java MySMSBroadcastReciever class. It can adopt an existing Java
 * reference through the protected constructor, or create a new Java instance through the public
 * no-argument constructor. Apart from construction, it exposes only the usual class-handle and
 * peer-member plumbing.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	[global::Android.Runtime.Register ("com/razorpay/MySMSBroadcastReciever", DoNotGenerateAcw=true)]
	public class MySMSBroadcastReciever : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/MySMSBroadcastReciever", typeof (MySMSBroadcastReciever));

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

		protected MySMSBroadcastReciever (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.razorpay']/class[@name='MySMSBroadcastReciever']/constructor[@name='MySMSBroadcastReciever' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe MySMSBroadcastReciever () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is already bound to this wrapper,
			// so creating another one would leak it.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			try {
				JniObjectReference o;
				JniArgumentValue* __args = null;
				// The runtime type is passed so that a managed subclass gets its matching Java
				// class. SetHandle takes over the returned local reference before
				// FinishCreateInstance, so the wrapper is bound to the object by the time
				// construction completes.
				o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), __args);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, __args);
			} finally {
			}
		}

	}
}

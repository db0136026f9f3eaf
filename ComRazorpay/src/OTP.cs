/*
 * Managed wrapper for the Java OTP class, and it carries no members beyond the class-handle
 * plumbing. With only a protected constructor, managed code obtains one by wrapping an existing
 * Java reference rather than creating it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Razorpay {

	[global::Android.Runtime.Register ("com/razorpay/OTP", DoNotGenerateAcw=true)]
	public class OTP : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/razorpay/OTP", typeof (OTP));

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

		protected OTP (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

// Stand-in for Java.Lang.Object: the base of every bound Java type. There is no JVM, so an object never has a Java
// peer: its handle stays IntPtr.Zero and GetObject (which maps a handle back to its managed peer) answers null.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable, IJavaPeerable
    {
        static readonly JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public Object()
        {
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            SetHandle(handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => members;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer)
            where T : class, IJavaObject
        {
            return null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            Handle = IntPtr.Zero;
        }
    }
}

// Stand-in for Java.Interop's JniObjectReference: a JNI reference. With no JVM every reference is the null one.
using System;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }
}

// Stand-in for Android.Runtime's IJavaObject: an object with a JNI handle (always IntPtr.Zero here: no JVM).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }
}

// Stand-in for Android.Runtime's JNINativeWrapper: wraps a Java-to-managed callback; no JVM calls back here, so the
// delegate is handed back as it is.
using System;

namespace Android.Runtime
{
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }
}

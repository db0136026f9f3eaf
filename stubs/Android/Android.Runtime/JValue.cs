// Stand-in for Android.Runtime's JValue: one argument of a raw JNI call, kept as its raw value (there is no JVM to
// call).
using System;

namespace Android.Runtime
{
    public struct JValue
    {
        readonly long value;

        public JValue(IntPtr value)
        {
            this.value = value.ToInt64();
        }

        public JValue(int value)
        {
            this.value = value;
        }

        public JValue(bool value)
        {
            this.value = value ? 1 : 0;
        }

        public JValue(IJavaObject value)
        {
            this.value = value == null ? 0 : value.Handle.ToInt64();
        }

        public override string ToString() => value.ToString();
    }
}

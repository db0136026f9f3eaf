// Stand-in for Java.Interop's JniArgumentValue: one argument of a JNI call, kept as its raw value (only the Java code
// the stand-in carries out reads it: there is no JVM to call).
using System;

namespace Java.Interop
{
    public struct JniArgumentValue
    {
        readonly long value;

        public JniArgumentValue(IntPtr value)
        {
            this.value = value.ToInt64();
        }

        public JniArgumentValue(int value)
        {
            this.value = value;
        }

        public JniArgumentValue(bool value)
        {
            this.value = value ? 1 : 0;
        }

        internal IntPtr Pointer => new IntPtr(value);

        public override string ToString() => value.ToString();
    }
}

// Stand-in for Android.Runtime's JNIEnv: the raw JNI calls of generated bindings. There is no JVM: no Java string or
// object is ever made, so every handle is IntPtr.Zero (JNI's null), calls do nothing and answer null / false.
using System;

namespace Android.Runtime
{
    public static unsafe class JNIEnv
    {
        public static IntPtr NewString(string text) => IntPtr.Zero;

        public static string GetString(IntPtr value, JniHandleOwnership transfer) => null;

        public static void DeleteLocalRef(IntPtr jobject)
        {
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
        }

        public static IntPtr NewGlobalRef(IntPtr jobject) => IntPtr.Zero;

        public static IntPtr GetObjectClass(IntPtr jobject) => IntPtr.Zero;

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => IntPtr.Zero;

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
        {
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
        }

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => false;

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => IntPtr.Zero;

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => IntPtr.Zero;

        /// <summary>JNI's IsInstanceOf: the null reference is an instance of every class; no other object exists.</summary>
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => obj == IntPtr.Zero;

        public static string GetClassNameFromInstance(IntPtr jobject) => null;

        public static IntPtr StartCreateInstance(string jniClassName, string constructorSignature, params JValue[] constructorParameters) =>
            IntPtr.Zero;

        public static void FinishCreateInstance(IntPtr instance, string constructorSignature, params JValue[] constructorParameters)
        {
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
    }
}

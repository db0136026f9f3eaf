// Stand-in for Android.Runtime's JniHandleOwnership: who releases a JNI handle handed to a binding.
namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }
}

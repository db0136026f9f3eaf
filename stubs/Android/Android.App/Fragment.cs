// Stand-in for Android.App.Fragment: a piece of an activity's UI (base of the Razorpay checkout binding).
using System;
using Android.Runtime;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}

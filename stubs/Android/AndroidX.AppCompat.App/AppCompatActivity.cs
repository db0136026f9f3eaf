// Stand-in for AndroidX.AppCompat.App.AppCompatActivity: an activity whose action bar is a toolbar it is given.
using System;
using Android.App;
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
        public AppCompatActivity()
        {
        }

        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ActionBar();
    }
}

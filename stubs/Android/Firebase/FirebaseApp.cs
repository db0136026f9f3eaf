// Stand-in for Firebase.FirebaseApp: the app's Firebase connection (one default app; the push sender stand-in needs
// no configuration, so it always initialises).
using System;
using Android.Content;

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        static readonly Lazy<FirebaseApp> instance = new Lazy<FirebaseApp>(() => new FirebaseApp());

        FirebaseApp()
        {
        }

        public static FirebaseApp Instance => instance.Value;

        public static FirebaseApp InitializeApp(Context context) => instance.Value;
    }
}

using Android.App;
using Android.Content;
using Android.OS;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// A started (not bound) keep-alive service that knows whether its one instance is created in this process.
    /// </summary>
    public abstract class KeepAliveService<TService> : Android.App.Service
        where TService : KeepAliveService<TService>
    {
        static TService mInstance = null;

        /// <summary>
        /// Whether an instance is created and not yet destroyed in this process.
        /// </summary>
        public static bool IsServiceCreated()
        {
            return mInstance != null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            mInstance = (TService)this;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            mInstance = null;
        }
    }
}

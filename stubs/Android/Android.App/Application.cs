// Stand-in for Android.App.Application: the app's process-wide context (Application.Context) and the activity
// lifecycle callbacks registered on it (Xamarin.Essentials and the device stand-in follow the current activity so).
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        static readonly Lazy<Application> instance = new Lazy<Application>(() => new Application());
        readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Context is a lazily made plain Application here, not an instance of any Application
        /// subclass the app declares, as it is on Android.
        /// </summary>
        public static Android.Content.Context Context => instance.Value;

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
                callbacks.Add(callback);
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (callbacks)
                callbacks.Remove(callback);
        }

        /// <summary>
        /// No dispatcher exists here for OnActivitySaveInstanceState, so registered callbacks never
        /// receive it, unlike Android, which calls it when an activity saves its state.
        /// </summary>
        void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] current;
            lock (callbacks)
                current = callbacks.ToArray();
            foreach (var callback in current)
                call(callback);
        }

        internal void DispatchActivityCreated(Activity activity, Bundle savedInstanceState) => Dispatch(c => c.OnActivityCreated(activity, savedInstanceState));

        internal void DispatchActivityStarted(Activity activity) => Dispatch(c => c.OnActivityStarted(activity));

        internal void DispatchActivityResumed(Activity activity) => Dispatch(c => c.OnActivityResumed(activity));

        internal void DispatchActivityPaused(Activity activity) => Dispatch(c => c.OnActivityPaused(activity));

        internal void DispatchActivityStopped(Activity activity) => Dispatch(c => c.OnActivityStopped(activity));

        internal void DispatchActivityDestroyed(Activity activity) => Dispatch(c => c.OnActivityDestroyed(activity));

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityStarted(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityStopped(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityDestroyed(Activity activity);
        }
    }
}

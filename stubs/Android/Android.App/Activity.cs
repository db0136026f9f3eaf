// Stand-in for Android.App.Activity: one screen of the app. Android.App.ActivityThread makes it from an intent and
// runs its lifecycle (OnCreate, OnStart, OnResume ... OnDestroy) on the main looper. SetContentView inflates the
// layout resource (LayoutInflater) into the window's content, where the device stand-in reads it
// (Window.DecorView); FindViewById finds a view of it by id (null when the content has none, as on Android).
using System;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : Context
    {
        enum State { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        State state;
        bool menuCreated;
        Window window;

        public Activity()
        {
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public virtual Intent Intent { get; set; }

        public Application Application => (Application)Application.Context;

        public Window Window => window ?? (window = new Window(this));

        /// <summary>
        /// Only stored in this stub; on Android, setting it changes the screen's orientation.
        /// </summary>
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        /// <summary>The theme resource set by SetTheme (0: the manifest's theme).</summary>
        public int ThemeResId { get; private set; }

        /// <summary>The layout resource set by SetContentView (0: none).</summary>
        public int ContentLayoutId { get; private set; }

        public bool ShowWhenLocked { get; private set; }

        public bool TurnScreenOn { get; private set; }

        public bool IsFinishing { get; private set; }

        public bool IsDestroyed => state == State.Destroyed;

        internal bool IsStopped => state == State.Stopped;

        internal Activity Requester { get; set; }

        internal int RequestCode { get; set; } = -1;

        public virtual void SetTheme(int resid) => ThemeResId = resid;

        public virtual void SetContentView(int layoutResID)
        {
            var content = (ViewGroup)Window.DecorView;
            content.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, content, true);
            ContentLayoutId = layoutResID;
        }

        public View FindViewById(int id) => Find(Window.DecorView, id);

        public T FindViewById<T>(int id)
            where T : View
        {
            return (T)Find(Window.DecorView, id);
        }

        /// <summary>The view with that id in the tree under view (depth first), or null.</summary>
        static View Find(View view, int id)
        {
            if (view.Id == id)
                return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                {
                    var found = Find(group.GetChildAt(i), id);
                    if (found != null)
                        return found;
                }
            return null;
        }

        /// <summary>
        /// These two only record the flag in this stub, while Android applies it to the window so
        /// the activity shows over the lock screen and wakes the screen.
        /// </summary>
        public void SetShowWhenLocked(bool showWhenLocked) => ShowWhenLocked = showWhenLocked;

        public void SetTurnScreenOn(bool turnScreenOn) => TurnScreenOn = turnScreenOn;

        public override void StartActivity(Intent intent) => ActivityThread.StartActivity(intent, this, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityThread.StartActivity(intent, this, requestCode);

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            ActivityThread.Finish(this);
        }

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        /// <summary>A menu or action-bar item (the up button: android.R.id.home, 16908332) was chosen.</summary>
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);

        public virtual void OnAttachedToWindow()
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// The lifecycle bodies are empty in this stub, so a subclass that never calls its base
        /// goes unnoticed; Android throws SuperNotCalledException then.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        #region Lifecycle, run by ActivityThread on the main looper

        internal void MarkFinishing() => IsFinishing = true;

        internal void PerformCreate(Bundle savedInstanceState)
        {
            state = State.Created;
            OnCreate(savedInstanceState);
            Application.DispatchActivityCreated(this, savedInstanceState);
        }

        internal void PerformStart()
        {
            state = State.Started;
            OnStart();
            Application.DispatchActivityStarted(this);
        }

        internal void PerformRestart() => OnRestart();

        internal void PerformResume()
        {
            if (state == State.Resumed || state == State.Destroyed)
                return;
            state = State.Resumed;
            OnResume();
            Application.DispatchActivityResumed(this);
            // menuCreated is never reset here, so OnAttachedToWindow and OnCreateOptionsMenu run
            // only once, right after the first resume and with an empty MenuBuilder; on Android
            // they follow the window and the action bar instead.
            if (!menuCreated)
            {
                menuCreated = true;
                OnAttachedToWindow();
                OnCreateOptionsMenu(new MenuBuilder());
            }
        }

        internal void PerformPause()
        {
            if (state != State.Resumed)
                return;
            state = State.Paused;
            OnPause();
            Application.DispatchActivityPaused(this);
        }

        internal void PerformStop()
        {
            if (state != State.Paused && state != State.Started)
                return;
            state = State.Stopped;
            OnStop();
            Application.DispatchActivityStopped(this);
        }

        internal void PerformDestroy()
        {
            if (state == State.Destroyed)
                return;
            state = State.Destroyed;
            OnDestroy();
            Application.DispatchActivityDestroyed(this);
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void PerformRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) =>
            OnRequestPermissionsResult(requestCode, permissions, grantResults);

        #endregion
    }
}

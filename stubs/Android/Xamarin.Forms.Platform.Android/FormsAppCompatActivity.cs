// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity showing a Xamarin.Forms app.
// LoadApplication makes the app current and hands it to the device screen (Forms.ApplicationLoaded); the activity's
// lifecycle drives the app's (OnStart, OnSleep, OnResume) as on Android, and its pages appear again when it comes back
// after being stopped; Back hides a shown menu (as the drawer does), else goes to the current page first.
using System;
using AndroidX.AppCompat.App;
using ABundle = global::Android.OS.Bundle;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        enum LifecycleState { Created, Started, Restarted, Resumed, Paused, Stopped, Destroyed }

        Application application;
        LifecycleState previousState;
        LifecycleState currentState;

        /// <summary>The layout resource of the toolbar, read when the activity is created.</summary>
        public static int ToolbarResource { get; set; }

        /// <summary>The layout resource of the tab bar, read when the activity is created.</summary>
        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            Xamarin.Forms.Application.SetCurrentApplication(application);
            Forms.OnApplicationLoaded(application);
        }

        public override void OnBackPressed()
        {
            // As the drawer does on Android: back while the menu is shown hides it.
            if (HideMenu(application?.MainPage))
                return;
            if (application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }

#pragma warning disable CS0618 // the app's root is a MasterDetailPage
        static bool HideMenu(Page page)
        {
            if (page is MasterDetailPage master && master.IsPresented)
                return !(master.IsPresented = false);
            if (page is FlyoutPage flyout && flyout.IsPresented)
                return !(flyout.IsPresented = false);
            return false;
        }
#pragma warning restore CS0618

        protected override void OnCreate(ABundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetState(LifecycleState.Created);
        }

        protected override void OnStart()
        {
            base.OnStart();
            SetState(LifecycleState.Started);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            SetState(LifecycleState.Restarted);
        }

        protected override void OnResume()
        {
            base.OnResume();
            SetState(LifecycleState.Resumed);
        }

        protected override void OnPause()
        {
            base.OnPause();
            SetState(LifecycleState.Paused);
        }

        protected override void OnStop()
        {
            base.OnStop();
            SetState(LifecycleState.Stopped);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SetState(LifecycleState.Destroyed);
        }

        /// <summary>The app starts with the activity's first start, sleeps when it stops and resumes when it restarts.</summary>
        void SetState(LifecycleState state)
        {
            previousState = currentState;
            currentState = state;
            if (application == null)
                return;
            if (previousState == LifecycleState.Created && currentState == LifecycleState.Started)
                application.SendStart();
            else if (previousState == LifecycleState.Restarted && currentState == LifecycleState.Started)
            {
                application.SendResume();
                Forms.OnApplicationReshown(application);
            }
            else if (previousState == LifecycleState.Paused && currentState == LifecycleState.Stopped)
                application.SendSleep();
        }
    }
}

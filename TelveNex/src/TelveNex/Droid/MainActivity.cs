/*
 * Hosts the Xamarin.Forms app inside a single portrait Android activity and lets shared code reach
 * platform features through it. OnCreate reads notification and deep-link extras from the
 * launching intent and initializes Forms and its plugins. It registers this instance as the
 * IThemeChanger and IBgService singletons, then loads either a new App or the one already held in
 * Application.Current. Shared code calls back through those interfaces to recolor the window,
 * start background or foreground services, and schedule periodic WorkManager jobs. Both the
 * toolbar up button and the hardware back key go to the top page of the Forms navigation stack, so
 * pages that set CustomBackButtonAction can handle back themselves.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Work;
using Firebase;
using TelveNex.Droid.Processes.KeepAlive;
using TelveNex.Droid.Services.BackgroundService;
using BraroVan;
using BraroVan.Helpers;
using BraroVan.Helpers.Interface.Service;
using BraroVan.Pages;
using BraroVan.Pages.Base;
using BraroVan.Pages.Call;
using BraroVan.Services;
using BraroVan.Statics;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using static AndroidX.Work.Data;

namespace TelveNex.Droid
{
    /// <summary>
    /// SingleTop keeps a second launch from stacking a new instance while this one is on top.
    /// Listing ScreenSize and Orientation in ConfigurationChanges stops the activity from being
    /// recreated for those changes; OnConfigurationChanged is called instead.
    /// </summary>
    [Activity(Theme = "@style/XamarinCRMTheme", Label = "@string/app_name", Icon = "@drawable/iconbratevio",
                    LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IThemeChanger, IBgService
    {
        private static long AcceptedSessionId = 0;
        private bool IsTestBatteryOn = false;
        /// <summary>
        /// Static, so the value outlives a single activity instance within the process. It is set
        /// to true when the launching intent's customParam is "Accept".
        /// </summary>
        private static bool IsShowOnLockScreen = false;
        /// <summary>
        /// Reassigned on every OnCreate, so it refers to the most recently created instance of this
        /// activity.
        /// </summary>
        public static Activity myfa;
        public static readonly string ACTION_NOTIFICATION_DELETE = "com.xamarin.activenotifications.delete";
        /// <summary>
        /// Stays null until OnCreateOptionsMenu runs and looks the toolbar up.
        /// </summary>
        public static AndroidX.AppCompat.Widget.Toolbar ToolBar { get; private set; }

       /// <summary>
       /// Xamarin.Essentials gets the result first so its pending permission requests can complete.
       /// The overlay-permission helper then sees the same request code and grant results, and the
       /// base class is called last.
       /// </summary>
       public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Services.Permissions.SystemAlertWindowPermission.OnRequestPermissionsResult(requestCode, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }



        /// <summary>
        /// ToolbarResource and TabLayoutResource are assigned before base.OnCreate so Forms
        /// inflates these layouts for the action bar and tabs.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;
            base.OnCreate(bundle);
            myfa = this;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            bool IsShowFirebaseBackground = false;
            // GetStringExtra returns null for an absent key, and GetLongExtra falls back to 0 when
            // notificationId is missing.
            var customData = Intent.GetStringExtra("customParam");
            string strFCMCustomData = Intent.GetStringExtra("customParam");
            string customDataWBundle = Intent.GetStringExtra("customDataWBundle");
            string strDeepLinkParam = Intent.GetStringExtra("deepLinkParam");
            long notiEventId = Intent.GetLongExtra("notificationId", 0);

            // Forms.SetFlags must run before Forms.Init, or the experimental IndicatorView stays
            // disabled.
            Forms.SetFlags("IndicatorView_Experimental");
            // Application.Current is static. It is non-null when the process already holds an App,
            // for example when the activity is recreated while the process is alive, and that
            // decides the branch at the LoadApplication step.
            App app = (App)global::Xamarin.Forms.Application.Current;
            Forms.Init(this, bundle);
            
            // After this, DependencyService.Get for IThemeChanger or IBgService in shared code
            // returns this activity.
            InitializeServices();
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();

            
            // The true argument turns on fast renderers for CachedImage.
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

            // Essentials must be initialized with the activity before its APIs are used and before
            // its permission callback in OnRequestPermissionsResult can be served.
            Xamarin.Essentials.Platform.Init(this, bundle);

            string intentAction = Intent?.Action;
            var intentData = Intent?.Data;
            var intentScheme = Intent?.Data?.EncodedAuthority;

            bool isGetClaimAppDataCompleted = false;
            // A missing customParam becomes "", so the App constructor and
            // CallInviteRequestViewModelFunctions receive an empty string rather than null.
            if (strFCMCustomData == null)
                strFCMCustomData = "";

            // Only the exact value "Accept" lets the activity appear over the lock screen. Any
            // other value, including "", leaves the window's lock-screen behavior unchanged.
            if (((strFCMCustomData != null) && (strFCMCustomData != null)) && (strFCMCustomData == "Accept"))
            {
                ShowActivityOnLockScreen(true);
                IsShowOnLockScreen = true;
            }

            // With no App yet, the extras go to the new App's constructor. With an existing App,
            // it is reattached and the same extras are pushed through
            // CallInviteRequestViewModelFunctions. In both cases IsShowFirebaseBackground is false
            // and the fourth flag is true.
            if (app == null)
            {
                LoadApplication(new App(this, strFCMCustomData, customDataWBundle, IsShowFirebaseBackground, true, strDeepLinkParam));
            }
            else
            {

                LoadApplication(app);
                app.CallInviteRequestViewModelFunctions(strFCMCustomData, customDataWBundle, IsShowFirebaseBackground, true);
            }

            // Resize mode shrinks the window when the soft keyboard opens, instead of panning the
            // content, so inputs near the bottom stay visible.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(global::Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
            

            // The toolbar is null when the layout has not been inflated. When present, home-as-up
            // shows the arrow whose tap reaches OnOptionsItemSelected with the home item id.
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }
        }

        protected  void OnCreate08062021(Bundle bundle)
        {
            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;
            base.OnCreate(bundle);

            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            bool IsShowFirebaseBackground = false;
            var customData = Intent.GetStringExtra("customParam");
            string strFCMCustomData = Intent.GetStringExtra("customParam");
            string customDataWBundle = Intent.GetStringExtra("customDataWBundle");
            string strDeepLinkParam = Intent.GetStringExtra("deepLinkParam");

            Forms.SetFlags("IndicatorView_Experimental");
            App app = (App)global::Xamarin.Forms.Application.Current;
            Forms.Init(this, bundle);
            InitializeServices();
            ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer.Init();
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);

            Xamarin.Essentials.Platform.Init(this, bundle);

            string intentAction = Intent?.Action;
            var intentData = Intent?.Data;
            var intentScheme = Intent?.Data?.EncodedAuthority;

            if (app == null)
            {
                LoadApplication(new App(this , strFCMCustomData,customDataWBundle, IsShowFirebaseBackground,true,strDeepLinkParam));
            }
            else
            {
                LoadApplication(app);
            }
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(global::Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
                        

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);               
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            }

            bool noSignalR = false;
            bool IncomingCallMIUIDisableBroadcast = true;

            if (!IsTestBatteryOn)
            {

                if (IncomingCallMIUIDisableBroadcast == true && noSignalR == false)
                {
                    if (IsShowFirebaseBackground == true)
                    {
                        var firebaseApp = FirebaseApp.InitializeApp(Android.App.Application.Context);
                        if (firebaseApp != null)
                        {
                            GetFirebaseInstanceToken();
                        }
                    }
                }


            }

        }

        /// <summary>
        /// Caches the toolbar in the static ToolBar property once the menu is being built.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            ToolBar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            return base.OnCreateOptionsMenu(menu);
        }

        private async void GetFirebaseInstanceToken()
        {
          
        }

        /// <summary>
        /// siteid "1" applies the blue theme and "2" the red one, each with a status bar color. "3"
        /// only switches the style, and any other value, including null, changes nothing.
        /// </summary>
        public void ApplyTheme(string siteid)
        {
            if (siteid == "1")
            {
                SetTheme(Resource.Style.MainThemeBlue);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {

                    // SetStatusBarColor only takes effect once TranslucentStatus is cleared and
                    // DrawsSystemBarBackgrounds is set, which is why these flags come first.
                    this.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    this.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#037daa"));
                    this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#065fd4"));
                    this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#0046f8"));

                }
            }
            else if (siteid == "2")
            {
                SetTheme(Resource.Style.MainThemeRed);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {

                    this.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                    this.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                    this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor("#6b2a6a"));

                }
            }
            else if (siteid == "3")
            {
                SetTheme(Resource.Style.MainThemeQMatch);
            }
        }

        /// <summary>
        /// Returns true when the service already exists and false when a start had to be requested.
        /// The start runs on a new thread and is not awaited, so false does not mean the service is
        /// running yet. Example: on first call IsServiceCreated is false, so a thread calls
        /// StartSignalRService and the method returns false.
        /// </summary>
        public bool StartBgSignalService()
        {
            bool ISRUNNING = false;
            if (BgSignalService.IsServiceCreated())
            {
                ISRUNNING = true;
            }
            if (!ISRUNNING)
            {
                Thread thread = new Thread(() =>
                {
                    StartSignalRService();
                });
                thread.Start();
            }
            return ISRUNNING;
        }

        /// <summary>
        /// Same pattern as StartBgSignalService: true means BgKeepAwakeService already existed.
        /// False means a start was just requested on a separate thread.
        /// </summary>
        public bool StartBgKeepAwakeService()
        {
            bool ISRUNNING = false;
            if (BgKeepAwakeService.IsServiceCreated())
            {
                ISRUNNING = true;
            }
            if (!ISRUNNING)
            {
                Thread thread = new Thread(() =>
                {
                    StartKeepAwakeService();
                });
                thread.Start();
            }
            return ISRUNNING;
        }

        /// <summary>
        /// Registers this activity for both platform interfaces. It is called from OnCreate right
        /// after Forms.Init.
        /// </summary>
        private void InitializeServices()
        {
            
            DependencyService.RegisterSingleton<IThemeChanger>(this);
            DependencyService.RegisterSingleton<IBgService>(this);
        }

        /// <summary>
        /// Scans every running service the ActivityManager reports and returns on the first match.
        /// A match needs the service's process name to equal the package name and the class name to
        /// end with serviceClass.Name. Example: for serviceClass named "BgSignalService", a running
        /// "com.x.BgSignalService" matches, and so would "com.x.OtherBgSignalService". Returns
        /// false when nothing matches or the list is empty.
        /// </summary>
        public bool IsServiceRunning(Context context, System.Type serviceClass)
        {
            bool _ret = false;

            ActivityManager manager = (ActivityManager)context.GetSystemService(Context.ActivityService);
            foreach (var service in manager.GetRunningServices(int.MaxValue))
            {
                if (service.Process == context.PackageName && service.Service.ClassName.EndsWith(serviceClass.Name))
                {
                    return true;
                }
            }
            return _ret;
        }


        private static void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {


            var exception = new Exception("TaskSchedulerOnUnobservedTaskException", unobservedTaskExceptionEventArgs.Exception);




        }

        /// <summary>
        /// Uses the application context, so the started service does not depend on this activity
        /// instance.
        /// </summary>
        void StartSignalRService()
        {
            var intent = new Intent(Android.App.Application.Context, typeof(BgSignalService));
            Android.App.Application.Context.StartService(intent);
        }

        void StartKeepAwakeService()
        {
            var intent = new Intent(Android.App.Application.Context, typeof(BgKeepAwakeService));
            Android.App.Application.Context.StartService(intent);
        }

        /// <summary>
        /// Data can be null when the launched activity returns nothing, so it is checked before
        /// reading extras. A non-empty customParam is removed from the returned intent after being
        /// read.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (data != null && data.HasExtra("customParam"))
            {
                string deviceToken = data.GetStringExtra("customParam");
                if (!string.IsNullOrEmpty(deviceToken))
                {


                    data.RemoveExtra("customParam");
                }
            }
           
            // The outcome comes from the current overlay state, Settings.CanDrawOverlays, not from
            // resultCode. Subscribers to NotificationBarPermissionResult receive true when the app
            // may now draw overlays and false otherwise.
            if (requestCode == Convert.ToInt32(ActivityRequestCodes.ACTION_MANAGE_OVERLAY_PERMISSION_REQUEST_CODE))
            {
                bool isResultOk = Settings.CanDrawOverlays(this);
                if (isResultOk == false)
                {
                    MessagingCenter.Send(new MessageCentreClass(), Convert.ToString(MessagingKeys.NotificationBarPermissionResult), false);
                }
                else
                {
                    MessagingCenter.Send(new MessageCentreClass(), Convert.ToString(MessagingKeys.NotificationBarPermissionResult), true);
                }
            }
           
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnResume()
        {
            base.OnResume();
          
            bool noSignalR = true;
            if (!noSignalR)
            {
                try
                {
                    if (!IsTestBatteryOn)
                    {
                        if (AppObject.FirebaseToken == "")
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    string erroMsg = ex.Message.ToString();
                }
            }

            bool isChinaAppNeedToRunKeepAliveService = false;
            if (isChinaAppNeedToRunKeepAliveService == true && AppObject.IsAppForAdmin == false  )
            {
                if (AppObject.RunKeepAliveForegroundServiceBy == RunKeepAliveForegroundServiceBy.Broadcast)
                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    {
                        RestartServiceBroadcastReceiver.scheduleJob(Android.App.Application.Context);
                    }
                    else
                    {
                        ProcessMainClass process = new ProcessMainClass();
                        process.launchService(Android.App.Application.Context);
                    }
                }


            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// From Android O on, a background-started service has to go through
        /// StartForegroundService, and the service must then call StartForeground within a few
        /// seconds or the system stops it. Older versions use a plain StartService.
        /// </summary>
        public void StartFgKeepAliveService()
        {
            var intent = new Intent(Android.App.Application.Context, typeof(FgKeepAliveService));
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                Android.App.Application.Context.StartForegroundService(intent);
            }
            else
            {

                Android.App.Application.Context.StartService(intent);
            }
        }

        
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // 16908332 is Android's android.R.id.home, the id of the action bar up arrow enabled
            // in OnCreate.
            if (item.ItemId == 16908332)  //Back Button
            {
                var app = (App)global::Xamarin.Forms.Application.Current;
                // MainPage is either a CRMNavigationPage itself or a RootPage whose Detail is one.
                CRMNavigationPage navpage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                if (navpage == null)
                {
                    var rootRage = Xamarin.Forms.Application.Current.MainPage as RootPage;
                    navpage = ((CRMNavigationPage)rootRage.Detail);
                }
                // Only the page on top of the stack, at index Count - 1, is checked. Example: with
                // three pages pushed, iPos is 2.
                if (app != null && navpage.Navigation.NavigationStack.Count > 0)
                {
                    int iPos = navpage.Navigation.NavigationStack.Count - 1;
                    var contentpage = navpage.Navigation.NavigationStack[iPos];

                    // For GoBackContentPage and MessageFormPage, a set CustomBackButtonAction
                    // replaces the default handling and the method returns false. For
                    // MessageFormComboPage and VerifyPhoneNoNPage the action runs and then
                    // execution still reaches base.OnOptionsItemSelected. A page whose action is
                    // null always gets the base handling.
                    if (contentpage is GoBackContentPage)
                    {
                        GoBackContentPage contentPage = (GoBackContentPage)contentpage;

                        if (contentPage?.CustomBackButtonAction != null)
                        {
                            contentPage?.CustomBackButtonAction();
                            return false; // disable toolbar
                        }
                    }
                    else if (contentpage is MessageFormPage)
                    {

                        MessageFormPage contentPage = (MessageFormPage)contentpage;

                        if (contentPage?.CustomBackButtonAction != null)
                        {
                            contentPage?.CustomBackButtonAction();
                            return false; // disable toolbar
                        }
                    }
                    else if (contentpage is MessageFormComboPage)
                    {

                        MessageFormComboPage contentPage = (MessageFormComboPage)contentpage;

                        if (contentPage?.CustomBackButtonAction != null)
                        {
                            contentPage?.CustomBackButtonAction();
                        }
                    }
                    else if (contentpage is VerifyPhoneNoNPage)
                    {

                        VerifyPhoneNoNPage contentPage = (VerifyPhoneNoNPage)contentpage;

                        if (contentPage?.CustomBackButtonAction != null)
                        {
                            contentPage?.CustomBackButtonAction();
                        }
                    }
                    return base.OnOptionsItemSelected(item);
                }
                else
                {
                    return base.OnOptionsItemSelected(item);
                }
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// When a top page of one of the four custom types has CustomBackButtonAction set, it runs
        /// that action and base.OnBackPressed is not called. The page therefore decides whether to
        /// pop or leave. If the action is null, the press does nothing; if app is null, back is
        /// also ignored.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                App app = (App)global::Xamarin.Forms.Application.Current;
                if (app != null)
                {
                    // With a MasterDetailPage root, the stack is read from its Detail navigation
                    // page. Otherwise it is read from MainPage's own navigation.
                    if (app.MainPage is MasterDetailPage)
                    {
                        NavigationPage nav = ((app.MainPage as MasterDetailPage).Detail as NavigationPage);
                        int iPos = nav.Navigation.NavigationStack.Count - 1;
                        var contentpage = nav.Navigation.NavigationStack[iPos];

                        if (contentpage is GoBackContentPage)
                        {
                            GoBackContentPage contentPage = (GoBackContentPage)contentpage;

                            if (contentPage?.CustomBackButtonAction != null)
                            {
                                contentPage?.CustomBackButtonAction();
                            }
                        }
                        else if (contentpage is MessageFormPage)
                        {

                            MessageFormPage contentPage = (MessageFormPage)contentpage;
                           
                            if (contentPage?.CustomBackButtonAction != null)
                            {
                                contentPage?.CustomBackButtonAction();
                            }
                        }
                        else if (contentpage is MessageFormComboPage)
                        {

                            MessageFormComboPage contentPage = (MessageFormComboPage)contentpage;

                            if (contentPage?.CustomBackButtonAction != null)
                            {
                                contentPage?.CustomBackButtonAction();
                            }
                        }
                        else if (contentpage is VerifyPhoneNoNPage)
                        {

                            VerifyPhoneNoNPage contentPage = (VerifyPhoneNoNPage)contentpage;

                            if (contentPage?.CustomBackButtonAction != null)
                            {
                                contentPage?.CustomBackButtonAction();
                            }
                        }
                        else
                        {
                            // iPos 0 means the top page is the root, so default back handling will
                            // leave the app. SetIsAppWentToBgFully(true) is recorded just before
                            // that happens. Example: stack count 1 gives iPos 0, so the flag is
                            // set and then base.OnBackPressed runs.
                            if (iPos == 0)
                            {
                                BraroVan.App.SetIsAppWentToBgFully(true);
                            }
                            base.OnBackPressed();
                        }
                    }
                    else
                    {
                        var mainPage = app.MainPage;

                        int iPos = mainPage.Navigation.NavigationStack.Count - 1;

                        // An empty stack gives iPos -1. Indexing would fail there, so the app is
                        // flagged as fully backgrounded and the default handling runs directly.
                        if (iPos < 0)
                        {
                            BraroVan.App.SetIsAppWentToBgFully(true);
                            base.OnBackPressed();
                        }
                        else
                        {
                            var contentpage = mainPage.Navigation.NavigationStack[iPos];
                            if (contentpage is GoBackContentPage)
                            {
                                GoBackContentPage contentPage = (GoBackContentPage)contentpage;

                                if (contentPage?.CustomBackButtonAction != null)
                                {
                                    contentPage?.CustomBackButtonAction();
                                }
                            }
                            else if (contentpage is MessageFormPage)
                            {
                                MessageFormPage contentPage = (MessageFormPage)contentpage;
                                if (contentPage?.CustomBackButtonAction != null)
                                {
                                    contentPage?.CustomBackButtonAction();
                                }
                            }
                            else if (contentpage is MessageFormComboPage)
                            {
                                MessageFormComboPage contentPage = (MessageFormComboPage)contentpage;
                                if (contentPage?.CustomBackButtonAction != null)
                                {
                                    contentPage?.CustomBackButtonAction();
                                }
                            }
                            else if (contentpage is VerifyPhoneNoNPage)
                            {
                                VerifyPhoneNoNPage contentPage = (VerifyPhoneNoNPage)contentpage;
                                if (contentPage?.CustomBackButtonAction != null)
                                {
                                    contentPage?.CustomBackButtonAction();
                                }
                            }
                            else
                            {
                                if (iPos == 0)
                                {
                                    BraroVan.App.SetIsAppWentToBgFully(true);
                                }
                                base.OnBackPressed();
                            }
                        }
                    }
                }

            }
            catch (Exception)
            {
                // Any exception while inspecting pages, such as a Detail that is not a
                // NavigationPage, falls back to the default back behavior.
                base.OnBackPressed();

            }

        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

        }

        /// <summary>
        /// Portrait and Landscape set RequestedOrientation; Square, Undefined and any other value
        /// leave the current request untouched.
        /// </summary>
        private void LockRotation(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Portrait:
                    {
                        RequestedOrientation = ScreenOrientation.Portrait;
                    }
                    break;
                case Orientation.Landscape:
                    {
                        RequestedOrientation = ScreenOrientation.Landscape;
                    }
                    break;
                case Orientation.Square:
                    break;
                case Orientation.Undefined:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// On Android 8.1 (OMr1) and later, SetShowWhenLocked both enables and disables showing
        /// over the lock screen. On older versions only true does anything: it adds ShowWhenLocked
        /// and TurnScreenOn, and false leaves existing flags in place.
        /// </summary>
        public void ShowActivityOnLockScreen(bool _show)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.OMr1)
            {
                this.SetShowWhenLocked(_show);
            }
            else
            {
                if (_show)
                {
                    this.Window.AddFlags(WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn);
                }
            }
        }

        /// <summary>
        /// Starts the keep-alive path only for non-admin builds whose
        /// RunKeepAliveForegroundServiceBy is Broadcast. From Lollipop on it schedules a job
        /// through RestartServiceBroadcastReceiver; otherwise it launches through ProcessMainClass.
        /// It returns true whether or not anything was started.
        /// </summary>
        public  bool StartKeepAwakeFGServiceByJS()
        {

            bool IsChinaRunManuallyKeepAliveService = true;

            if (IsChinaRunManuallyKeepAliveService == true && AppObject.IsAppForAdmin == false && AppObject.RunKeepAliveForegroundServiceBy == RunKeepAliveForegroundServiceBy.Broadcast)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    RestartServiceBroadcastReceiver.scheduleJob(Android.App.Application.Context);
                }
                else
                {
                    ProcessMainClass process = new ProcessMainClass();
                    process.launchService(Android.App.Application.Context);
                }
            }
            return true;
        }

        public bool StartKeepAliveWorkManager()
        {
            bool StartKeepAliveAlarmManager = false;
            bool StartKeepAliveWorkManager = true;

            // The work runs only with a connected network and battery not low; storage level is
            // not a constraint.
            Constraints constraints = new Constraints.Builder().SetRequiredNetworkType(NetworkType.Connected).
                SetRequiresBatteryNotLow(true).
                SetRequiresStorageNotLow(false).
                Build();


            if (StartKeepAliveWorkManager == true)
            {
                // WorkManager rejects periodic intervals below 15 minutes, so 16 minutes keeps the
                // request valid. Runs are not exact and may be delayed by the constraints or by
                // doze.
                PeriodicWorkRequest KeepAliveWorkManager = new PeriodicWorkRequest.Builder(typeof(KeepAliveWorkManager), TimeSpan.FromMinutes(16)).
                    SetConstraints(constraints).
                    Build();
                // CancelAllWork removes every work request this app has enqueued, not only earlier
                // keep-alive ones. Repeated calls therefore leave just the newly enqueued request
                // rather than piling up duplicates.
                WorkManager.GetInstance(Android.App.Application.Context).CancelAllWork();
                WorkManager.GetInstance(Android.App.Application.Context).Enqueue(KeepAliveWorkManager);
            }


            if (StartKeepAliveAlarmManager == true)
            {
                PeriodicWorkRequest KeepAliveWorkManager = new PeriodicWorkRequest.Builder(typeof(KeepAliveListenableWorker), TimeSpan.FromMinutes(16)).
                AddTag("KeepAliveListenableWorker").
                Build();
                WorkManager.GetInstance(Android.App.Application.Context).CancelAllWork();
                WorkManager.GetInstance(Android.App.Application.Context).Enqueue(KeepAliveWorkManager);
            }
          
            return true;

        }
        /// <summary>
        /// Same scheduling as the parameterless overload, but the worker also receives both ids in
        /// one input string. Example: UserId "12" and MessengerId "7" give "12_7"; a null id
        /// concatenates as empty, so null and "7" give "_7". An id containing an underscore makes
        /// the combined value ambiguous to split.
        /// </summary>
        public bool StartKeepAliveWorkManager(string UserId , string MessengerId)
        {
            bool StartKeepAliveAlarmManager = false;
            bool StartKeepAliveWorkManager = true;

            Constraints constraints = new Constraints.Builder().SetRequiredNetworkType(NetworkType.Connected).
                SetRequiresBatteryNotLow(true).
                SetRequiresStorageNotLow(false).
                Build();

            Data.Builder builder = new Data.Builder();
            builder.PutString("UserId_MessengerId", UserId + "_" + MessengerId);

            if (StartKeepAliveWorkManager == true)
            {
                PeriodicWorkRequest KeepAliveWorkManager = new PeriodicWorkRequest.Builder(typeof(KeepAliveWorkManager), TimeSpan.FromMinutes(16)).
                    SetInputData(builder.Build()).
                    SetConstraints(constraints).
                    Build();
                // As in the other overload, all of the app's enqueued work is cancelled first, so
                // only this request, with the latest ids, remains scheduled.
                WorkManager.GetInstance(Android.App.Application.Context).CancelAllWork();
                WorkManager.GetInstance(Android.App.Application.Context).Enqueue(KeepAliveWorkManager);
            }


            if (StartKeepAliveAlarmManager == true)
            {
                PeriodicWorkRequest KeepAliveWorkManager = new PeriodicWorkRequest.Builder(typeof(KeepAliveListenableWorker), TimeSpan.FromMinutes(16)).
                AddTag("KeepAliveListenableWorker").
                Build();
                WorkManager.GetInstance(Android.App.Application.Context).CancelAllWork();
                WorkManager.GetInstance(Android.App.Application.Context).Enqueue(KeepAliveWorkManager);
            }

            // Always returns true; it does not report whether WorkManager accepted or later runs
            // the request.
            return true;

        }

    }
}

using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.DeviceInfo;
using Xamarin.Forms;
using BraroVan.BLL;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels;

namespace BraroVan
{
    /// <summary>
    /// The start of the app and the app-wide state the pages and view models read: the running
    /// App, the signed-in member, the local database, the lists of e-mails and phones verified or
    /// sent an OTP, and the hooks that open the root page, a deep link or an accepted invite.
    /// </summary>
    public partial class App : Application
    {
        #region App-wide state

        /// <summary>
        /// The running App; set by Init before the first page is shown.
        /// </summary>
        public static App CurrentApp { get; private set; }

        /// <summary>
        /// The version of the installed app, shown at the foot of the menu.
        /// </summary>
        public static string CurrentVersion { get; set; } = "";

        /// <summary>
        /// The signed-in member. A fresh Member is set on every sign-in.
        /// </summary>
        public static Member member = new Member();

        /// <summary>
        /// The local SQLite database; created by MainEntranceViewModel or IntroShowViewModel on
        /// first use, after which IsLocalDbExists is true.
        /// </summary>
        public static LocalDataBase myLocalDatabase;

        public static LocalDataBase MyLocalDatabase
        {
            get { return myLocalDatabase; }
            set { myLocalDatabase = value; }
        }

        public static bool IsLocalDbExists = false;

        /// <summary>
        /// Whether the device reports a network connection; kept in IsInternetAvailable, which
        /// the platform updates when the connection changes.
        /// </summary>
        public static bool IsConnected
        {
            get { return IsInternetAvailable; }
            set { IsInternetAvailable = value; }
        }

        public static List<VerifiedEmail> VerifiedEmailsList = new List<VerifiedEmail>();

        public static List<OTPPhone> VerifiedPhonesList = new List<OTPPhone>();

        public static List<OTPPhone> PhonesWhereOTPIsSent = new List<OTPPhone>();

        public static List<string> EmailsWhereOTPIsSent = new List<string>();

        /// <summary>
        /// The platform's payment-result listener, fetched once by PayModeV1ViewModel.
        /// </summary>
        public static Helpers.Interface.IPaymentResultListenerPCL PaymentResultListenerPCL;

        /// <summary>
        /// The web API token of the signed-in member; refreshed by SetWebApiTimer.
        /// </summary>
        public static obWpiTokenResp obWpiTokenResp;

        public static AppObjectInApp appObject = new AppObjectInApp();

        /// <summary>
        /// Set from the platform's start arguments.
        /// </summary>
        public static bool ShowFirebaseBackground = false;

        #endregion

        #region Start arguments kept until the root page exists

        /// <summary>
        /// The platform object that started the app (the Android activity).
        /// </summary>
        readonly object platformActivity;

        /// <summary>
        /// The deep link the app was started with; the default value when there is none.
        /// </summary>
        DeepLink startDeepLink;

        bool isStartDeepLinkPending = false;

        /// <summary>
        /// An invite request accepted from a notification while the app was not running
        /// ("Accept" and "@sessd:" + JSON); handled once the root page exists.
        /// </summary>
        string pendingInviteCustomParam;

        string pendingInviteCustomData;

        #endregion

        #region Constructor and start

        /// <summary>
        /// Called by the platform's main activity.
        /// </summary>
        /// <param name="activity">The activity that loads the app.</param>
        /// <param name="customParam">The action from a notification, e.g. "Accept"; may be empty.</param>
        /// <param name="customDataWBundle">The notification's data, e.g. "@sessd:" + session request JSON.</param>
        /// <param name="showFirebaseBackground">Whether the push message arrived in the background.</param>
        /// <param name="isAppLaunchedAsNew">True when the activity starts the app anew.</param>
        /// <param name="deepLinkParam">A DeepLink value written as a number; may be empty.</param>
        public App(object activity, string customParam, string customDataWBundle, bool showFirebaseBackground, bool isAppLaunchedAsNew, string deepLinkParam)
        {
            platformActivity = activity;
            ShowFirebaseBackground = showFirebaseBackground;
            IsAppLaunchedAsNew = isAppLaunchedAsNew;

            byte deepLinkValue;
            if (!string.IsNullOrEmpty(deepLinkParam) && byte.TryParse(deepLinkParam, out deepLinkValue))
            {
                startDeepLink = (DeepLink)deepLinkValue;
                isStartDeepLinkPending = true;
            }

            if (customParam == "Accept" && !string.IsNullOrEmpty(customDataWBundle))
            {
                pendingInviteCustomParam = customParam;
                pendingInviteCustomData = customDataWBundle;
            }

            InitializeComponent();

            Init();
        }

        /// <summary>
        /// Sets the app-wide state and shows MainEntrancePage, which creates the local database
        /// and opens IntroShowPage (auto sign-in, else Join now / Sign in).
        /// </summary>
        public void Init()
        {
            CurrentApp = this;

            try
            {
                CurrentVersion = CrossDeviceInfo.Current.AppVersion;
            }
            catch (Exception)
            {
                CurrentVersion = "";
            }

            AppObject.SetAppUrls();

            AddPageTemplates();

            // The page is shown before its view model is made: the view model replaces MainPage
            // with IntroShowPage as soon as the database is ready, which may be at once.
            var mainEntrancePage = new MainEntrancePage();
            MainPage = mainEntrancePage;
            mainEntrancePage.BindingContext = new MainEntranceViewModel(startDeepLink);
        }

        /// <summary>
        /// The page templates that pages read by key, built by the template pieces of App.
        /// </summary>
        void AddPageTemplates()
        {
            Resources["MainPageTemplate"] = new ControlTemplate(CreateMainPageTemplateContent);
            Resources["PushedPageTemplate"] = new ControlTemplate(CreateTitledPageTemplateContent);
            Resources["PageTemplate"] = new ControlTemplate(CreatePageTemplateContent);
            Resources["ModalPageTemplate"] = CreatePageHeaderTemplate();
            Resources["ExpertProfileTemplate"] = new ControlTemplate(CreateExpertHeaderView);
            Resources["TopMenuTemplate"] = new ControlTemplate(CreateTopMenuTemplate);
        }

        #endregion

        #region Root page, sign in

        /// <summary>
        /// Replaces the page stack with the root page (the menu and HomeNPage). A page passed as
        /// returnPageObj is opened over the home page; a deep link or an accepted invite that the
        /// app was started with is handled then.
        /// </summary>
        public static void GoToRootSolo(object returnPageObj = null)
        {
            var rootPage = new RootPage();
            CurrentApp.MainPage = rootPage;

            var returnPage = returnPageObj as Page;
            if (returnPage != null)
            {
                rootPage.Detail.Navigation.PushAsync(returnPage);
            }

            CurrentApp.HandleStartArguments();
        }

        void HandleStartArguments()
        {
            if (isStartDeepLinkPending)
            {
                isStartDeepLinkPending = false;
                RequestFromDeepLink(startDeepLink);
            }

            if (pendingInviteCustomParam != null)
            {
                string customParam = pendingInviteCustomParam;
                string customData = pendingInviteCustomData;
                pendingInviteCustomParam = null;
                pendingInviteCustomData = null;
                CallInviteRequestViewModelFunctions(customParam, customData, ShowFirebaseBackground, true);
            }
        }

        /// <summary>
        /// Clears what belonged to the previous user before a sign-in fills it anew.
        /// </summary>
        public static async Task<bool> InitializeAppOnSignIn()
        {
            member = new Member();
            IsOnlineStatusUserUpdated = false;
            NoOfTriesToStartSignalRClient = 0;

            VerifiedEmailsList.Clear();
            VerifiedPhonesList.Clear();
            EmailsWhereOTPIsSent.Clear();
            PhonesWhereOTPIsSent.Clear();

            return true;
        }

        /// <summary>
        /// True when the host answers an HTTP request within the timeout, whatever the status.
        /// </summary>
        public static async Task<bool> IsRemoteHostReachable(string host, TimeSpan timeout)
        {
            if (string.IsNullOrEmpty(host))
            {
                return false;
            }

            try
            {
                using (var client = new HttpClient { Timeout = timeout })
                using (var request = new HttpRequestMessage(HttpMethod.Head, host))
                using (var response = await client.SendAsync(request))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Called by the platform

        /// <summary>
        /// Opens the page of a deep link (messages, expert earnings) over the root page.
        /// </summary>
        public void RequestFromDeepLink(DeepLink dl)
        {
            new clsDeepLink().RequestFromDeepLink(dl);
        }

        /// <summary>
        /// A push message said the session ended; every open chat page ends its session.
        /// </summary>
        public Task EndChatSessionAsPerFcmNotification(SessionRequestObject sro)
        {
            return EndChatSessionPageAfterTimeout(sro);
        }

        /// <summary>
        /// The expert accepted an invite request from the notification ("Accept" with
        /// "@sessd:" + session request JSON): a chat request is accepted and its chat page opened,
        /// a phone request opens the page that connects the call. Before the root page exists the
        /// request is kept and handled by GoToRootSolo.
        /// </summary>
        public void CallInviteRequestViewModelFunctions(string customParam, string customDataWBundle, bool showFirebaseBackground, bool isAppInForeground)
        {
            if (customParam != "Accept" || string.IsNullOrEmpty(customDataWBundle))
            {
                return;
            }

            var rootPage = MainPage as RootPage;
            if (rootPage == null)
            {
                pendingInviteCustomParam = customParam;
                pendingInviteCustomData = customDataWBundle;
                return;
            }

            string json = customDataWBundle;
            const string sessionDataPrefix = "@sessd:";
            if (json.StartsWith(sessionDataPrefix))
            {
                json = json.Substring(sessionDataPrefix.Length);
            }

            SessionRequestObject sro;
            try
            {
                sro = JsonConvert.DeserializeObject<SessionRequestObject>(json);
            }
            catch (Exception)
            {
                return;
            }
            if (sro == null)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    INavigation navigation = rootPage.Detail.Navigation;
                    if (sro.SessionCommMode == SessionCommMode.Phone)
                    {
                        await navigation.PushAsync(new AcceptInviteRequestPage
                        {
                            BindingContext = new AcceptInviteRequestViewModel(navigation, sro) { Navigation = navigation }
                        });
                    }
                    else
                    {
                        var inviteRequestViewModel = new InviteRequestViewModel(navigation, sro) { Navigation = navigation };
                        inviteRequestViewModel.AcceptRequestCommand.Execute(null);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        #endregion
    }
}

using System;
using System.Net;
using BraroVan.Models;
using BraroVan.Services;

namespace BraroVan.Statics
{
    /// <summary>
    /// App-wide state that also lives when only a background service of the app runs (no App
    /// page shown): the web-API and SignalR addresses, the signed-in member, the messenger and
    /// push-token bookkeeping and the payment-gateway round trip. App.appObject (AppObjectInApp)
    /// is a separate, per-App object; the code keeps the MessengerId of both in step.
    /// </summary>
    public static class AppObject
    {
        #region Web API and SignalR addresses

        /// <summary>
        /// The one setting that overrides every base address the code names: when
        /// BRAROVAN_API_URL is set, the web API, its /api/ part, the notification hosts, the
        /// payment-gateway pages and (unless BRAROVAN_SIGNALR_URL is also set) SignalR all use it.
        /// </summary>
        public const string ApiUrlVariable = "BRAROVAN_API_URL";

        public const string SignalRUrlVariable = "BRAROVAN_SIGNALR_URL";

        /// <summary>
        /// The environment the addresses are taken from when no override is set.
        /// </summary>
        public static UseWebApiUrl _UseWebApiUrl = UseWebApiUrl.ProductionSecured;

        public static AppUrl appUrl;

        static AppObject()
        {
            SetAppUrls();
        }

        /// <summary>
        /// The base address given in BRAROVAN_API_URL, ending in "/", or null when it is not set.
        /// </summary>
        public static string WebApiUrlOverride
        {
            get
            {
                string url = Environment.GetEnvironmentVariable(ApiUrlVariable);
                if (string.IsNullOrWhiteSpace(url)) return null;
                return url.Trim().TrimEnd('/') + "/";
            }
        }

        /// <summary>
        /// Picks the address set of _UseWebApiUrl (both local modes use the development set),
        /// then applies the environment override.
        /// </summary>
        public static void SetAppUrls()
        {
            AppUrl urls = new AppUrl();
            switch (_UseWebApiUrl)
            {
                case UseWebApiUrl.ProductionTestOnDevDB:
                    AppUrlDevelopmentOnWebServer devOnWebServer = new AppUrlDevelopmentOnWebServer();
                    SetUrls(urls, devOnWebServer.webApiUrl, devOnWebServer.webApiUrlExtended, devOnWebServer.connectionSignalRUrl,
                        devOnWebServer.wpiNotificationEmailParent, devOnWebServer.wpiNotificationEmailChild);
                    break;
                case UseWebApiUrl.ProductionTestOnRealDB:
                    AppUrlProductionTestOnRealDB testOnRealDB = new AppUrlProductionTestOnRealDB();
                    SetUrls(urls, testOnRealDB.webApiUrl, testOnRealDB.webApiUrlExtended, testOnRealDB.connectionSignalRUrl,
                        testOnRealDB.wpiNotificationEmailParent, testOnRealDB.wpiNotificationEmailChild);
                    break;
                case UseWebApiUrl.ProductionSecured:
                    AppURLProductionSecured secured = new AppURLProductionSecured();
                    SetUrls(urls, secured.webApiUrl, secured.webApiUrlExtended, secured.connectionSignalRUrl,
                        secured.wpiNotificationEmailParent, secured.wpiNotificationEmailChild);
                    break;
                case UseWebApiUrl.ProductionSecuredTestOnDevDB:
                    AppURLProductionTestSecuredOnDevDB securedOnDevDB = new AppURLProductionTestSecuredOnDevDB();
                    SetUrls(urls, securedOnDevDB.webApiUrl, securedOnDevDB.webApiUrlExtended, securedOnDevDB.connectionSignalRUrl,
                        securedOnDevDB.wpiNotificationEmailParent, securedOnDevDB.wpiNotificationEmailChild);
                    break;
                case UseWebApiUrl.ProductionSecuredTestOnRealDB:
                    AppURLProductionTestSecuredOnRealDB securedOnRealDB = new AppURLProductionTestSecuredOnRealDB();
                    SetUrls(urls, securedOnRealDB.webApiUrl, securedOnRealDB.webApiUrlExtended, securedOnRealDB.connectionSignalRUrl,
                        securedOnRealDB.wpiNotificationEmailParent, securedOnRealDB.wpiNotificationEmailChild);
                    break;
                case UseWebApiUrl.Local:
                case UseWebApiUrl.LocalSecured:
                    AppUrlDevelopment development = new AppUrlDevelopment();
                    SetUrls(urls, development.webApiUrl, development.webApiUrlExtended, development.connectionSignalRUrl,
                        development.wpiNotificationEmailParent, development.wpiNotificationEmailChild);
                    break;
                default:
                    // Production: the values AppUrl starts with.
                    break;
            }

            string apiUrl = WebApiUrlOverride;
            if (apiUrl != null)
            {
                SetUrls(urls, apiUrl, apiUrl + "api/", apiUrl.TrimEnd('/'), apiUrl, apiUrl);
            }
            string signalRUrl = Environment.GetEnvironmentVariable(SignalRUrlVariable);
            if (!string.IsNullOrWhiteSpace(signalRUrl))
            {
                urls.connectionSignalRUrl = signalRUrl.Trim().TrimEnd('/');
            }

            appUrl = urls;
        }

        private static void SetUrls(AppUrl urls, string webApiUrl, string webApiUrlExtended, string connectionSignalRUrl,
            string wpiNotificationEmailParent, string wpiNotificationEmailChild)
        {
            urls.webApiUrl = webApiUrl;
            urls.webApiUrlExtended = webApiUrlExtended;
            urls.connectionSignalRUrl = connectionSignalRUrl;
            urls.wpiNotificationEmailParent = wpiNotificationEmailParent;
            urls.wpiNotificationEmailChild = wpiNotificationEmailChild;
        }

        #endregion

        #region App and member

        /// <summary>
        /// The same site id as App.SiteId.
        /// </summary>
        public static string SiteId => App.SiteId;

        public static bool IsAppForAdmin = false;

        /// <summary>
        /// The signed-in member; an empty Member (no Id) when nobody is signed in.
        /// </summary>
        public static Member member = new Member();

        /// <summary>
        /// The same connectivity state as App.IsConnected.
        /// </summary>
        public static bool IsConnected => App.IsConnected;

        public static bool UseNewPayModePage = true;

        public static bool UseNewMailBox = true;

        public static bool IsPhoneServiceAvailable = true;

        public static RunKeepAliveForegroundServiceBy RunKeepAliveForegroundServiceBy = RunKeepAliveForegroundServiceBy.SimpleService;

        public static AppInfoByTimer AppInfoByTimer = new AppInfoByTimer();

        /// <summary>
        /// Cookies of the web pages the app opens (read by the cookie web view).
        /// </summary>
        public static CookieContainer CookieContainer = new CookieContainer();

        #endregion

        #region Local database

        public const string localDBFileName = "UmastroLite.db3";

        /// <summary>
        /// Full path of the local database file, set by a background service that runs without
        /// the App having opened the database.
        /// </summary>
        public static string LocalDBFullPathWithFileName = "";

        /// <summary>
        /// The App's local database (App.myLocalDatabase). When a background service runs
        /// without it, it is opened here from LocalDBFullPathWithFileName.
        /// </summary>
        public static LocalDataBase MyLocalDatabase
        {
            get
            {
                if (App.myLocalDatabase == null && !string.IsNullOrEmpty(LocalDBFullPathWithFileName))
                {
                    App.myLocalDatabase = new LocalDataBase(LocalDBFullPathWithFileName);
                }
                return App.myLocalDatabase;
            }
        }

        #endregion

        #region Messenger and push token

        /// <summary>
        /// "MsngrId-Guid" of this device's messenger. Empty means not known in memory yet: it is
        /// then read from the local database.
        /// </summary>
        public static string MessengerId = "";

        public static MessengerType MessengerType = MessengerType.None;

        public static bool IsAddingMsngrNDeviceInfo = false;

        public static bool IsAddedMsngrNDeviceInfoInLDB = false;

        /// <summary>
        /// The push token of this device; empty until the messaging service hands one over.
        /// </summary>
        public static string FirebaseToken = "";

        public static long FirebaseTokenCreationTime = 0;

        public static bool IsFirebaseTokenRefreshed = false;

        public static bool IsAddingFirebaseTokenInWebDB = false;

        public static bool IsAddedFirebaseTokenInWebDB = false;

        public static bool IsAddingAppVersionInDB = false;

        public static bool IsCompletedAppVersionProcessing = false;

        #endregion

        #region Payment gateway round trip

        /// <summary>
        /// The order handed to the payment gateway's screen, and whether that screen was opened
        /// and the app left for it.
        /// </summary>
        public static obOrder obOrderToPG;

        public static bool IsExternalPGActivityLaunched = false;

        public static bool StartAppWithOrderStatus = false;

        public static bool IAmGoingToPG = false;

        public static bool IAmBackFromPGWoActivityDestroy = false;

        #endregion
    }
}

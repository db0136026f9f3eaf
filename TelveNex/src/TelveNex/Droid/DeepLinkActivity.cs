/*
 * Receives http and https links to the site's hosts and turns the link path into a DeepLink number
 * for the app. If an App exists and has not fully gone to the background, that App receives the
 * request directly. Otherwise MainActivity is started with the number as an extra. A static field
 * holds the latest instance so a newer one finishes the older. OnCreate finishes this activity in
 * both branches after dispatching.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

using Xamarin.Forms;

namespace TelveNex.Droid
{
    [Activity(
        Label = "Bratevio",
        Theme = "@style/SplashTheme",
        Exported = true,
        LaunchMode = Android.Content.PM.LaunchMode.SingleTask,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        AutoVerify = true,
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataSchemes = new[] { "http", "https" },
        DataPaths = new[] { "/", "/m/", "/dpl/" },
        DataPathPrefixes = new[] { "/messages/", "/m/messages/", "dpl/billing/expertEarnings", "/dpl/messages/" ,"/dpl/"},
        DataHosts = new[] { "www.store.example", "*.store.example" })]
    public class DeepLinkActivity : Activity
    {
        // Latest created instance; being static, it lets each new instance close the previous one.
        public static Activity _DeepLinkActivity;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (_DeepLinkActivity != null)
            {
                _DeepLinkActivity.Finish();
            }
            _DeepLinkActivity = this;
            var deepLinkUri = Intent?.Data;

            string strParam = ReturnDeepLinkParam(deepLinkUri);

            // A null intent means the App is running and not fully backgrounded, so the link is
            // handled in-process below.
            Android.Content.Intent mainActivity = CreateDeepLinkIntentNew(strParam); ;

            if (mainActivity == null)
            {
                var objApp = (BraroVan.App)Xamarin.Forms.Application.Current;
                // strParam is the decimal text of the enum's byte value from ReturnDeepLinkParam,
                // converted back to the enum here.
                objApp.RequestFromDeepLink(
                    (BraroVan.Models.DeepLink)Convert.ToByte(strParam));
                Finish();
            }
            else
            {
                StartActivityForResult(mainActivity, 1);
                Finish();
            }
        }
        // Builds the same MainActivity intent as CreateDeepLinkIntentNew, but both extras are the
        // fixed text "MailBox".
        public Android.Content.Intent CreateDeepLinkIntent(String customDataWoBundle)
        {
            var objApp = (BraroVan.App)Xamarin.Forms.Application.Current;
            Android.Content.Intent mainActivity;
            if (objApp != null)
            {
                if (objApp.GetIsAppWentToBgFully())
                {
                    mainActivity = new Android.Content.Intent(
                      Android.App.Application.Context, typeof(MainActivity));
                }
                else
                {
                    mainActivity = null;
                    return null;
                }
            }
            else
            {
                mainActivity = new Android.Content.Intent(
                    Android.App.Application.Context, typeof(MainActivity));
            }
            // NewTask starts MainActivity in its own task; NoUserAction suppresses the user-leave
            // hint for the activity being left.
            mainActivity.SetFlags(Android.Content.ActivityFlags.NewTask |
                Android.Content.ActivityFlags.NoUserAction);
            mainActivity.PutExtra("customParam", "MailBox");
            mainActivity.PutExtra("deepLinkParam", "MailBox");
            return mainActivity;
        }

        public Android.Content.Intent CreateDeepLinkIntentNew(String deepLinkParam)
        {
            var objApp = (BraroVan.App)Xamarin.Forms.Application.Current;
            Android.Content.Intent mainActivity;
            if (objApp != null)
            {
                if (objApp.GetIsAppWentToBgFully())
                {
                    mainActivity = new Android.Content.Intent(
                      Android.App.Application.Context, typeof(MainActivity));
                }
                else
                {
                    mainActivity = null;
                    return null;
                }
            }
            else
            {
                mainActivity = new Android.Content.Intent(
                    Android.App.Application.Context, typeof(MainActivity));
            }
            mainActivity.SetFlags(Android.Content.ActivityFlags.NewTask |
                Android.Content.ActivityFlags.NoUserAction);
            mainActivity.PutExtra("deepLinkParam", deepLinkParam);
            return mainActivity;
        }


        public String ReturnDeepLinkParam(Android.Net.Uri urifull)
        {
            var fullUri = new Uri(urifull.ToString());
            string domain = fullUri.GetLeftPart(UriPartial.Authority);
            // The +1 skips the slash after the authority; System.Uri renders a bare host with a
            // trailing "/", so a link with no path gives an empty string here.
            String path = fullUri.ToString().Substring(domain.Length+1);
            if (path.StartsWith("dpl/") && path.Length>4)
            {
                path = path.Substring(4);
            }
            else if (path.StartsWith("dpl/") && path.Length == 4)
            {
                // A bare "dpl/" becomes empty and maps to MailBox below.
                path = "";
            }
            if (path == "")
            {
                return Convert.ToString(Convert.ToByte(BraroVan.Models.DeepLink.MailBox));
            }
            else if (path.StartsWith("m/messages/") || path.StartsWith("messages/")  || path.StartsWith("messages/thread") || path.StartsWith("m/messages/thread"))
            {
                return Convert.ToString(Convert.ToByte(BraroVan.Models.DeepLink.ThreadMessages));
            }
            else if (path.StartsWith("m/billing/expertEarnings") || path.StartsWith("billing/expertEarnings"))
            {
                return Convert.ToString(Convert.ToByte(BraroVan.Models.DeepLink.ExpertEarnings));
            }
            else
            {
                // Any other path, including one that is only a query such as "?x=1", opens
                // HomeScreen.
                return Convert.ToString(Convert.ToByte(BraroVan.Models.DeepLink.HomeScreen));
            }
        }
        protected override void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);

            // With SingleTask, a link arriving while this activity exists comes here instead of
            // OnCreate. The stored intent is replaced and the instance held in the static field is
            // finished.
            Intent = intent;
            if (_DeepLinkActivity !=null) {
                _DeepLinkActivity.Finish();
            }
        }
    }

}

/*
 * Android implementation, registered with the Xamarin.Forms dependency service, that lets shared
 * code start a payment activity. It passes the payment JSON, and for Razorpay two prefill values,
 * as intent extras.
 */
using Android.Content;
using TelveNex.Droid.Activities;
using BraroVan.Helpers.Interface;
using BraroVan.MyModels;
using BraroVan.Statics;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.LaunchActivity))]
namespace TelveNex.Droid
{
    public class LaunchActivity : ILaunchActivity
    {
        public LaunchActivity()
        {
        }

        public void LaunchActivityInAndroid(LaunchActivityEnum _launchActivity, string jsondata, string extra1, string extra2)
        {
            // Cleared before the branch test, so the flag ends up false even when the enum value
            // matches neither case and nothing is started.
            AppObject.IsExternalPGActivityLaunched = false;

            if (_launchActivity == LaunchActivityEnum.Razorpay)
            {
                var intent = new Intent(Android.App.Application.Context, typeof(RazorpayActivity));
                intent.PutExtra("json", jsondata);
                // extra1 and extra2 reach only the Razorpay activity, as prefill email and
                // contact; the Paytm branch ignores them.
                intent.PutExtra("prefillemail", extra1);
                intent.PutExtra("prefillcontact", extra2);
                // NewTask is needed because the intent is started from the application context
                // rather than from an Activity.
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            } else if (_launchActivity == LaunchActivityEnum.Paytm)
            {
                var intent = new Intent(Android.App.Application.Context, typeof(PaytmActivity));
                intent.PutExtra("json", jsondata);
                intent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
            

        }

        public void SendMessageToXamarinForms()
        {
        }

    }
}

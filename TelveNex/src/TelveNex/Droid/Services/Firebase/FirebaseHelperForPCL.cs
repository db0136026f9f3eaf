/*
 * Gives shared code a Firebase Cloud Messaging token through the dependency service.
 * GenerateFirebaseToken first checks that Google Play Services can be used, then initializes the
 * Firebase app and awaits the messaging token, wrapping the token and a status in an obFirebase.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Extensions;
using Android.OS;
using Android.Runtime;
using Android.Util;
using BraroVan.Helpers.Interface.Firebase;
using BraroVan.Models;
using Firebase;
using Firebase.Messaging;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Services.Firebase.FirebaseHelperForPCL))]
namespace TelveNex.Droid.Services.Firebase
{
    internal class FirebaseHelperForPCL : IFirebaseService
    {

        /// <summary>
        /// Returns null when Play Services is unavailable, a ConnectionError status when
        /// initialization gives no app, and otherwise the token with a Successful status.
        /// </summary>
        public async Task<obFirebase> GenerateFirebaseToken()
        {
            var objParam1 = new obFirebase();
            if (IsPlayServicesAvailable())
            {
                var cryobj = global::Firebase.FirebaseApp.InitializeApp(global::Android.App.Application.Context);
                objParam1 = new obFirebase();
                if (cryobj != null)
                {
                    var token = await global::Firebase.Messaging.FirebaseMessaging.Instance.GetToken();
                    objParam1.FirebaseToken = token.ToString();
                    objParam1.ReturnStatus = ReturnStatus.Successful;
                }
                else
                {
                    objParam1.ReturnStatus = ReturnStatus.ConnectionError;
                }
            }
            else
            {
                return null;
            }
            return objParam1;
        }

        /// <summary>
        /// Only ConnectionResult.Success counts as available; for other codes msg gets the
        /// library's error text when the user can resolve the problem, but only the boolean is
        /// returned.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            string msg;
            GoogleApiAvailability googleApiAvailability = GoogleApiAvailability.Instance;
            int resultCode = googleApiAvailability.IsGooglePlayServicesAvailable(global::Android.App.Application.Context);

            if (resultCode != ConnectionResult.Success)
            {
                if (googleApiAvailability.IsUserResolvableError(resultCode))
                {
                    msg = googleApiAvailability.GetErrorString(resultCode);
                }
                else
                {
                    msg = "This device is not supported";
                }

                return false;
            }
            else
            {
                msg = "Google Play Services is available.";
                return true;
            }
        }
    }

}

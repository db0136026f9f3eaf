// Stand-in for Android.Gms.Common.GoogleApiAvailability: whether Google Play services (here: the push sender
// stand-in) are there; on the stand-in's phone they are.
namespace Android.Gms.Common
{
    public class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public virtual int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;

        /// <summary>Whether the user can fix the status (install, update, enable Play services).</summary>
        public bool IsUserResolvableError(int errorCode) =>
            errorCode == ConnectionResult.ServiceMissing || errorCode == ConnectionResult.ServiceVersionUpdateRequired
            || errorCode == ConnectionResult.ServiceDisabled || errorCode == ConnectionResult.ServiceInvalid;

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success: return "SUCCESS";
                case ConnectionResult.ServiceMissing: return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired: return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled: return "SERVICE_DISABLED";
                case ConnectionResult.ServiceInvalid: return "SERVICE_INVALID";
                default: return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }
}

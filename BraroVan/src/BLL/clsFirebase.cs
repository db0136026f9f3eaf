/*
 * Keeps the device's push token stored in the local database and registered with the web API.
 * OnFirebaseTokenReceived saves a token into the latest local row for its provider. Once a
 * messenger record exists, it posts the token with the device, messenger, site and member ids and
 * stamps the row with the day the token was accepted. GenerateFirebaseTokenIfReqdToGenerateOnLoad
 * uses the day counts on that row to choose between requesting a fresh token and resending the
 * stored one. AddFirebaseToken is a separate path keyed by token and creation time. Shared
 * AppObject flags record progress and stop overlapping runs.
 */
using BraroVan.Helpers.Interface.Firebase;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.BLL
{
    public class clsFirebase
    {
        private INotifyLocal _notifyLocalService;
        /// <summary>
        /// This flag is static, so all instances share it for the life of the process. It becomes
        /// true after the first successful token request on load.
        /// </summary>
        private static bool IsFireBaseThrottled;
        private DataService _DataService;
        /// <summary>
        /// This flag belongs to each instance, so it only blocks overlapping load checks on the
        /// same clsFirebase object.
        /// </summary>
        private bool IsBusy;
        private string webapiurl = AppObject.appUrl.webApiUrlExtended;

        public clsFirebase()
        {
            _DataService = new DataService();
            // The platform implementation is used to fill AppObject.FirebaseToken when it is
            // empty.
            _notifyLocalService = DependencyService.Get<INotifyLocal>(DependencyFetchTarget.GlobalInstance);
        }
        /// <summary>
        /// Registers AppObject.FirebaseToken with the web API once per token and creation time. A
        /// new token is saved locally as unsent, posted, then marked sent. A stored but unsent
        /// token is posted again. A token already sent only sets the flags. When the call comes
        /// from a token refresh, a confirmed registration also clears
        /// AppObject.IsFirebaseTokenRefreshed.
        /// </summary>
        public async Task AddFirebaseToken(bool IsCurrentProcessStartedCozOfTokenRefresh = false)
        {
            // This guard sits before the try, so only the call that set the flag clears it in
            // finally.
            if (AppObject.IsAddingFirebaseTokenInWebDB == true) { return; }

            try
            {
                AppObject.IsAddingFirebaseTokenInWebDB = true;

                // Asks the platform service to fill a missing token, then stops if the token is
                // still missing.
                if (AppObject.FirebaseToken == null || AppObject.FirebaseToken == "")
                { _notifyLocalService.SetFirebaseTokenToAppObject(); }
                if (AppObject.FirebaseToken == null || AppObject.FirebaseToken == "")
                {
                    return;
                }

                Firebase _firebase = await AppObject.MyLocalDatabase.ReadFirebaseToken(AppObject.FirebaseToken, AppObject.FirebaseTokenCreationTime);
                if (_firebase == null)
                {
                    Firebase localobj = new Firebase();
                    // Nothing is stored without a messenger id. The part before the first '-'
                    // becomes MsngrId, so "15-x" gives 15. A non-numeric prefix throws, and the
                    // catch swallows it.
                    if (AppObject.MessengerId == null) { return; }
                    localobj.MsngrId = Convert.ToInt64(AppObject.MessengerId.Split(new[] { '-' })[0]);
                    localobj.Token = AppObject.FirebaseToken;
                    localobj.TokenCreationTime = AppObject.FirebaseTokenCreationTime;
                    localobj.IsUpdatedInDB = false;
                    // The row is written as unsent before posting. If the post fails, a later call
                    // finds the row and posts it again through the else branch.
                    if (await AppObject.MyLocalDatabase.AddFirebaseToken(localobj) == true)
                    {
                        _DataService = new DataService();
                        obFirebase obfirebase = new obFirebase();
                        obfirebase.FirebaseToken = localobj.Token;
                        obfirebase.TokenCreationTime = localobj.TokenCreationTime;
                        obfirebase.MsngrId = localobj.MsngrId;

                        obFirebase obfirebaseDB = await _DataService.AddFirebaseToken(obfirebase);
                        // Only a Successful status marks the row sent; any other response leaves
                        // IsAddedFirebaseTokenInWebDB unchanged.
                        if (obfirebaseDB != null && obfirebaseDB.ReturnStatus == ReturnStatus.Successful)
                        {
                            localobj.IsUpdatedInDB = true;
                            await AppObject.MyLocalDatabase.UpdateFirebaseToken(localobj);
                            AppObject.IsAddedFirebaseTokenInWebDB = true;
                            if (IsCurrentProcessStartedCozOfTokenRefresh == true)
                            { AppObject.IsFirebaseTokenRefreshed = false; }
                        }
                    }
                    else
                    {
                        AppObject.IsAddedFirebaseTokenInWebDB = false;
                        return;
                    }
                }
                else
                {
                    // Retry path: the token was stored locally on an earlier call but never
                    // confirmed by the server.
                    if (_firebase.IsUpdatedInDB == false)
                    {
                        _DataService = new DataService();
                        obFirebase obfirebase = new obFirebase();
                        obfirebase.FirebaseToken = _firebase.Token;
                        obfirebase.TokenCreationTime = _firebase.TokenCreationTime;
                        obfirebase.MsngrId = _firebase.MsngrId;

                        obFirebase obfirebaseDB = await _DataService.AddFirebaseToken(obfirebase);
                        if (obfirebaseDB != null && obfirebaseDB.ReturnStatus == ReturnStatus.Successful)
                        {
                            _firebase.IsUpdatedInDB = true;
                            await AppObject.MyLocalDatabase.UpdateFirebaseToken(_firebase);
                            AppObject.IsAddedFirebaseTokenInWebDB = true;
                            if (IsCurrentProcessStartedCozOfTokenRefresh == true)
                            { AppObject.IsFirebaseTokenRefreshed = false; }
                        }
                    }
                    else
                    {
                        // The token was sent earlier, so no network call is made.
                        AppObject.IsAddedFirebaseTokenInWebDB = true;
                        if (IsCurrentProcessStartedCozOfTokenRefresh == true)
                        { AppObject.IsFirebaseTokenRefreshed = false; }
                    }
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
            finally { AppObject.IsAddingFirebaseTokenInWebDB = false; }
        }
        /// <summary>
        /// A null or empty stored id leaves the in-memory ids and IsAddedMsngrNDeviceInfoInLDB
        /// unchanged. Read errors are ignored.
        /// </summary>
        public async Task ReadMessengerIdFromLocalDatabase()
        {
            try
            {
                string MessengerId = await App.MyLocalDatabase.ReadMessengerIdAsString();
                if (MessengerId != null & MessengerId != "")
                {
                    AppObject.MessengerId = MessengerId;
                    App.appObject.MessengerId = MessengerId;
                    AppObject.IsAddedMsngrNDeviceInfoInLDB = true;
                }
            }
            catch (Exception) { }
            return;
        }
        /// <summary>
        /// Saves fbtoken into the latest local row for the Mz provider, creating the row if none
        /// exists, and resets it to unsent with today's day number. It then posts the token once a
        /// messenger id is known. It returns quietly on an empty token, on missing messenger info,
        /// or on any exception.
        /// </summary>
        public async Task OnFirebaseTokenReceived(string fbtoken)
        {
            if (fbtoken == null || fbtoken == "") { return; }
            try
            {
                // MsngrId starts at 0, so a row saved before messenger info exists holds 0 until
                // the back-fill below.
                string deviceid = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id; long MsngrId = 0; 

                byte bytTokenProvider = Convert.ToByte(TokenProvider.Mz);
                Firebase TopOne = await AppObject.MyLocalDatabase.ReadFirebaseTokenLatest(bytTokenProvider);
                Firebase localobj = new Firebase(); bool IsAddedOrUpdatedInLocalDB;
                if (TopOne == null)
                {
                    localobj.DeviceId = deviceid; localobj.MsngrId = MsngrId; localobj.Token = fbtoken;
                    localobj.TokenProvider = bytTokenProvider;

                    // The day number is the count of whole days from DateTime.MinValue to now.
                    // Subtracting two such numbers gives elapsed days: a row saved on day N and
                    // checked on day N+7 is seven days old.
                    TimeSpan diff = (DateTime.Now - DateTime.MinValue); long l_TokenCreationTSDay = long.Parse(diff.Days.ToString());
                    localobj.TokenCreationTSDay = l_TokenCreationTSDay; 

                    localobj.IsUpdatedInWDB = false; localobj.UpdatedInWDBOnTSDay = 0;

                    IsAddedOrUpdatedInLocalDB = await AppObject.MyLocalDatabase.AddFirebaseToken(localobj);
                }
                else
                {
                    // The latest row is updated in place rather than adding a new row.
                    localobj = TopOne; localobj.Token = fbtoken;
                    localobj.TokenProvider = bytTokenProvider;

                    long l_TokenCreationTSDay = long.Parse((DateTime.Now - DateTime.MinValue).Days.ToString());
                    localobj.TokenCreationTSDay = l_TokenCreationTSDay;

                    // Every new token starts unsent with no send day, so the load check treats it
                    // as pending.
                    localobj.IsUpdatedInWDB = false; localobj.UpdatedInWDBOnTSDay = 0;

                    // MsngrId is set back to 0 here; the back-fill below restores it when
                    // messenger info is available.
                    localobj.DeviceId = deviceid; localobj.MsngrId = MsngrId;

                    IsAddedOrUpdatedInLocalDB = await AppObject.MyLocalDatabase.UpdateFirebaseToken(localobj);
                }

                // The token stays saved locally but unsent until messenger info has been added to
                // the local database.
                if(AppObject.IsAddedMsngrNDeviceInfoInLDB == false) {  return; }
                Services.Messenger obDbMsngrInfo = await App.MyLocalDatabase.ReadMessengerInfo();
                if (obDbMsngrInfo != null) { MsngrId = obDbMsngrInfo.MsngrId; }

                // A messenger record whose id is not positive also stops here.
                if (MsngrId <= 0) { return; }

                // Back-fills the messenger id into a row that was saved before the id was known.
                if (localobj.MsngrId == 0) 
                { 
                    localobj.MsngrId = MsngrId; 
                    IsAddedOrUpdatedInLocalDB = await AppObject.MyLocalDatabase.UpdateFirebaseToken(localobj); 
                }

                clsMember clsMem = new clsMember(); long UserId = await clsMem.GetMemberIdFromMemoryOrLDB();

                // The token is posted only if the last local write succeeded.
                if (IsAddedOrUpdatedInLocalDB == true)
                {
                    _DataService = new DataService();
                    obCMToken obj = new obCMToken();
                    obj.Token = localobj.Token;
                    obj.DeviceId = deviceid;
                    obj.MsngrId = MsngrId;
                    obj.Guid =  obDbMsngrInfo.Guid;
                    obj.SiteId = AppObject.SiteId;
                    obj.UserId = UserId;

                    obCMToken obtokenDB = await _DataService.AddCMTokenProcess(obj);
                    // On success, the row is marked sent with today's day number, which the load
                    // check uses for its seven-day resend rule. If the server reports the
                    // messenger info missing, the local messenger record is deleted and both
                    // in-memory ids are cleared. Later calls then stop at the
                    // IsAddedMsngrNDeviceInfoInLDB check above until messenger info is added
                    // again.
                    if (obtokenDB != null && obtokenDB.ReturnStatus == ReturnStatus.Successful)
                    {
                        localobj.IsUpdatedInWDB = true;

                        long l_UpdatedInWDBOnTSDay = long.Parse((DateTime.Now - DateTime.MinValue).Days.ToString());
                        localobj.UpdatedInWDBOnTSDay = l_UpdatedInWDBOnTSDay; 

                        await AppObject.MyLocalDatabase.UpdateFirebaseToken(localobj);
                        AppObject.IsAddedFirebaseTokenInWebDB = true;
                    }
                    else { if (obtokenDB != null && obtokenDB.ReturnStatus == ReturnStatus.ResponseFromCMMsngrInfoMissing) { await App.MyLocalDatabase.DeleteMessengerInfo(obDbMsngrInfo); App.appObject.MessengerId = ""; AppObject.MessengerId = ""; AppObject.IsAddedMsngrNDeviceInfoInLDB = false; } }
                }
            }
            catch (Exception ex)
            { ex.Message.ToString(); }
        }
        /// <summary>
        /// Decides at load whether to request a fresh token or resend the stored one. Until a
        /// request succeeds in this process, every call requests a new token. After that: with no
        /// stored row, a token is requested. With an unsent row, a new token is requested if the
        /// row has no creation day or is at least a day old; otherwise the stored token is resent.
        /// With a sent row, a new token is requested after seven days or if no send day is stored.
        /// </summary>
        public async Task GenerateFirebaseTokenIfReqdToGenerateOnLoad()
        {
            // An empty messenger id skips the check; a null id does not.
            if (AppObject.MessengerId == "") { return; }
            if (IsBusy == true) { return; }
            try
            {
                IsBusy = true; string deviceid = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;

                byte bytTokenProvider = Convert.ToByte(TokenProvider.Mz);
                Firebase TopOne = await AppObject.MyLocalDatabase.ReadFirebaseTokenLatest(bytTokenProvider);

                if (IsFireBaseThrottled == false)
                {
                    IFirebaseService _firebaseService = DependencyService.Get<IFirebaseService>(DependencyFetchTarget.GlobalInstance);
                    obFirebase obFbt = await _firebaseService.GenerateFirebaseToken();
                    // The throttle is set only after a success, so a failed request is tried again
                    // on the next call.
                    if (obFbt.ReturnStatus == ReturnStatus.Successful)
                    { await OnFirebaseTokenReceived(obFbt.FirebaseToken); IsFireBaseThrottled = true; }
                }
                else
                {
                    if(TopOne == null)
                    {
                        IFirebaseService _firebaseService = DependencyService.Get<IFirebaseService>(DependencyFetchTarget.GlobalInstance);
                        obFirebase obFbt = await _firebaseService.GenerateFirebaseToken();
                        if (obFbt.ReturnStatus == ReturnStatus.Successful)
                        { await OnFirebaseTokenReceived(obFbt.FirebaseToken);}
                    }
                    else
                    {
                        if (TopOne != null)
                        {
                            TimeSpan diff = (DateTime.Now - DateTime.MinValue); long l_Today = long.Parse(diff.Days.ToString());

                            if (TopOne.IsUpdatedInWDB == false)
                            {
                                // A row created on day N and checked on day N is resent as it is.
                                // Checked on day N+1 or later, a new token is requested.
                                if ((TopOne.TokenCreationTSDay == 0) || (l_Today - TopOne.TokenCreationTSDay) >= 1)
                                {
                                    IFirebaseService _firebaseService = DependencyService.Get<IFirebaseService>(DependencyFetchTarget.GlobalInstance);
                                    obFirebase obFbt = await _firebaseService.GenerateFirebaseToken();
                                    if (obFbt.ReturnStatus == ReturnStatus.Successful)
                                    { await OnFirebaseTokenReceived(obFbt.FirebaseToken); }
                                }
                                else { await OnFirebaseTokenReceived(TopOne.Token); }
                            }
                            else if (TopOne.IsUpdatedInWDB == true) //Whenever token is added to WebDB on Today, do the add again check on below conditions
                            {
                                // Sent on day N, a check on day N+6 keeps the token, while a check
                                // on day N+7 requests a new one.
                                if ((TopOne.UpdatedInWDBOnTSDay == 0) || (l_Today - TopOne.UpdatedInWDBOnTSDay) >= 7)
                                {
                                    IFirebaseService _firebaseService = DependencyService.Get<IFirebaseService>(DependencyFetchTarget.GlobalInstance);
                                    obFirebase obFbt = await _firebaseService.GenerateFirebaseToken();
                                    if (obFbt.ReturnStatus == ReturnStatus.Successful)
                                    { await OnFirebaseTokenReceived(obFbt.FirebaseToken); }
                                }
                                else
                                {
                                    clsMessengerInfo clsMsngr = new clsMessengerInfo(); long MsngrIdMemo = await clsMsngr.GetMsngrIdFromMemory();
                                    // The stored token is resent when the row has no messenger id
                                    // or one that differs from memory. Otherwise the token is just
                                    // marked as registered, with no network call.
                                    if (TopOne.MsngrId == 0 || ((TopOne.MsngrId != MsngrIdMemo))) { await OnFirebaseTokenReceived(TopOne.Token);  }
                                    else { AppObject.IsAddedFirebaseTokenInWebDB = true;  }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
            finally { IsBusy = false; }
        }
        /// <summary>
        /// Builds a NotImplementedException whose message starts with prefix and returns it without
        /// throwing.
        /// </summary>
        internal static Exception NotImplementedForSiteIdOtherThan2(string prefix)
        {
            return new NotImplementedException(prefix + ": This functionality is not implemented in the this assembly.  ");
        }
    }
}

/*
 * Resolves and registers this device's messenger identity, a string of the form "<numeric
 * id>-<guid>" held in memory on AppObject and backed by a local database row. The read helpers
 * return that id from memory, from the local database, or from memory with a database fallback,
 * and some parse the part before the first dash into a long. AddMsngrNDeviceInfo compares the
 * stored row with a fresh GetDeviceInfo snapshot and calls the web service to add or update only
 * when the row is missing, changed or not yet marked synced, then writes the reply back locally.
 * Flags on AppObject block a second concurrent run and mark completion. The sign-in and sign-up
 * hooks refresh the cached client balance, and sign-up also has the server create a messenger id
 * when none is stored.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroVan.AppModels;
using BraroVan.Models;
using BraroVan.Statics;

using BraroVan.Services;
using Xamarin.Essentials;
using Plugin.DeviceInfo;

namespace BraroVan.BLL
{
    internal class clsMessengerInfo
    {

        /// <summary>
        /// One DataService per instance, used by the balance lookup; GenerateMessengerInfoAsync and
        /// AddMsngrNDeviceInfo create their own instances.
        /// </summary>
        DataService _DataService;

        string webapiurl = AppObject.appUrl.webApiUrlExtended;


        public clsMessengerInfo()
        {
            _DataService = new DataService();
        }

        /// <summary>
        /// Returns the in-memory id when it is set; only the empty string, not null, triggers the
        /// local database read, so a null in-memory id yields "" with no database access.
        /// </summary>
        public async Task<string> GetMessengerIdFromMemoryOrLDB()
        {
            string _Id = "";
            if (AppObject.MessengerId != null && AppObject.MessengerId != "")
            {
                _Id = AppObject.MessengerId;
            }

            if (AppObject.MessengerId == "")
            {
                _Id = await AppObject.MyLocalDatabase.ReadMessengerIdAsString();
            }

            return _Id;
        }

        /// <summary>
        /// Parses the numeric part of the in-memory id without touching the database: "42-x" gives
        /// 42, a dash-free "42" gives 42, and an unset or non-numeric id gives 0.
        /// </summary>
        public async Task<long> GetMsngrIdFromMemory()
        {
            string _Id = "";
            long _MsngrId = 0;
            if (AppObject.MessengerId != null && AppObject.MessengerId != "")
            {
                _Id = AppObject.MessengerId;
            }
            if (_Id == null || _Id == "")
            {
                return 0;
            }
            // Only the text before the first dash is parsed, so any dashes inside the guid part do
            // not affect the result.
            if (_Id.Contains("-"))
            {
                long LocalMsngrId = 0;
                if (long.TryParse(_Id.Split('-')[0], out LocalMsngrId))
                {
                    _MsngrId = LocalMsngrId;
                }
            }
            else
            {
                long LocalMsngrId = 0;
                if (long.TryParse(_Id, out LocalMsngrId))
                {
                    _MsngrId = LocalMsngrId;
                }
            }
            return _MsngrId;
        }

        /// <summary>
        /// Same parsing as GetMsngrIdFromMemory, but the id is taken as in
        /// GetMessengerIdFromMemoryOrLDB, including its null-versus-empty rule; an empty, null or
        /// non-numeric database value also yields 0.
        /// </summary>
        public async Task<long> GetMsngrIdFromMemoryOrLDB()
        {
            string _Id = "";
            long _MsngrId = 0;
            if (AppObject.MessengerId != null && AppObject.MessengerId != "")
            {
                _Id = AppObject.MessengerId;
            }

            if (AppObject.MessengerId == "")
            {
                _Id = await AppObject.MyLocalDatabase.ReadMessengerIdAsString();
            }
            if (_Id == null || _Id == "")
            {
                return 0;
            }
            if (_Id.Contains("-"))
            {
                long LocalMsngrId = 0;
                if (long.TryParse(_Id.Split('-')[0], out LocalMsngrId))
                {
                    _MsngrId = LocalMsngrId;
                }
            }
            else
            {
                long LocalMsngrId = 0;
                if (long.TryParse(_Id, out LocalMsngrId))
                {
                    _MsngrId = LocalMsngrId;
                }
            }
            return _MsngrId;
        }

        /// <summary>
        /// Memory-only counterpart of GetMessengerIdFromMemoryOrLDB; a null or empty id comes back
        /// as "".
        /// </summary>
        public async Task<string> GetMessengerIdFromMemory()
        {
            string _Id = "";
            if (AppObject.MessengerId != null && AppObject.MessengerId != "")
            {
                _Id = AppObject.MessengerId;
            }

            return _Id;
        }

        /// <summary>
        /// Always reads the database and turns a null result into "", the opposite normalisation
        /// from GetMessengerIdFromLocalDBAsync, which turns "" into null.
        /// </summary>
        public async Task<string> GetMessengerIdFromLDB()
        {
            string _Id = "";

            _Id = await AppObject.MyLocalDatabase.ReadMessengerIdAsString();
            if (_Id == null) { _Id = ""; }
            return _Id;
        }

        /// <summary>
        /// Caches the current client balance on App.appObject and sets IsClientBalanceUpdated; a
        /// failure in the fetch reaches the caller instead of producing false.
        /// </summary>
        public async Task<bool> DoRequiredProcessingAfterSignIn()
        {
            try
            {
                decimal _ClientBalanceINR = await GetClientCurrentBalance();

                    App.appObject.ClientBalanceINR = _ClientBalanceINR;
                    App.appObject.IsClientBalanceUpdated = true;

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Refreshes the balance as the sign-in path does, then makes sure a messenger id exists: a
        /// locally stored id is reused, otherwise the server generates one, which is saved locally
        /// and composed as "&lt;Id&gt;-&lt;Guid&gt;".
        /// </summary>
        public async Task<bool> DoRequiredProcessingAfterSignUp()
        {
            try
            {
                decimal _ClientBalanceINR = await GetClientCurrentBalance();

                    App.appObject.ClientBalanceINR = _ClientBalanceINR;
                    App.appObject.IsClientBalanceUpdated = true;

                string msngrid = await GetMessengerIdFromLocalDBAsync();
                    if (string.IsNullOrEmpty(msngrid))
                    {
                        obMessenger obMessengerFromServer = await GenerateMessengerInfoAsync();
                        if (string.IsNullOrEmpty(obMessengerFromServer.Id) == false)
                        {
                            App.appObject.MessengerId = obMessengerFromServer.Id + "-" + obMessengerFromServer.Guid;
                            msngrid = App.appObject.MessengerId;
                            await InsertMessengerInfoInLocalDB(obMessengerFromServer);
                        }
                    }

                // If nothing was stored and the server returned no Id, msngrid is still null here,
                // so App.appObject.MessengerId becomes null.
                App.appObject.MessengerId = msngrid;

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Requests billing info for App.member.Id with FetchBillingInfo.None and returns only
        /// ClientBalanceINR, so App.member must be set before this runs.
        /// </summary>
        private async Task<decimal> GetClientCurrentBalance()
        {
            try
            {
                FetchBillingInfo eFetchInfo = FetchBillingInfo.None;

                    var objBillingInfo = await _DataService.GetCurrentBalance(App.member.Id, eFetchInfo);

                return objBillingInfo.ClientBalanceINR;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Turns an empty or null stored id into null, which lets callers test it with
        /// string.IsNullOrEmpty.
        /// </summary>
        public async Task<string> GetMessengerIdFromLocalDBAsync()
        {
            string _Id = await App.MyLocalDatabase.ReadMessengerIdAsString();
            if (_Id == null || _Id == "")
            {
                return null;
            }

            return _Id;
        }

        /// <summary>
        /// Sends the current member id with a fixed CompName to the server and returns the
        /// obMessenger it creates; DoRequiredProcessingAfterSignUp then reads its Id and Guid.
        /// </summary>
        public async Task<obMessenger> GenerateMessengerInfoAsync()
        {
            DataService msngr = new DataService();
            string _compname = "Robin";
            obMessenger temp = new obMessenger
            {
                UserId = App.member.Id,
                CompName = _compname
            };
            return await msngr.GenerateMessengerInfoAsync(temp);
        }

        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
        }

        /// <summary>
        /// Registers or refreshes this device's messenger record until IsAddedMsngrNDeviceInfoInLDB
        /// is set. That flag becomes true only after the local row is confirmed synced or
        /// successfully written, so every early return below leaves it false and a later call tries
        /// again.
        /// </summary>
        public async Task AddMsngrNDeviceInfo()
        {
            if (AppObject.IsAddingMsngrNDeviceInfo) { return; }
            if (AppObject.IsAddedMsngrNDeviceInfoInLDB) { return; }

            try
            {
                // Reset in the finally block, which also runs for each early return below.
                AppObject.IsAddingMsngrNDeviceInfo = true;

                var _MsngrInfo = await App.MyLocalDatabase.ReadMessengerInfo();

                bool MsngrIdExists = false;
                bool GuidExists = false;
                bool GuidContainsDash = false;
                // Classifies the stored row: an id counts only when MsngrId is positive, and the
                // guid checks run only for such a row.
                if (_MsngrInfo != null)
                {
                    if (_MsngrInfo.MsngrId > 0)
                    {
                        MsngrIdExists = true;
                        if (_MsngrInfo.Guid != null && _MsngrInfo.Guid != "")
                        {
                            GuidExists = true;
                            if (_MsngrInfo.Guid.Contains("-"))
                            {
                                GuidContainsDash = true;
                            }
                        }
                    }
                }

                Models.obDeviceInfo _obDeviceInfo = GetDeviceInfo();

                bool blnIsMsngrInfoDifferentetered = false;
                bool blnIsUpdatedinDatabase = false;
                if (MsngrIdExists)
                {
                    // This amounts to the stored guid lacking a dash. The row is deleted and both
                    // in-memory ids cleared, so a later call takes the add path once the row is
                    // gone.
                    if (GuidExists && !GuidContainsDash || !GuidExists)
                    {
                        await App.MyLocalDatabase.DeleteMessengerInfo(_MsngrInfo);
                        App.appObject.MessengerId = "";
                        AppObject.MessengerId = "";
                        AppObject.IsAddedMsngrNDeviceInfoInLDB = false;
                        return;
                    }
                    // Only an existing row is compared; for a new device both flags stay false and
                    // the server add below runs.
                    blnIsMsngrInfoDifferentetered = await IsMsngrAppDeviceInfoChanged(_MsngrInfo, _obDeviceInfo);
                    blnIsUpdatedinDatabase = _MsngrInfo.IsUpdatedinWDB;
                }

                // Fast path: the stored details match the device and the row was already pushed to
                // the web database, so the id is rebuilt from the row as "<MsngrId>-<Guid>" with
                // no network call.
                if (MsngrIdExists && blnIsMsngrInfoDifferentetered == false && blnIsUpdatedinDatabase)
                {
                    AppObject.MessengerId = System.Convert.ToString(_MsngrInfo.MsngrId) + "-" + _MsngrInfo.Guid;
                    App.appObject.MessengerId = System.Convert.ToString(_MsngrInfo.MsngrId) + "-" + _MsngrInfo.Guid;
                    AppObject.IsAddedMsngrNDeviceInfoInLDB = true;
                    return;
                }
                
                DataService ds = new DataService();
                Models.obDeviceInfo MessengerInfo = new Models.obDeviceInfo();
                // A new device is added; an existing one is updated, sending the stored id and
                // guid in place of the guid generated in GetDeviceInfo.
                if(MsngrIdExists == false)
                {
                    MessengerInfo = await ds.AddMsngrNDeviceInfo(_obDeviceInfo);
                }
                else if(MsngrIdExists == true)
                {

                    _obDeviceInfo.Id = System.Convert.ToString(_MsngrInfo.MsngrId);
                    _obDeviceInfo.Guid = System.Convert.ToString(_MsngrInfo.Guid);

                    MessengerInfo = await ds.UpdateMsngrDeviceInfo(_obDeviceInfo);
                }

                // A missing reply, an empty Id or ReturnStatus.None leaves the done flag false, so
                // the next call retries.
                if (MessengerInfo == null) { return; }
                if (MessengerInfo.Id == null) { return; }
                if (MessengerInfo.Id == "") { return; }
                if (MessengerInfo.ReturnStatus == ReturnStatus.None) { return; }
                // The server no longer knows the stored messenger: the local row is dropped and
                // the ids are cleared so a later run registers from scratch.
                if (MessengerInfo.ReturnStatus == ReturnStatus.NotFound)
                {
                    if (MsngrIdExists)
                    {
                        await App.MyLocalDatabase.DeleteMessengerInfo(_MsngrInfo);

                        App.appObject.MessengerId = "";
                        AppObject.MessengerId = "";
                        return;
                    }
                }
                
                // On the add path _obDeviceInfo.Guid is the app id generated in GetDeviceInfo, and
                // on the update path it is the stored guid set above; the local row below stores
                // MessengerInfo.Guid from the reply.
                AppObject.MessengerId = MessengerInfo.Id + "-" + _obDeviceInfo.Guid;
                App.appObject.MessengerId = MessengerInfo.Id + "-" + _obDeviceInfo.Guid;

                bool blnAdd = false;
                bool blnUpdate = false;
                if(MsngrIdExists == false)
                {
                    // The new row is marked IsUpdatedinWDB, so the next run takes the fast path if
                    // the device details are unchanged.
                    Messenger _Messenger = new Messenger();

                    _Messenger.MsngrId = System.Convert.ToInt64(MessengerInfo.Id);
                    _Messenger.Guid = MessengerInfo.Guid;
                    _Messenger.CreatedOn = MessengerInfo.CreatedOn;
                    _Messenger.DeviceId = MessengerInfo.DeviceId;
                    _Messenger.MessengerType = System.Convert.ToByte(MessengerInfo.MessengerType);
                    _Messenger.AppVersion = MessengerInfo.AppVersion;
                    _Messenger.AppBuild = MessengerInfo.AppBuild;
                    _Messenger.OSVersion = MessengerInfo.Version;
                    _Messenger.OSVersionNo = MessengerInfo.VersionNumber;
                    _Messenger.IsUpdatedinWDB = true;

                    blnAdd = await App.MyLocalDatabase.AddMessengerInfoN(_Messenger);
                }
                else if(MsngrIdExists == true)
                {
                    // Updates the existing row in place, keeping its CreatedOn, and marks it
                    // synced.
                    _MsngrInfo.MsngrId = System.Convert.ToInt64(MessengerInfo.Id);
                    _MsngrInfo.Guid = MessengerInfo.Guid;
                    _MsngrInfo.DeviceId = MessengerInfo.DeviceId;
                    _MsngrInfo.MessengerType = System.Convert.ToByte(MessengerInfo.MessengerType);
                    _MsngrInfo.AppVersion = MessengerInfo.AppVersion;
                    _MsngrInfo.AppBuild = MessengerInfo.AppBuild;
                    _MsngrInfo.OSVersion = MessengerInfo.Version;
                    _MsngrInfo.OSVersionNo = MessengerInfo.VersionNumber;
                    _MsngrInfo.IsUpdatedinWDB = true;

                    blnUpdate = await App.MyLocalDatabase.UpdateMessengerInfo(_MsngrInfo);
                }

                // Completion is recorded only when the local write reports success.
                if(blnAdd || blnUpdate)
                {
                    AppObject.IsAddedMsngrNDeviceInfoInLDB = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions are swallowed here; the done flag stays unset, so a later call
                // retries.
                string emsg = e.Message.ToString();
                return;
            }
            finally
            {
                AppObject.IsAddingMsngrNDeviceInfo = false;
            }
        }

        /// <summary>
        /// Copies the stored id into both in-memory slots and marks registration done, which makes
        /// a later AddMsngrNDeviceInfo return at once; a null or empty value changes nothing, and
        /// errors are swallowed.
        /// </summary>
        public async Task ReadMessengerIdFromLocalDatabase()
        {
            try
            {
                string msngrid = await App.MyLocalDatabase.ReadMessengerIdAsString();

                if (msngrid != null & msngrid != "")
                {
                    AppObject.MessengerId = msngrid;
                    App.appObject.MessengerId = msngrid;
                    AppObject.IsAddedMsngrNDeviceInfoInLDB = true;
                }
            }
            catch (Exception e)
            {
                string emsg = e.Message.ToString();
            }
        }

        /// <summary>
        /// Snapshots the current device and app details from CrossDeviceInfo, plus the member id,
        /// site id and messenger type from AppObject; any failure is rethrown unchanged.
        /// </summary>
        public Models.obDeviceInfo GetDeviceInfo()
        {
            try
            {
                Models.obDeviceInfo deviceInfo = new Models.obDeviceInfo();
                deviceInfo.UserId = AppObject.member.Id;
                deviceInfo.AppId = Plugin.DeviceInfo.CrossDeviceInfo.Current.GenerateAppId(false);
                // The generated app id serves as the Guid, and AppId then becomes that same value
                // with the device id appended.
                deviceInfo.Guid = deviceInfo.AppId;
                string deviceid = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id;
                deviceInfo.AppId = deviceInfo.AppId + deviceid;
                deviceInfo.DeviceId = deviceid;
                deviceInfo.Manufacturer = Plugin.DeviceInfo.CrossDeviceInfo.Current.Manufacturer;
                deviceInfo.DeviceName = Plugin.DeviceInfo.CrossDeviceInfo.Current.DeviceName;
                deviceInfo.Model = Plugin.DeviceInfo.CrossDeviceInfo.Current.Model;
                // Platform, Idiom and IsDevice are stored as bytes; IsDevice true becomes 1 and
                // false becomes 0.
                deviceInfo.Platform = System.Convert.ToByte(Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform);
                deviceInfo.Version = Plugin.DeviceInfo.CrossDeviceInfo.Current.Version;
                deviceInfo.VersionNumber = System.Convert.ToString(Plugin.DeviceInfo.CrossDeviceInfo.Current.VersionNumber);
                deviceInfo.AppVersion = Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion;
                deviceInfo.AppBuild = Plugin.DeviceInfo.CrossDeviceInfo.Current.AppBuild;
                deviceInfo.Idiom = System.Convert.ToByte(Plugin.DeviceInfo.CrossDeviceInfo.Current.Idiom);
                deviceInfo.IsDevice = System.Convert.ToByte(Plugin.DeviceInfo.CrossDeviceInfo.Current.IsDevice);
                deviceInfo.SiteId = AppObject.SiteId;
                deviceInfo.MessengerType = AppObject.MessengerType;

                return deviceInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when device id, app version, app build, messenger type, OS version or OS
        /// version number differs between the stored row and the current device. Null and empty
        /// strings are first normalised to "", so a stored null AppBuild against a current ""
        /// counts as unchanged.
        /// </summary>
        private async Task<bool> IsMsngrAppDeviceInfoChanged(Messenger msngrInfo,Models.obDeviceInfo deviceInfo)
        {
            string MsngrDeviceId = "";
            string MsngrAppVersion = "";
            string MsngrAppBuild = "";
            byte MsngrMessengerType = 0;
            string MsngrOSVersion = "";
            string MsngrOSVersionNo = "";
            string DeviceDeviceId = "";
            string DeviceAppVersion = "";
            string DeviceAppBuild = "";
            byte DeviceMessengerType = 0;
            string DeviceOSVersion = "";
            string DeviceOSVersionNo = "";

            if (msngrInfo.DeviceId != null && msngrInfo.DeviceId != "") { MsngrDeviceId = msngrInfo.DeviceId; }
            if (msngrInfo.AppVersion != null && msngrInfo.AppVersion != "") { MsngrAppVersion = msngrInfo.AppVersion; }
            if (msngrInfo.AppBuild != null && msngrInfo.AppBuild != "") { MsngrAppBuild = msngrInfo.AppBuild; }
            MsngrMessengerType = msngrInfo.MessengerType;
            if (msngrInfo.OSVersion != null && msngrInfo.OSVersion != "") { MsngrOSVersion = msngrInfo.OSVersion; }
            if (msngrInfo.OSVersionNo != null && msngrInfo.OSVersionNo != "") { MsngrOSVersionNo = msngrInfo.OSVersionNo; }

            if (deviceInfo.DeviceId != null && deviceInfo.DeviceId != "") { DeviceDeviceId = deviceInfo.DeviceId; }
            if (deviceInfo.AppVersion != null && deviceInfo.AppVersion != "") { DeviceAppVersion = deviceInfo.AppVersion; }
            if (deviceInfo.AppBuild != null && deviceInfo.AppBuild != "") { DeviceAppBuild = deviceInfo.AppBuild; }
            DeviceMessengerType = System.Convert.ToByte(deviceInfo.MessengerType);
            if (deviceInfo.Version != null && deviceInfo.Version != "") { DeviceOSVersion = deviceInfo.Version; }
            if (deviceInfo.VersionNumber != null && deviceInfo.VersionNumber != "") { DeviceOSVersionNo = deviceInfo.VersionNumber; }
            
            if (MsngrDeviceId == DeviceDeviceId &&
                MsngrAppVersion == DeviceAppVersion &&
                MsngrAppBuild == DeviceAppBuild &&
                MsngrMessengerType == DeviceMessengerType &&
                MsngrOSVersion == DeviceOSVersion &&
                MsngrOSVersionNo == DeviceOSVersionNo)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds, but does not throw, a NotImplementedException whose message begins with the
        /// given prefix; the caller must throw it.
        /// </summary>
        internal static Exception NotImplementedForSiteIdOtherThan2(string prefix) =>
        new NotImplementedException(prefix + ": This functionality is not implemented in the this assembly.  ");
    }
}

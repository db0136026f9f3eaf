/*
 * Asks the web API for the version status of the running app build and keeps one matching row in
 * the local database. GetVersionToUpdate uses the shared AppObject.IsAddingAppVersionInDB flag, so
 * a call made while another is running returns at once. It reports its result through
 * AppObject.IsCompletedAppVersionProcessing. If a row already exists for the current version, its
 * latest-version fields are refreshed. Otherwise a new row is inserted and every stored row for
 * another version is deleted. ReadMessengerIdFromLocalDatabase copies the stored messenger id into
 * both AppObject and App.appObject and marks it as loaded.
 */
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.BLL
{
    public class clsAppVersion
    {
        private DataService _DataService;
        private string webapiurl = AppObject.appUrl.webApiUrlExtended;

        public clsAppVersion()
        {
            _DataService = new DataService();
        }
        /// <summary>
        /// If the service returns null, the method exits without touching
        /// IsCompletedAppVersionProcessing, so that flag keeps its earlier value. Exceptions are
        /// swallowed. The in-progress flag is cleared in finally on every path that gets past the
        /// guard.
        /// </summary>
        public async Task GetVersionToUpdate()
        {
            // This check sits before the try, so an early return here cannot clear the flag that
            // the running call still owns.
            if (AppObject.IsAddingAppVersionInDB == true) { return; }
            try
            {
                AppObject.IsAddingAppVersionInDB = true;

                // On platforms other than iOS and Android, _AppType stays at the enum default.
                AppType _AppType = default(AppType);
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                { _AppType = AppType.Ios; }
                else if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                { _AppType = AppType.Android; }

                // Only SiteId "2" sets an app name; every other site sends the enum default.
                AppName _AppName = default(AppName);
                if (AppObject.SiteId == "2")
                { _AppName = AppName.CalvefenMZ; }

                AppModuleType _AppModuleType = AppModuleType.ZennoLinGlobal;

                // Sends the installed version string and build number from the DeviceInfo plugin,
                // together with platform, app name and module type.
                AppVersionObjectXAM retobj = await _DataService.GetVersionToUpdateXAM(Plugin.DeviceInfo.CrossDeviceInfo.Current.AppVersion, Plugin.DeviceInfo.CrossDeviceInfo.Current.AppBuild, _AppType, _AppName, _AppModuleType);
                if (retobj == null) { return; }

                // A latest version or version code that is null or empty counts as finished, with
                // nothing stored.
                if (retobj.LatestVersion == null || retobj.LatestVersionCode == null) { AppObject.IsCompletedAppVersionProcessing = true; return; }
                if (retobj.LatestVersion == "" || retobj.LatestVersionCode == "") { AppObject.IsCompletedAppVersionProcessing = true; return; }

                DateTime minValue = new DateTime(1970, 1, 1);
                // A date earlier than minValue is treated as absent and stored as null. For
                // example, a DateTime.MinValue from the server becomes null.
                if (retobj.CurrentNotSupportedFrom != null && retobj.CurrentNotSupportedFrom < minValue) { retobj.CurrentNotSupportedFrom = null; }

                AppVersion LCAppVersion;
                // Looks up the stored row by the current version and version code that the server
                // reported.
                LCAppVersion = await AppObject.MyLocalDatabase.ReadAppVersionDetails(retobj.CurrentVersion, retobj.CurrentVersionCode);
                if (LCAppVersion != null)
                {
                    // If the found row has null or empty version fields, it is left untouched and
                    // the method ends without setting the processing flag.
                    if (LCAppVersion.CV != null && LCAppVersion.CVC != null && LCAppVersion.CV != "" && LCAppVersion.CVC != "")
                    {
                        // Only the not-supported date and the latest-version fields are refreshed;
                        // the current-version fields keep their stored values.
                        LCAppVersion.CNSF = retobj.CurrentNotSupportedFrom;
                        LCAppVersion.LV = retobj.LatestVersion;
                        LCAppVersion.LVC = retobj.LatestVersionCode;
                        LCAppVersion.LCON = retobj.LatestCreatedOn;
                        LCAppVersion.LAPBT = Convert.ToString(retobj.LatestAppPublishedType);
                        if (await AppObject.MyLocalDatabase.UpdateAppVersion(LCAppVersion) == true)
                        { AppObject.IsCompletedAppVersionProcessing = true; return; }
                        else
                        { AppObject.IsCompletedAppVersionProcessing = false; return; }
                    }
                }
                else
                {
                    AppVersion av = new AppVersion();
                    av.CV = retobj.CurrentVersion;
                    av.CVC = retobj.CurrentVersionCode;
                    av.CCON = retobj.CurrentCreatedOn;
                    av.CAPBT = Convert.ToString(retobj.CurrentAppPublishedType);
                    av.CNSF = retobj.CurrentNotSupportedFrom;
                    av.LV = retobj.LatestVersion;
                    av.LVC = retobj.LatestVersionCode;
                    av.LCON = retobj.LatestCreatedOn;
                    av.LAPBT = Convert.ToString(retobj.LatestAppPublishedType);
                    // The insert result sets the processing flag, but the cleanup below runs
                    // whether or not the insert succeeded.
                    if (await AppObject.MyLocalDatabase.AddAppVersion(av) == true)
                    { AppObject.IsCompletedAppVersionProcessing = true; }
                    else { AppObject.IsCompletedAppVersionProcessing = false; }

                    // Removes stored rows for other versions, so the table keeps only rows
                    // matching the version just returned by the server.
                    List<AppVersion> _appVersions = await AppObject.MyLocalDatabase.ReadAppVersionAll();
                    if (_appVersions != null && _appVersions.Count > 0)
                    {
                        foreach (AppVersion appver in _appVersions)
                        {
                            // A row survives only if both values match. A row with the same
                            // version but a different version code is still deleted.
                            if (appver.CV != av.CV || appver.CVC != av.CVC)
                            {
                                await AppObject.MyLocalDatabase.DeleteAppVersion(appver);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { ex.Message.ToString(); }
            finally { AppObject.IsAddingAppVersionInDB = false; }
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
        /// Builds a NotImplementedException whose message starts with prefix and returns it without
        /// throwing; callers must throw it themselves.
        /// </summary>
        internal static Exception NotImplementedForSiteIdOtherThan2(string prefix)
        {
            return new NotImplementedException(prefix + ": This functionality is not implemented in the this assembly.  ");
        }
    }
}

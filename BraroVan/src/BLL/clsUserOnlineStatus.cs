/*
 * Pushes a user's online status for a messenger to the server through DataService.
 * UpdateUserOnlineStatusByMsngr builds an obUserOnlineStatus from the caller's flags plus the user
 * and messenger ids held in AppObject. ManageUserMsngrMappingAndSyncOnlineStatus takes the user id
 * from its caller and the messenger id from clsMessengerInfo. Both skip the server call when a
 * required id is missing.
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
    public class clsUserOnlineStatus
    {
        DataService _DataService;

        bool IsBusy;



        public clsUserOnlineStatus()
        {
            _DataService = new DataService();
        }

        /// <summary>
        /// A skipped call or an exception returns a GenObj with ReturnStatus.None instead of
        /// throwing.
        /// </summary>
        public async Task<GenObj> UpdateUserOnlineStatusByMsngr(OnlineByMsngr OnlineByMsngr, OnlineStatusByEvent OnlineStatusByEvent, UserOnlineStatusUpdateType _updateType, FCMUpdatedByApp FCMUpdatedByApp)
        {
            GenObj errObj = new GenObj();
            errObj.ReturnStatus = ReturnStatus.None;

            try
            {
                long msngrid = 0;
                long userid = 0;

                // Only the start, sleep and suspend types read ids from AppObject; any other type
                // sends user id 0 and messenger id 0.
                if (_updateType == UserOnlineStatusUpdateType.OnAppStart || _updateType == UserOnlineStatusUpdateType.OnAppSleep || _updateType == UserOnlineStatusUpdateType.OnSuspend)
                {
                    if (AppObject.member == null) { return errObj; }
                    if (AppObject.member.Id == null || AppObject.member.Id == "") { return errObj; }
                    if (AppObject.MessengerId == null || AppObject.MessengerId == "") { return errObj; }

                    // The messenger id is the number before the first dash: "42-x" gives 42, and a
                    // non-numeric value leaves 0.
                    if (AppObject.MessengerId.Contains("-"))
                    {
                        long _mid = 0;
                        if (long.TryParse((AppObject.MessengerId.Split('-')[0]), out _mid))
                        {
                            msngrid = _mid;
                        }
                    }
                    else
                    {
                        long _mid = 0;
                        if (long.TryParse((AppObject.MessengerId), out _mid))
                        {
                            msngrid = _mid;
                        }
                    }

                    long.TryParse((AppObject.member.Id), out userid);
                }

                // Start and sleep need both ids to be positive; suspend continues even if parsing
                // left either one at 0.
                if (_updateType == UserOnlineStatusUpdateType.OnAppStart || _updateType == UserOnlineStatusUpdateType.OnAppSleep)
                {
                    if (msngrid <= 0) { return errObj; }
                    if (userid <= 0) { return errObj; }
                }

                obUserOnlineStatus ouos = new obUserOnlineStatus();
                ouos.UserId = userid;
                ouos.MsngrId = msngrid;
                ouos.OnlineByMsngr = OnlineByMsngr;
                ouos.OnlineStatusByEvent = OnlineStatusByEvent;
                ouos.UserOnlineStatusUpdateType = _updateType;
                ouos.FCMUpdatedByApp = FCMUpdatedByApp;

                return await _DataService.UpdateUserOnlineStatusByMsngr(ouos);
            }
            catch (Exception e)
            {
                return errObj;
            }
        }

        /// <summary>
        /// Returns silently for a non-positive user id, when no messenger id is found in memory or
        /// the local database, or on any error.
        /// </summary>
        public async Task ManageUserMsngrMappingAndSyncOnlineStatus(long _UserId, OnlineByMsngr _OnlineByMsngr, OnlineStatusByEvent _OnlineStatusByEvent = OnlineStatusByEvent.None)
        {
            try
            {
                if (_UserId <= 0) { return; }

                clsMessengerInfo _clsMessengerInfo = new clsMessengerInfo();

                long _MsngrId = await _clsMessengerInfo.GetMsngrIdFromMemoryOrLDB();
                if (_MsngrId <= 0) { return; }

                obUserOnlineStatus ouos = new obUserOnlineStatus();
                ouos.UserId = _UserId;
                ouos.MsngrId = _MsngrId;
                ouos.OnlineByMsngr = _OnlineByMsngr;
                ouos.OnlineStatusByEvent = _OnlineStatusByEvent;

                await _DataService.ManageUserMsngrMappingAndSyncOnlineStatus(ouos);
            }
            catch (Exception e)
            {
                string s = e.Message.ToString();
            }
        }
    }
}

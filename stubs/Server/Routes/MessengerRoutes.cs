// Stand-in for the vendor's messenger / presence / push-registration API: messenger ids for app installs,
// their device info, the member each is mapped to, online status, the push (FCM) token of each messenger,
// and the app-version check.
using System;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class MessengerRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GenerateMessengerInfoAsync", GenerateMessengerInfo);
            routes.Add("AddMsngrNDeviceInfo", AddMsngrNDeviceInfo);
            routes.Add("UpdateMsngrDeviceInfo", UpdateMsngrDeviceInfo);
            routes.Add("ManageUserMsngrMappingAndSyncOnlineStatus", ManageUserMsngrMapping, forMember: true);
            routes.Add("UpdateUserOnlineStatusByMsngr", UpdateUserOnlineStatusByMsngr, forMember: true);
            routes.Add("UpdateCMRchdStatusByAppAndUserOnlineStatusByCM", UpdateCMRchdStatus);
            routes.Add("AddCMTokenProcess", AddCMTokenProcess);
            routes.Add("AddFirebaseToken", AddFirebaseToken);
            routes.Add("GetVersionToUpdateXAM", GetVersionToUpdateXAM);
        }

        #region Messengers

        /// <summary>
        /// A new messenger for the member (Id and Guid; the app keeps "Id-Guid").
        /// </summary>
        private static object GenerateMessengerInfo(ApiCall call)
        {
            obMessenger o = call.As<obMessenger>();
            MessengerRecord m = call.Store.AddMessenger(Store.ParseId(o.UserId), null);
            m.CompName = o.CompName;
            Log.Line("[messenger] " + m.Id + " created for user " + o.UserId);
            return new obMessenger { Id = Id(m.Id), Guid = m.Guid, UserId = o.UserId, CompName = o.CompName, CreatedOn = m.CreatedOn, ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// A new messenger for this install (the app's Guid kept), with its device info echoed back.
        /// </summary>
        private static object AddMsngrNDeviceInfo(ApiCall call)
        {
            obDeviceInfo d = call.As<obDeviceInfo>();
            MessengerRecord m = call.Store.AddMessenger(Store.ParseId(d.UserId), d.Guid);
            m.Device = d;
            Log.Line("[messenger] " + m.Id + " created for device " + d.DeviceId + (string.IsNullOrEmpty(d.UserId) ? "" : ", user " + d.UserId));
            return Reply(d, m, ReturnStatus.Success);
        }

        /// <summary>
        /// New device info for a known messenger (Id and Guid must match), else NotFound.
        /// </summary>
        private static object UpdateMsngrDeviceInfo(ApiCall call)
        {
            obDeviceInfo d = call.As<obDeviceInfo>();
            MessengerRecord m = call.Store.FindMessenger(Store.ParseId(d.Id));
            if (m == null || m.Guid != d.Guid)
            {
                d.ReturnStatus = ReturnStatus.NotFound;
                return d;
            }
            m.Device = d;
            if (Store.ParseId(d.UserId) > 0)
            {
                m.UserId = Store.ParseId(d.UserId);
            }
            return Reply(d, m, ReturnStatus.Success);
        }

        private static obDeviceInfo Reply(obDeviceInfo d, MessengerRecord m, ReturnStatus status)
        {
            d.Id = Id(m.Id);
            d.Guid = m.Guid;
            d.CreatedOn = m.CreatedOn;
            d.UpdatedOn = DateTime.UtcNow;
            d.ReturnStatus = status;
            return d;
        }

        #endregion

        #region Online status

        /// <summary>
        /// Maps the messenger to the member and sets him online; CloseMsngr (log-out) unmaps it and sets
        /// him offline unless another of his messengers is online. NotFound for an unknown messenger or member.
        /// </summary>
        private static object ManageUserMsngrMapping(ApiCall call)
        {
            Store store = call.Store;
            obUserOnlineStatus s = call.As<obUserOnlineStatus>();
            Account member = call.Member(s.UserId);
            MessengerRecord m = store.FindMessenger(s.MsngrId);
            if (member == null || m == null)
            {
                s.ReturnStatus = ReturnStatus.NotFound;
                return s;
            }
            if (s.OnlineByMsngr == OnlineByMsngr.CloseMsngr || s.OnlineByMsngr == OnlineByMsngr.None)
            {
                m.Online = false;
                if (s.OnlineByMsngr == OnlineByMsngr.CloseMsngr)
                {
                    m.UserId = 0;
                }
            }
            else
            {
                m.UserId = member.Id;
                m.Online = true;
            }
            SetOnline(store, member, s.OnlineStatusByEvent.ToString());
            return Reply(s, member);
        }

        /// <summary>
        /// The app's own report: online on start or when a push reached it, offline on sleep or suspend.
        /// </summary>
        private static object UpdateUserOnlineStatusByMsngr(ApiCall call)
        {
            obUserOnlineStatus s = call.As<obUserOnlineStatus>();
            bool online = s.UserOnlineStatusUpdateType == UserOnlineStatusUpdateType.OnAppStart
                || s.UserOnlineStatusUpdateType == UserOnlineStatusUpdateType.CMNotifRchdAppFlow
                || (s.UserOnlineStatusUpdateType == UserOnlineStatusUpdateType.None && s.OnlineByMsngr != OnlineByMsngr.CloseMsngr && s.OnlineByMsngr != OnlineByMsngr.None);
            return ReportOnline(call, s.UserId, s.MsngrId, online, s.UserOnlineStatusUpdateType.ToString());
        }

        /// <summary>
        /// A push message reached the app (UserIdByApp / MsngrIdByApp): that messenger is online.
        /// </summary>
        private static object UpdateCMRchdStatus(ApiCall call)
        {
            obCMNotification n = call.As<obCMNotification>();
            return ReportOnline(call, n.UserIdByApp, n.MsngrIdByApp, true, "push reached the app");
        }

        /// <summary>
        /// The member's messenger is mapped to him and online or not; NotFound for an unknown one.
        /// </summary>
        private static GenObj ReportOnline(ApiCall call, long userId, long msngrId, bool online, string why)
        {
            Account member = call.Member(userId);
            MessengerRecord m = call.Store.FindMessenger(msngrId);
            if (member == null || m == null)
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            m.UserId = member.Id;
            m.Online = online;
            SetOnline(call.Store, member, why);
            return new GenObj { Id = Id(member.Id), ReturnStatus = ReturnStatus.Success };
        }

        private static void SetOnline(Store store, Account member, string why)
        {
            bool online = store.Messengers.Values.Any(x => x.UserId == member.Id && x.Online);
            if (online != member.IsOnline)
            {
                member.IsOnline = online;
                member.OnlineChangedOn = DateTime.UtcNow;
                Log.Line("[online] user " + member.Id + (online ? " online" : " offline") + " (" + why + ")");
            }
        }

        private static obUserOnlineStatus Reply(obUserOnlineStatus s, Account member)
        {
            s.ScreenName = member.Profile.ScreenName;
            s.UserType = (byte)Store.ParseId(member.Profile.UserType);
            s.OnlineByMsngrOn = member.OnlineChangedOn ?? DateTime.UtcNow;
            s.ReturnStatus = ReturnStatus.Success;
            return s;
        }

        #endregion

        #region Push tokens

        /// <summary>
        /// Registers the device's push token on its messenger (Guid must match); a messenger the server
        /// does not know answers ResponseFromCMMsngrInfoMissing, so the app makes a new one.
        /// </summary>
        private static object AddCMTokenProcess(ApiCall call)
        {
            obCMToken t = call.As<obCMToken>();
            MessengerRecord m = call.Store.FindMessenger(t.MsngrId);
            if (m == null || (!string.IsNullOrEmpty(t.Guid) && m.Guid != t.Guid))
            {
                t.ReturnStatus = ReturnStatus.ResponseFromCMMsngrInfoMissing;
                return t;
            }
            SetPushToken(m, t.Token, t.UserId);
            t.Id = Id(m.Id);
            t.ReturnStatus = ReturnStatus.Successful;
            return t;
        }

        private static object AddFirebaseToken(ApiCall call)
        {
            obFirebase f = call.As<obFirebase>();
            MessengerRecord m = call.Store.FindMessenger(f.MsngrId);
            if (m == null)
            {
                f.ReturnStatus = ReturnStatus.ResponseFromCMMsngrInfoMissing;
                return f;
            }
            SetPushToken(m, f.FirebaseToken, f.UserId);
            f.Id = Id(m.Id);
            f.ReturnStatus = ReturnStatus.Successful;
            return f;
        }

        private static void SetPushToken(MessengerRecord m, string token, long userId)
        {
            m.PushToken = token;
            if (userId > 0)
            {
                m.UserId = userId;
            }
            Log.Line("[push] messenger " + m.Id + " (user " + m.UserId + ") push token " + token);
        }

        #endregion

        #region App version

        /// <summary>
        /// The latest build from the seed when it is newer than the caller's (by version code), else the
        /// latest fields empty; CurrentNotSupportedFrom when the caller's build is below the minimum.
        /// </summary>
        private static object GetVersionToUpdateXAM(ApiCall call)
        {
            SeedAppVersion latest = call.Store.Seed.AppVersion ?? new SeedAppVersion();
            string currentCode = call.Arg<string>("currentVersionCode");
            long current = Store.ParseId(currentCode);
            AppVersionObjectXAM reply = new AppVersionObjectXAM
            {
                CurrentVersion = call.Arg<string>("currentversion"),
                CurrentVersionCode = currentCode,
                CurrentAppType = call.Arg<AppType>("_AppType"),
                CurrentAppName = call.Arg<AppName>("_AppName"),
                CurrentAppModuleType = call.Arg<AppModuleType>("_AppModuleType")
            };
            if (Store.ParseId(latest.LatestVersionCode) > current)
            {
                reply.LatestVersion = latest.LatestVersion;
                reply.LatestVersionCode = latest.LatestVersionCode;
                reply.LatestCreatedOn = latest.LatestCreatedOn;
                reply.LatestAppType = reply.CurrentAppType;
                reply.LatestAppName = reply.CurrentAppName;
                reply.LatestAppModuleType = reply.CurrentAppModuleType;
                if (current < Store.ParseId(latest.MinSupportedVersionCode))
                {
                    reply.CurrentNotSupportedFrom = latest.NotSupportedFrom;
                }
            }
            return reply;
        }

        #endregion

        private static string Id(long id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the vendor's phone-session API over its telephony provider (Store.Telephony.cs): placing a session's
// call (two-step, after the expert accepted; or direct, from the client's call screen), ending it and the session
// (billed from the call's real times), and whether the client is asked to rate it.
using System;
using System.Globalization;
using System.Linq;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Server.Routes
{
    public static class TelephonyRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("InitiatePhoneCall", call => Place(call, false), forMember: true);
            routes.Add("InitiatePhoneCallDirectProcess", call => Place(call, true), forMember: true);
            routes.Add("EndPhoneSession", EndPhoneSession, forMember: true);
            routes.Add("IsRatingReqdOnPhoneEnd", IsRatingRequired, forMember: true);
        }

        /// <summary>
        /// Connects the call of a phone session not ended yet: two-step for its expert, who accepted (Success),
        /// direct for its client (OK, PhoneCallResponseObject); Failed with the reason otherwise.
        /// </summary>
        private static object Place(ApiCall call, bool direct)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = call.Store.FindSession(sro.SessionId);
            if (s != null)
            {
                call.Member(direct ? s.ClientId : s.ExpertId);
            }
            PhoneCallRecord placed = s == null || s.Request.SessionCommMode != SessionCommMode.Phone ? null : call.Store.ConnectCall(s, sro);
            if (placed == null)
            {
                return new PhoneCallResponseObject { ReturnStatus = ReturnStatus.Failed, ErrMsg = "No number to call on." };
            }
            return new PhoneCallResponseObject { ReturnStatus = direct ? ReturnStatus.OK : ReturnStatus.Success };
        }

        /// <summary>
        /// A party ends the call and the session (Store.EndPhoneCall); with EndSessionAndNotifyInOneStep the other
        /// party is told at once ("@sessd:" SessiondEndedProcessed with the final fees).
        /// </summary>
        private static object EndPhoneSession(ApiCall call)
        {
            SessionRequestObject sro = call.Arg<SessionRequestObject>("obj") ?? new SessionRequestObject();
            SessionRecord s = call.Store.FindSession(sro.SessionId);
            long by = Store.ParseId(sro.ObjectById);
            call.Member(by);
            if (s == null || (by != s.ClientId && by != s.ExpertId))
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            bool wasEnded = s.Ended;
            call.Store.EndPhoneCall(s);
            s.Closed = true;
            if (!wasEnded)
            {
                Log.Line("[session] " + s.Id + ": phone session ended by user " + by + ", paid " + s.PaidSeconds + " s, fee "
                    + s.FeesINR.ToString("0.00", CultureInfo.InvariantCulture) + " INR");
                if (call.Arg<bool>("EndSessionAndNotifyInOneStep"))
                {
                    sro.SessionRequestObjectActionType = SessionRequestObjectActionType.SessiondEndedProcessed;
                    sro.SessionFeesINRFinal = s.FeesINR;
                    sro.SessionFeesUSDFinal = s.FeesUSD;
                    long to = by == s.ClientId ? s.ExpertId : s.ClientId;
                    sro.ToUserId = Convert.ToString(to, CultureInfo.InvariantCulture);
                    call.Store.SendToUser(to, "@sessd:" + JsonConvert.SerializeObject(sro));
                }
            }
            return new GenObj { ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// True for the client of a session whose call was connected and that the client has not rated yet.
        /// </summary>
        private static object IsRatingRequired(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = call.Store.FindSession(sro.SessionId);
            long by = Store.ParseId(sro.ObjectById);
            call.Member(by);
            return s != null && by == s.ClientId && call.Store.PhoneCalls.ContainsKey(s.Id)
                && !call.Store.Ratings.Any(r => r.SessionId == s.Id);
        }
    }
}

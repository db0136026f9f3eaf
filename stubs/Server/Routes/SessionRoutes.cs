// Stand-in for the vendor's session API (chat and phone sessions alike): starting a session (free minutes, the
// in-session and invite locks), the invite to the expert (push message) and the expert's answers (relayed to the
// client over the hub), chat messages, extension, end and close (the fee the client owes and the expert's share),
// the account-status marks, transcripts and ratings; and GET {base}fcm/poll, where a device fetches the push data
// messages queued for its token (Store.Sessions.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace BraroVan.Server.Routes
{
    public static class SessionRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GetFreeDurationAllowedForUser", FreeDuration, forMember: true);
            routes.Add("GetPreDefinedFreeDurationForUser", FreeDuration, forMember: true);
            routes.Add("AddChatSession", AddChatSession, forMember: true);
            routes.Add("UpdateUserInSessionStatus", call => Locks(call, true), forMember: true);
            routes.Add("UpdateUserInviteRequestTempLock", call => Locks(call, false), forMember: true);
            routes.Add("SendSessionInviteRequest", SendInvite, forMember: true);
            routes.Add("UpdateInviteRequestRecieved", InviteReceived, forMember: true);
            routes.Add("DeclineInviteRequest", call => Answer(call, SessionRequestResponseStatus.Declined), forMember: true);
            routes.Add("AcceptInviteRequest", call => Answer(call, SessionRequestResponseStatus.Accepted), forMember: true);
            routes.Add("AddChatMessage", AddChatMessage, forMember: true);
            routes.Add("GetChatMsgsAsync", ChatMessages, forMember: true);
            routes.Add("UpdateChatMessageRecdStatus", MessageReceived, forMember: true);
            routes.Add("ExtendSession", Extend, forMember: true);
            routes.Add("EndSession", End, forMember: true);
            routes.Add("CloseSession", Close, forMember: true);
            routes.Add("CalculateExpertEarningsForSession", Earnings, forMember: true);
            routes.Add("UpdateSessionClientAccountStatus", call => AccountStatus(call, false), forMember: true);
            routes.Add("UpdateSessionExpertAccountStatus", call => AccountStatus(call, true), forMember: true);
            routes.Add("GetChatTranscript", Transcript, forMember: true);
            routes.Add("GetChatSessionDetailsForTranscript", TranscriptDetails, forMember: true);
            routes.Add("AddRating", AddRating, forMember: true);
            routes.Add("InsertBgSignalData", BgSignal);
        }

        /// <summary>
        /// GET {base}fcm/poll?token=T: the data messages waiting for the push token (a JSON array), as FCM
        /// would deliver them; the device stand-in fetches them.
        /// </summary>
        public static void MapPushFetch(WebApplication app, Store store)
        {
            app.MapGet("/fcm/poll", http =>
            {
                List<Dictionary<string, string>> messages;
                lock (store.Gate)
                {
                    messages = store.TakePushes(http.Request.Query["token"]);
                }
                http.Response.ContentType = "application/json; charset=utf-8";
                return http.Response.WriteAsync(JsonConvert.SerializeObject(messages));
            });
        }

        #region Start

        /// <summary>
        /// The client's free seconds for this kind of session (Successful).
        /// </summary>
        private static object FreeDuration(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            Account client = call.Member(sro.InitiatorUserId);
            if (client == null)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            sro.PreDefinedFreeDuration = call.Store.FreeSecondsFor(client.Id, sro.SessionCommMode);
            sro.ReturnStatus = ReturnStatus.Successful;
            return sro;
        }

        /// <summary>
        /// A new session of the client with the expert; its id in SessionId. Refused (no id) when the
        /// expert is unknown or is the client.
        /// </summary>
        private static object AddChatSession(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            Account client = call.Member(sro.InitiatorUserId);
            Account expert = call.Store.Find(Store.ParseId(sro.ContactUserId));
            if (client == null || expert == null || client == expert)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            SessionRecord s = call.Store.AddSession(sro);
            s.FreeSeconds = sro.PreDefinedFreeDuration;
            Log.Line("[session] " + s.Id + ": " + client.Profile.ScreenName + " asks " + expert.Profile.ScreenName + " (" + sro.SessionCommMode + ", "
                + sro.SessionChargeType + " " + sro.SessionFeesINR.ToString("0.00", CultureInfo.InvariantCulture) + " INR, free " + s.FreeSeconds + " s)");
            return new SessionRequestObject { SessionId = sro.SessionId, ReturnStatus = ReturnStatus.Successful };
        }

        /// <summary>
        /// The client's in-session mark and the expert's invite lock (both kept on the session).
        /// </summary>
        private static object Locks(ApiCall call, bool inSession)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null)
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            if (inSession)
            {
                s.Request.InitiatorInSessionStatus = sro.InitiatorInSessionStatus;
            }
            else
            {
                s.Request.ContactUserInviteReqTempLock = sro.ContactUserInviteReqTempLock;
            }
            return new GenObj { ReturnStatus = ReturnStatus.Successful };
        }

        #endregion

        #region Invite and answers

        /// <summary>
        /// The client's invite: a push message (session request) to the expert's devices. Passed, with the
        /// invite status InviteRequestGenerated.
        /// </summary>
        private static object SendInvite(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null || call.Store.Find(s.ClientId) == null)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Member(s.ClientId);
            s.InviteStatus = SessionInviteRequestStatus.InviteRequestGenerated;
            sro.InviteRequestStatus = SessionInviteRequestStatus.InviteRequestGenerated;
            sro.SessionRequestObjectActionType = SessionRequestObjectActionType.SessionRequest;
            sro.ToUserId = Convert.ToString(s.ExpertId, CultureInfo.InvariantCulture);
            call.Store.PushSessionRequest(s.ExpertId, sro);
            sro.ReturnStatus = ReturnStatus.Passed;
            return sro;
        }

        /// <summary>
        /// The expert's device got the request: the client is told (InviteRequestRecieveNotify).
        /// </summary>
        private static object InviteReceived(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null)
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Member(s.ExpertId);
            s.InviteStatus = SessionInviteRequestStatus.Recieved;
            sro.InviteRequestStatus = SessionInviteRequestStatus.Recieved;
            sro.SessionRequestObjectActionType = SessionRequestObjectActionType.InviteRequestRecieveNotify;
            ToOther(call.Store, s, s.ExpertId, sro);
            return new GenObj { ReturnStatus = ReturnStatus.Successful };
        }

        /// <summary>
        /// The expert declined or accepted from the notification: the session keeps the answer, the client
        /// is told ("@sessd:" with the response), and a declined session frees both members.
        /// </summary>
        private static object Answer(ApiCall call, SessionRequestResponseStatus response)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null)
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Member(s.ExpertId);
            if (s.Accepted || s.Ended)
            {
                return new GenObj { ReturnStatus = ReturnStatus.Failed };
            }
            s.Response = response;
            s.Accepted = response == SessionRequestResponseStatus.Accepted;
            if (!s.Accepted)
            {
                s.Request.InitiatorInSessionStatus = false;
                s.Request.ContactUserInviteReqTempLock = false;
            }
            sro.SessionRequestResponse = response;
            ToOther(call.Store, s, s.ExpertId, sro);
            Log.Line("[session] " + s.Id + ": " + response);
            return new GenObj { ReturnStatus = ReturnStatus.Successful };
        }

        #endregion

        #region Messages

        /// <summary>
        /// Stores a message of a party of an open session and hands it to the other party over the hub
        /// (its JSON); the reply is the message with its id, received by the server.
        /// </summary>
        private static object AddChatMessage(ApiCall call)
        {
            ChatMsg msg = call.Arg<ChatMsg>("obj") ?? new ChatMsg();
            SessionRecord s = call.Store.FindSession(msg.SessionId);
            long from = Store.ParseId(msg.FromUserId);
            call.Member(from);
            if (s == null || (from != s.ClientId && from != s.ExpertId) || s.Closed || string.IsNullOrWhiteSpace(msg.Message))
            {
                return new ChatMsg { ReturnStatus = ReturnStatus.Failed };
            }
            msg.MessageId = Convert.ToString(call.Store.NextChatMsgId(), CultureInfo.InvariantCulture);
            msg.ToUserId = Convert.ToString(from == s.ClientId ? s.ExpertId : s.ClientId, CultureInfo.InvariantCulture);
            msg.CreatedOn = DateTime.UtcNow;
            msg.ReceivedByServer = true;
            msg.ReturnStatus = ReturnStatus.Passed;
            s.Messages.Add(msg);
            call.Store.SendToUser(Store.ParseId(msg.ToUserId), JsonConvert.SerializeObject(msg));
            return msg;
        }

        /// <summary>
        /// The messages of a session after lastid (all for "0"), for one of its parties.
        /// </summary>
        private static object ChatMessages(ApiCall call)
        {
            SessionRecord s = call.Store.FindSession(call.Arg<string>("chatid"));
            long user = Store.ParseId(call.Arg<string>("userid"));
            call.Member(user);
            if (s == null || (user != s.ClientId && user != s.ExpertId))
            {
                return new List<ChatMsg>();
            }
            long last = Store.ParseId(call.Arg<string>("lastid"));
            return s.Messages.Where(m => Store.ParseId(m.MessageId) > last).ToList();
        }

        /// <summary>
        /// The addressee got the message: it is marked, and the sender told (the message again, over the hub).
        /// </summary>
        private static object MessageReceived(ApiCall call)
        {
            ChatMsg sent = call.As<ChatMsg>();
            SessionRecord s = call.Store.FindSession(sent.SessionId);
            ChatMsg msg = s?.Messages.FirstOrDefault(m => m.MessageId == sent.MessageId);
            if (msg == null)
            {
                return new ChatMsg { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Member(msg.ToUserId);
            msg.ReceivedByOtherUser = true;
            call.Store.SendToUser(Store.ParseId(msg.FromUserId), JsonConvert.SerializeObject(msg));
            return msg;
        }

        #endregion

        #region Extension, end, close, billing marks

        /// <summary>
        /// The expert gives free extra time (counted on the session); the client is told.
        /// </summary>
        private static object Extend(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null || s.Ended)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.Failed };
            }
            call.Member(s.ExpertId);
            s.ExtendedTimes++;
            ToOther(call.Store, s, s.ExpertId, sro);
            sro.ReturnStatus = ReturnStatus.Passed;
            return sro;
        }

        /// <summary>
        /// Ends the session (once; see Store.EndSession) for either party; Passed with the final fees.
        /// </summary>
        private static object End(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null || !IsParty(call, s, sro.ObjectById))
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Store.EndSession(s, sro.PaidDuration);
            Log.Line("[session] " + s.Id + ": ended by user " + sro.ObjectById + " (" + sro.SessionEndMode + "), paid " + s.PaidSeconds + " s, fee "
                + s.FeesINR.ToString("0.00", CultureInfo.InvariantCulture) + " INR");
            return Fees(sro, s);
        }

        /// <summary>
        /// Closes the session (ending it first if need be) for either party; Passed with the final fees.
        /// </summary>
        private static object Close(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null || !IsParty(call, s, sro.ObjectById))
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Store.EndSession(s, 0);
            if (!s.Closed)
            {
                s.Closed = true;
                s.CloseMode = sro.SessionCloseMode;
                s.Request.InitiatorInSessionStatus = false;
                s.Request.ContactUserInviteReqTempLock = false;
                Log.Line("[session] " + s.Id + ": closed by user " + sro.ObjectById);
            }
            return Fees(sro, s);
        }

        /// <summary>
        /// The expert's share of the session's fee (Passed once the session ended).
        /// </summary>
        private static object Earnings(ApiCall call)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null || !s.Ended)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.Failed };
            }
            call.Member(s.ExpertId);
            sro.ExpertEarningsINR = s.EarningsINR;
            sro.ExpertEarningsUSD = s.EarningsUSD;
            sro.ReturnStatus = ReturnStatus.Passed;
            return sro;
        }

        /// <summary>
        /// Marks that the client's debit (or the expert's credit) for the session is posted.
        /// </summary>
        private static object AccountStatus(ApiCall call, bool expert)
        {
            SessionRequestObject sro = call.As<SessionRequestObject>();
            SessionRecord s = Session(call, sro);
            if (s == null)
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Member(expert ? s.ExpertId : s.ClientId);
            if (expert)
            {
                s.ExpertAccountUpdated = true;
            }
            else
            {
                s.ClientAccountUpdated = true;
            }
            sro.ReturnStatus = ReturnStatus.Passed;
            return sro;
        }

        #endregion

        #region Transcript and rating

        /// <summary>
        /// A page of a session's messages (rowstobedone after rowsdone), for one of its parties.
        /// </summary>
        private static object Transcript(ApiCall call)
        {
            SessionRecord s = call.Store.FindSession(call.Arg<string>("chatid"));
            long user = Store.ParseId(call.Arg<string>("userid"));
            call.Member(user);
            if (s == null || (user != s.ClientId && user != s.ExpertId))
            {
                return new List<ChatMsg>();
            }
            int done = (int)Store.ParseId(call.Arg<string>("rowsdone"));
            int take = (int)Store.ParseId(call.Arg<string>("rowstobedone"));
            return s.Messages.Skip(done).Take(take > 0 ? take : int.MaxValue).ToList();
        }

        /// <summary>
        /// The session as it finished (names, fees, durations), for one of its parties.
        /// </summary>
        private static object TranscriptDetails(ApiCall call)
        {
            SessionRecord s = call.Store.FindSession(call.Arg<string>("chatid"));
            long user = Store.ParseId(call.Arg<string>("userid"));
            call.Member(user);
            if (s == null || (user != s.ClientId && user != s.ExpertId))
            {
                return new SessionRequestObject { ReturnStatus = ReturnStatus.NotFound };
            }
            SessionRequestObject sro = JsonConvert.DeserializeObject<SessionRequestObject>(JsonConvert.SerializeObject(s.Request));
            sro.IsExpertJoined = s.Accepted;
            sro.IsExpertHired = s.Hired;
            sro.IsSessionEnded = s.Ended;
            sro.IsSessionClosed = s.Closed;
            sro.PaidDuration = s.PaidSeconds;
            sro.CreatedOn = s.CreatedOn;
            Fees(sro, s);
            sro.ReturnStatus = ReturnStatus.Successful;
            return sro;
        }

        /// <summary>
        /// The client's rating of a session with the expert (one to five stars); SuccS.
        /// </summary>
        private static object AddRating(ApiCall call)
        {
            obRating rating = call.As<obRating>();
            call.Member(rating.UserId);
            SessionRecord s = call.Store.FindSession(Convert.ToString(rating.SessionId, CultureInfo.InvariantCulture));
            if (rating.Stars < 1 || rating.Stars > 5 || (s != null && (s.ClientId != rating.UserId || s.ExpertId != rating.ExpertUserId)))
            {
                rating.ReturnStatus = ReturnStatus.Failed;
                return rating;
            }
            rating.CreatedOn = DateTime.UtcNow;
            call.Store.Ratings.Add(rating);
            Log.Line("[rating] user " + rating.UserId + " gives expert " + rating.ExpertUserId + " " + rating.Stars + " star(s)");
            rating.ReturnStatus = ReturnStatus.SuccS;
            return rating;
        }

        #endregion

        /// <summary>
        /// A heartbeat of the background service of a device (its reason in ErrMsg): logged.
        /// </summary>
        private static object BgSignal(ApiCall call)
        {
            GenObj signal = call.As<GenObj>();
            Log.Line("[bg] signal from " + (call.CallerId.HasValue ? "user " + call.CallerId : "a device") + ": " + signal.ErrMsg);
            return new GenObj { ReturnStatus = ReturnStatus.Successful };
        }

        #region Helpers

        private static SessionRecord Session(ApiCall call, SessionRequestObject sro)
        {
            return call.Store.FindSession(sro.SessionId);
        }

        /// <summary>
        /// True when the user (and the caller's token) is the client or the expert of the session.
        /// </summary>
        private static bool IsParty(ApiCall call, SessionRecord s, string userId)
        {
            long user = Store.ParseId(userId);
            if (user == 0 && call.CallerId.HasValue)
            {
                user = call.CallerId.Value;
            }
            call.Member(user);
            return user == s.ClientId || user == s.ExpertId;
        }

        private static SessionRequestObject Fees(SessionRequestObject sro, SessionRecord s)
        {
            sro.SessionFeesINRFinal = s.FeesINR;
            sro.SessionFeesUSDFinal = s.FeesUSD;
            sro.ReturnStatus = ReturnStatus.Passed;
            return sro;
        }

        /// <summary>
        /// "@sessd:" + the session object, over the hub, to the party that is not fromUser.
        /// </summary>
        private static void ToOther(Store store, SessionRecord s, long fromUser, SessionRequestObject sro)
        {
            long to = fromUser == s.ClientId ? s.ExpertId : s.ClientId;
            sro.ToUserId = Convert.ToString(to, CultureInfo.InvariantCulture);
            store.SendToUser(to, "@sessd:" + JsonConvert.SerializeObject(sro));
        }

        #endregion
    }
}

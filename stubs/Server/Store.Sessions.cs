// Stand-in for the vendor's session tables, its real-time hub and its push sender: chat and phone sessions
// between a client (initiator) and an expert (contact) with their messages and ratings, the hub connections
// of signed-in devices (SignalR, Routes/SignalREndpoint.cs) with the strings waiting for each, and the FCM
// data messages waiting for each device's push token (fetched by the device stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        #region Rules

        /// <summary>
        /// Free time of a client's first session of a kind (chat 3 minutes, phone 1 minute, as the home tiles
        /// promise); none once the client had an accepted session of that kind.
        /// </summary>
        public const int FirstChatFreeSeconds = 180;

        public const int FirstPhoneFreeSeconds = 60;

        /// <summary>
        /// The expert's share of what the client paid for a session.
        /// </summary>
        public const decimal ExpertSharePercent = 60m;

        #endregion

        private long nextSessionId = 60000;
        private long nextChatMsgId = 800000;
        private long nextHubConnection = 0;

        public Dictionary<long, SessionRecord> Sessions { get; } = new Dictionary<long, SessionRecord>();

        public List<obRating> Ratings { get; } = new List<obRating>();

        public Dictionary<string, HubClient> HubClients { get; } = new Dictionary<string, HubClient>();

        /// <summary>
        /// Data messages per push token, oldest first, until the device fetches them.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, string>>> PushQueue { get; } = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>
        /// Every data message queued, with the user it was meant for (for the log and tests).
        /// </summary>
        public List<KeyValuePair<long, Dictionary<string, string>>> PushesSent { get; } = new List<KeyValuePair<long, Dictionary<string, string>>>();

        #region Sessions

        public SessionRecord AddSession(SessionRequestObject sro)
        {
            SessionRecord s = new SessionRecord
            {
                Id = ++nextSessionId,
                ClientId = ParseId(sro.InitiatorUserId),
                ExpertId = ParseId(sro.ContactUserId),
                Request = sro,
                CreatedOn = DateTime.UtcNow
            };
            sro.SessionId = Convert.ToString(s.Id, CultureInfo.InvariantCulture);
            Sessions[s.Id] = s;
            return s;
        }

        public SessionRecord FindSession(string sessionId)
        {
            return Sessions.TryGetValue(ParseId(sessionId), out SessionRecord s) ? s : null;
        }

        /// <summary>
        /// Free seconds for the client's session of this kind (see FirstChatFreeSeconds).
        /// </summary>
        public int FreeSecondsFor(long clientId, SessionCommMode mode)
        {
            bool phone = mode == SessionCommMode.Phone || mode == SessionCommMode.OnlineCall || mode == SessionCommMode.Voice;
            bool hadOne = Sessions.Values.Any(s => s.ClientId == clientId && s.Accepted && IsPhone(s.Request.SessionCommMode) == phone)
                || Seed.PastSessions.Any(p => p.ClientId == clientId && IsPhone(p.SessionCommMode) == phone);
            return hadOne ? 0 : (phone ? FirstPhoneFreeSeconds : FirstChatFreeSeconds);
        }

        private static bool IsPhone(SessionCommMode mode)
        {
            return mode == SessionCommMode.Phone || mode == SessionCommMode.OnlineCall || mode == SessionCommMode.Voice;
        }

        /// <summary>
        /// Ends the session once: the fee is worked out from the paid seconds the app counted (per started
        /// minute for a per-minute rate, else one fee), and only when the expert was hired.
        /// </summary>
        public void EndSession(SessionRecord s, int paidSeconds)
        {
            if (s.Ended)
            {
                return;
            }
            s.Ended = true;
            s.EndedOn = DateTime.UtcNow;
            s.PaidSeconds = Math.Max(0, paidSeconds);
            decimal fee = s.Request.SessionFeesINR;
            decimal feesINR = 0;
            if (s.Hired)
            {
                feesINR = s.Request.SessionChargeType == SessionChargeType.Per_Minute
                    ? fee * (int)Math.Ceiling(s.PaidSeconds / 60.0)
                    : fee;
            }
            s.FeesINR = Math.Round(feesINR, 2);
            s.FeesUSD = Math.Round(s.FeesINR / ExchangeRate, 2);
            s.EarningsINR = Math.Round(s.FeesINR * ExpertSharePercent / 100m, 2);
            s.EarningsUSD = Math.Round(s.EarningsINR / ExchangeRate, 2);
        }

        #endregion

        #region Hub (SignalR) connections

        public HubClient AddHubClient(long userId, string messengerId)
        {
            HubClient c = new HubClient
            {
                ConnectionId = Guid.NewGuid().ToString(),
                Token = (++nextHubConnection).ToString(CultureInfo.InvariantCulture) + ":" + Guid.NewGuid().ToString("N"),
                UserId = userId,
                MessengerId = messengerId,
                LastSeen = DateTime.UtcNow
            };
            HubClients[c.Token] = c;
            return c;
        }

        /// <summary>
        /// Hands the string to every live hub connection of the user; false when the user has none.
        /// </summary>
        public bool SendToUser(long userId, string data)
        {
            DateTime stale = DateTime.UtcNow.AddMinutes(-2);
            List<HubClient> targets = HubClients.Values.Where(c => c.UserId == userId && !c.Closed && c.LastSeen > stale).ToList();
            JObject invocation = new JObject
            {
                ["H"] = "ChatHub",
                ["M"] = "ReceiveData",
                ["A"] = new JArray(data)
            };
            foreach (HubClient c in targets)
            {
                c.Pending.Add(invocation);
                c.Signal();
            }
            Log.Line("[hub] to user " + userId + (targets.Count == 0 ? " (not connected)" : "") + ": " + Shorten(data));
            return targets.Count > 0;
        }

        /// <summary>
        /// A string a device sent to the hub: "@sessd:" / "@invitereq:" + session object goes to the other
        /// party of the session (or to its ToUserId when that is someone else), updating the session on the
        /// way; any other "@prefix:" + JSON or plain JSON goes to the user its "tuid" (ToUserId) names.
        /// </summary>
        public void Relay(long fromUserId, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            string json = data;
            if (data.StartsWith("@"))
            {
                int colon = data.IndexOf(':');
                json = colon < 0 ? "" : data.Substring(colon + 1);
            }
            JObject obj;
            try
            {
                obj = JObject.Parse(json);
            }
            catch (JsonException)
            {
                Log.Line("[hub] from user " + fromUserId + ", no addressee: " + Shorten(data));
                return;
            }
            long to = ParseId((string)obj["tuid"] ?? (string)obj["ToUserId"]);
            if (data.StartsWith("@sessd:") || data.StartsWith("@invitereq:"))
            {
                SessionRequestObject sro = obj.ToObject<SessionRequestObject>();
                if (TrackSession(fromUserId, sro))
                {
                    SendToUser(fromUserId, data);
                }
                if (to == 0 || to == fromUserId)
                {
                    to = ParseId(sro.InitiatorUserId) == fromUserId ? ParseId(sro.ContactUserId) : ParseId(sro.InitiatorUserId);
                }
            }
            if (to == 0 || to == fromUserId)
            {
                Log.Line("[hub] from user " + fromUserId + ", no addressee: " + Shorten(data));
                return;
            }
            SendToUser(to, data);
        }

        /// <summary>
        /// What the hub learns from session strings on their way: the expert accepted, the client hired
        /// (true: the hire is confirmed to the client too).
        /// </summary>
        private bool TrackSession(long fromUserId, SessionRequestObject sro)
        {
            SessionRecord s = FindSession(sro.SessionId);
            if (s == null)
            {
                return false;
            }
            if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.HandShakeConfirmingFromConsultantToClient
                && fromUserId == s.ExpertId)
            {
                s.Accepted = true;
                s.AcceptedOn ??= DateTime.UtcNow;
                s.Response = SessionRequestResponseStatus.Accepted;
            }
            else if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionExpertHired
                && fromUserId == s.ClientId && s.Accepted && !s.Ended && !s.Hired)
            {
                s.Hired = true;
                s.HiredOn = DateTime.UtcNow;
                Log.Line("[session] " + s.Id + ": expert hired");
            }
            return s.Hired && sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionExpertHired;
        }

        private static string Shorten(string data)
        {
            return data.Length > 160 ? data.Substring(0, 160) + "..." : data;
        }

        #endregion

        #region Push sender

        /// <summary>
        /// Queues an FCM data message for every push token the user's messengers registered; false when the
        /// user has none.
        /// </summary>
        public bool QueuePush(long userId, Dictionary<string, string> data)
        {
            List<string> tokens = Messengers.Values.Where(m => m.UserId == userId && !string.IsNullOrEmpty(m.PushToken))
                .Select(m => m.PushToken).Distinct().ToList();
            foreach (string token in tokens)
            {
                if (!PushQueue.TryGetValue(token, out List<Dictionary<string, string>> queue))
                {
                    PushQueue[token] = queue = new List<Dictionary<string, string>>();
                }
                queue.Add(data);
            }
            PushesSent.Add(new KeyValuePair<long, Dictionary<string, string>>(userId, data));
            Log.Line("[fcm] to user " + userId + " (" + tokens.Count + " device(s)): " + string.Join(", ", data.Select(p => p.Key + "=" + Shorten(p.Value))));
            return tokens.Count > 0;
        }

        /// <summary>
        /// The data message of a session request as the app's messaging service reads it: cdata is an
        /// obCMNotification whose custom data is the session object.
        /// </summary>
        public bool PushSessionRequest(long userId, SessionRequestObject sro)
        {
            obCMNotification n = new obCMNotification
            {
                UserId = userId,
                CustomCMDataType = CustomCMDataType.SessionRequest,
                CustomCMData = JsonConvert.SerializeObject(sro),
                RefId = ParseId(sro.SessionId)
            };
            return QueuePush(userId, new Dictionary<string, string>
            {
                { "title", sro.SessionCommMode == SessionCommMode.Phone ? "Phone Request" : "Chat Request" },
                { "body", sro.InitiatorScreenName ?? "" },
                { "tstd", "1" },
                { "cdata", JsonConvert.SerializeObject(n) }
            });
        }

        /// <summary>
        /// Takes the data messages waiting for the token.
        /// </summary>
        public List<Dictionary<string, string>> TakePushes(string token)
        {
            if (token == null || !PushQueue.TryGetValue(token, out List<Dictionary<string, string>> queue))
            {
                return new List<Dictionary<string, string>>();
            }
            PushQueue.Remove(token);
            return queue;
        }

        #endregion

        public long NextChatMsgId()
        {
            return ++nextChatMsgId;
        }
    }

    /// <summary>
    /// One session and what the server knows of it.
    /// </summary>
    public sealed class SessionRecord
    {
        public long Id { get; set; }

        public long ClientId { get; set; }

        public long ExpertId { get; set; }

        /// <summary>
        /// The session object as the client created it.
        /// </summary>
        public SessionRequestObject Request { get; set; }

        public DateTime CreatedOn { get; set; }

        public SessionInviteRequestStatus InviteStatus { get; set; } = SessionInviteRequestStatus.Created;

        public SessionRequestResponseStatus Response { get; set; }

        public bool Accepted { get; set; }

        /// <summary>
        /// When the expert joined: their acceptance of a chat, or the call's connection.
        /// </summary>
        public DateTime? AcceptedOn { get; set; }

        public bool Hired { get; set; }

        public DateTime? HiredOn { get; set; }

        public bool Ended { get; set; }

        public DateTime? EndedOn { get; set; }

        public bool Closed { get; set; }

        public SessionCloseMode? CloseMode { get; set; }

        public int FreeSeconds { get; set; }

        public int PaidSeconds { get; set; }

        public int ExtendedTimes { get; set; }

        public decimal FeesINR { get; set; }

        public decimal FeesUSD { get; set; }

        public decimal EarningsINR { get; set; }

        public decimal EarningsUSD { get; set; }

        public bool ClientAccountUpdated { get; set; }

        public bool ExpertAccountUpdated { get; set; }

        public List<ChatMsg> Messages { get; } = new List<ChatMsg>();
    }

    /// <summary>
    /// One device's hub connection: the user it signed in as and the messages waiting for its next poll.
    /// </summary>
    public sealed class HubClient
    {
        private TaskCompletionSource<bool> waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public string ConnectionId { get; set; }

        public string Token { get; set; }

        public long UserId { get; set; }

        public string MessengerId { get; set; }

        public DateTime LastSeen { get; set; }

        public bool Closed { get; set; }

        public long MessageCursor { get; set; }

        public List<JObject> Pending { get; } = new List<JObject>();

        /// <summary>
        /// Completes when a message is added (or the connection closes) after it was taken. Call under the
        /// store's Gate.
        /// </summary>
        public Task Waiter()
        {
            if (waiter.Task.IsCompleted)
            {
                waiter = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
            return waiter.Task;
        }

        public void Signal()
        {
            waiter.TrySetResult(true);
        }
    }
}

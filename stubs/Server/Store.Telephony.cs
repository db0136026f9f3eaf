// Stand-in for the telephony provider the vendor's server asks to place a session's phone call: it dials no one.
// A call is recorded as connected between the two numbers when it is placed and stays so until a party ends it;
// the session's paid time and fee come from those real times, and the fee is posted to the ledger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        public Dictionary<long, PhoneCallRecord> PhoneCalls { get; } = new Dictionary<long, PhoneCallRecord>();

        /// <summary>
        /// Connects the session's call between the client's number (the one chosen for the session) and the
        /// expert's (the one picked on the incoming-call screen, else the expert's first verified number); null
        /// when either is missing. A call placed again for the session keeps its first connection.
        /// </summary>
        public PhoneCallRecord ConnectCall(SessionRecord s, SessionRequestObject sro)
        {
            if (PhoneCalls.TryGetValue(s.Id, out PhoneCallRecord placed))
            {
                return placed;
            }
            Account expert = Find(s.ExpertId);
            string clientNo = PhoneKey(sro.InitiatorPhone ?? s.Request.InitiatorPhone);
            string expertNo = PhoneKey(sro.ContactPhone) ?? (expert == null ? null : PhoneKey(CallPhonesOf(expert).FirstOrDefault(p => p.IsVerified)));
            if (clientNo == null || expertNo == null || s.Ended)
            {
                return null;
            }
            PhoneCallRecord call = new PhoneCallRecord { SessionId = s.Id, ClientNo = clientNo, ExpertNo = expertNo, ConnectedOn = DateTime.UtcNow };
            PhoneCalls[s.Id] = call;
            s.Accepted = true;
            s.AcceptedOn = call.ConnectedOn;
            s.Response = SessionRequestResponseStatus.Accepted;
            Log.Line("[call] " + s.Id + ": connected " + expertNo + " (expert) with " + clientNo + " (client)");
            return call;
        }

        /// <summary>
        /// Ends the session's call (if one was connected) and the session: the call's seconds past the client's
        /// free seconds are paid (the expert counts as hired once they begin), the fee is worked out as for any
        /// session (EndSession), and the client's debit and the expert's credit are posted once.
        /// </summary>
        public void EndPhoneCall(SessionRecord s)
        {
            int paid = 0;
            if (PhoneCalls.TryGetValue(s.Id, out PhoneCallRecord call) && !call.EndedOn.HasValue)
            {
                call.EndedOn = DateTime.UtcNow;
                int seconds = (int)(call.EndedOn.Value - call.ConnectedOn).TotalSeconds;
                paid = Math.Max(0, seconds - s.FreeSeconds);
                if (paid > 0 && !s.Ended && !s.Hired)
                {
                    s.Hired = true;
                    s.HiredOn = call.ConnectedOn.AddSeconds(s.FreeSeconds);
                }
                Log.Line("[call] " + s.Id + ": ended after " + seconds + " s");
            }
            EndSession(s, paid);
            if (s.FeesINR > 0 && !s.ClientAccountUpdated)
            {
                string refId = Convert.ToString(s.Id, CultureInfo.InvariantCulture);
                DebitClient(new BillingAccount { UserId = s.ClientId, DebitINR = s.FeesINR, DebitUSD = s.FeesUSD, DebitTypeId = DebitType.BySessions, RefId = refId, RefTypeId = BillingRefType.Session });
                CreditExpert(new BillingAccount { UserId = s.ExpertId, CreditINR = s.EarningsINR, CreditUSD = s.EarningsUSD, CreditTypeId = CreditType.BySessions, RefId = refId, RefTypeId = BillingRefType.Session });
                s.ClientAccountUpdated = s.ExpertAccountUpdated = true;
            }
            s.Request.InitiatorInSessionStatus = false;
            s.Request.ContactUserInviteReqTempLock = false;
        }
    }

    /// <summary>
    /// One session's phone call: the numbers joined and when it was connected and ended.
    /// </summary>
    public sealed class PhoneCallRecord
    {
        public long SessionId { get; set; }

        public string ClientNo { get; set; }

        public string ExpertNo { get; set; }

        public DateTime ConnectedOn { get; set; }

        public DateTime? EndedOn { get; set; }
    }
}

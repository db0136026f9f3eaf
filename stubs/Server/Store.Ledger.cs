// Stand-in for the vendor's billing tables: the ledger of credit and debit entries (BillingAccount rows) that
// move a member's wallet balance (client) or earnings (expert).
using System;
using System.Collections.Generic;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        private long nextAccountEntryId = 40000;

        /// <summary>
        /// Every entry posted, oldest first.
        /// </summary>
        public List<BillingAccount> Ledger { get; } = new List<BillingAccount>();

        /// <summary>
        /// Takes a debit from the client's wallet balance; null for an unknown member.
        /// </summary>
        public BillingAccount DebitClient(BillingAccount entry)
        {
            return Post(entry, false, false);
        }

        /// <summary>
        /// Adds a credit to the client's wallet balance (funds paid in); null for an unknown member.
        /// </summary>
        public BillingAccount CreditClient(BillingAccount entry)
        {
            return Post(entry, true, false);
        }

        /// <summary>
        /// Adds a credit to the expert's earnings; null for an unknown member. A session is credited once: for a
        /// session whose credit is recorded, that entry.
        /// </summary>
#pragma warning disable CS0618
        public BillingAccount CreditExpert(BillingAccount entry)
        {
            BillingAccount credited = entry.RefType == BillingRefType.Session || entry.RefTypeId == BillingRefType.Session
                ? Ledger.Find(e => e.UserId == entry.UserId && e.AccountType == "Expert" && e.RefType == BillingRefType.Session && e.RefId == entry.RefId) : null;
            return credited ?? Post(entry, true, true);
        }
#pragma warning restore CS0618

        /// <summary>
        /// Numbers the entry, fills the USD/INR figure the caller left at zero at the store's rate, takes the
        /// obsolete type keys (dtid, ctid, rtid) the app still sends where the current ones are unset, applies
        /// it to the balance and records the balance after it.
        /// </summary>
#pragma warning disable CS0618
        private BillingAccount Post(BillingAccount entry, bool credit, bool earnings)
        {
            Account member = Find(entry.UserId);
            if (member == null)
            {
                return null;
            }
            decimal rate = ExchangeRate;
            entry.AccountId = ++nextAccountEntryId;
            entry.CreditDebitDate = DateTime.UtcNow;
            entry.ExchangeRateUSD = (double)rate;
            entry.IsCredit = credit;
            entry.AccountType = earnings ? "Expert" : "Client";
            entry.Currency = "INR";
            if (entry.RefType == BillingRefType.None) entry.RefType = entry.RefTypeId;
            if (entry.DebitType == DebitType.None) entry.DebitType = entry.DebitTypeId;
            if (entry.CreditType == CreditType.None) entry.CreditType = entry.CreditTypeId;
            if (credit)
            {
                if (entry.CreditINR == 0) entry.CreditINR = Math.Round(entry.CreditUSD * rate, 2);
                if (entry.CreditUSD == 0) entry.CreditUSD = Math.Round(entry.CreditINR / rate, 2);
                entry.Amount = entry.CreditINR.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                if (entry.DebitINR == 0) entry.DebitINR = Math.Round(entry.DebitUSD * rate, 2);
                if (entry.DebitUSD == 0) entry.DebitUSD = Math.Round(entry.DebitINR / rate, 2);
                entry.Amount = entry.DebitINR.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            }
            if (earnings)
            {
                member.ExpertEarningsINR += entry.CreditINR;
                entry.BalanceAfterTransINR = member.ExpertEarningsINR;
            }
            else
            {
                member.BalanceINR += credit ? entry.CreditINR : -entry.DebitINR;
                entry.BalanceAfterTransINR = member.BalanceINR;
            }
            entry.BalanceAfterTransUSD = Math.Round(entry.BalanceAfterTransINR / rate, 2);
            Ledger.Add(entry);
            return entry;
        }
#pragma warning restore CS0618
    }
}

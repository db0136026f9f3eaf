// Stand-in for the vendor's billing API: a member's current balance in INR and USD at the store's exchange
// rate, and the debit/credit entries that move it (Store.Ledger.cs).
using System;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class BillingRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GetCurrentBalance", call => Balance(call, call.Arg<string>("uid"), call.Arg<FetchBillingInfo>("fetchBillingInfo")), forMember: true);
            routes.Add("ReadClientCurrentBalanceWithExRates", call => Balance(call, call.Arg<string>("uid"), FetchBillingInfo.OnlyCurrentBalance), forMember: true);
            routes.Add("InsertClientAccountDebit", call => Posted(call, call.Store.DebitClient), forMember: true);
            routes.Add("InsertExpertAccountCredit", call => Posted(call, call.Store.CreditExpert), forMember: true);
        }

        /// <summary>
        /// The posted entry. Its status is Passed for a session entry (as CallViewModel reads it) and Success
        /// for any other (as TransDetailsViewModel reads it); NotFound for an unknown member. A member posts only
        /// to their own account (ApiCall.Member).
        /// </summary>
        private static BillingAccount Posted(ApiCall call, Func<BillingAccount, BillingAccount> post)
        {
            BillingAccount entry = call.As<BillingAccount>();
            call.Member(entry.UserId);
            entry = post(entry);
            if (entry == null)
            {
                return new BillingAccount { ReturnStatus = ReturnStatus.NotFound };
            }
            entry.ReturnStatus = entry.RefType == BillingRefType.Session ? ReturnStatus.Passed : ReturnStatus.Success;
            return entry;
        }

        /// <summary>
        /// The member's balance (and an expert's earnings); NotFound with zeros for an unknown member.
        /// </summary>
        private static object Balance(ApiCall call, string uid, FetchBillingInfo fetch)
        {
            Store store = call.Store;
            Account member = call.Member(uid);
            BillingAccountInfo info = new BillingAccountInfo
            {
                UserId = uid,
                ExchangeRateUSDToINR = store.ExchangeRate,
                DollarLoad = store.Seed.DollarLoad,
                FetchBillingInfo = fetch,
                ReturnStatus = member == null ? ReturnStatus.NotFound : ReturnStatus.Success
            };
            if (member != null)
            {
                info.ClientBalanceINR = member.BalanceINR;
                info.ClientBalanceUSD = Math.Round(member.BalanceINR / store.ExchangeRate, 2);
                info.ExpertEarnings = member.ExpertEarningsINR;
            }
            return info;
        }
    }
}

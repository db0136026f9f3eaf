// Stand-in for the vendor's billing API as far as sign-in uses it: a member's current balance in INR and
// USD at the store's exchange rate (the balance itself moves through later billing routes).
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

// Stand-in for the vendor's expert catalogue queries: the experts of a category as the lists read
// them (online status from the member's messenger state, rates by the asked comm mode), and the
// readings and pujas on sale.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        /// <summary>
        /// The category the app uses for "all advisors".
        /// </summary>
        public const string AllAdvisorsCategoryId = "10006";

        /// <summary>
        /// The experts in a category (10006: all) who offer the mode (None: any), those who can take
        /// a session now first, then by member id.
        /// </summary>
        public List<Expert> ExpertsIn(string categoryId, SessionCommMode mode)
        {
            DateTime now = DateTime.UtcNow;
            return Seed.Experts
                .Where(e => categoryId == AllAdvisorsCategoryId || e.CategoryIds.Contains(categoryId))
                .Select(e => ToExpert(e, mode, now))
                .Where(x => x != null && (mode == SessionCommMode.None || (mode == SessionCommMode.Email ? x.CCPE : x.CCPM) > 0))
                .OrderByDescending(x => x.OnlineStatusMessenger && (mode == SessionCommMode.Phone ? x.IsAvailableForPhone : x.IsAvailableForChat))
                .ThenBy(x => ParseId(x.Id))
                .ToList();
        }

        public Expert FindExpert(long userId, SessionCommMode mode)
        {
            SeedExpert e = Seed.Experts.FirstOrDefault(x => x.UserId == userId);
            return e == null ? null : ToExpert(e, mode, DateTime.UtcNow);
        }

        /// <summary>
        /// An expert as the app reads it, in INR: CCPM is the per-minute rate of the mode (phone for
        /// Phone, else chat), CCPE the e-mail report, CCPC/CCT the per-session charge and length the expert set.
        /// </summary>
        private Expert ToExpert(SeedExpert e, SessionCommMode mode, DateTime now)
        {
            Account a = Find(e.UserId);
            if (a == null)
            {
                return null;
            }
            return new Expert
            {
                Id = Convert.ToString(e.UserId, CultureInfo.InvariantCulture),
                UserId = Convert.ToString(e.UserId, CultureInfo.InvariantCulture),
                ScreenName = a.Profile.ScreenName,
                UserType = a.Profile.UserType,
                BriefDescription = e.BriefDescription,
                DetailedDescription = e.DetailedDescription,
                Degrees = e.Degrees,
                Experience = e.Experience,
                Languages = e.Languages,
                ImageUrl = e.ImageUrl,
                PrimaryCurrency = "INR",
                CCPM = mode == SessionCommMode.Phone ? e.PhonePerMinuteINR : e.ChatPerMinuteINR,
                CCPE = e.EmailReportINR,
                CCPC = SettingsOf(e.UserId).CCPC,
                CCT = SettingsOf(e.UserId).CCT,
                IsCCPEOn = e.EmailReportINR > 0,
                ExchangeRateUSDToINRSingle = ExchangeRate,
                DollarLoad = Seed.DollarLoad,
                OnlineStatusMessenger = a.IsOnline,
                OnlineStatusMessengerOn = a.OnlineChangedOn,
                CurrentDate = now,
                IsAvailableForChat = e.AvailableForChat,
                IsAvailableForPhone = e.AvailableForPhone,
                IsChatPipeOn = e.ChatPerMinuteINR > 0,
                IsPhonePipeOn = e.PhonePerMinuteINR > 0,
                PhoneServiceStatus = e.AvailableForPhone ? PhoneServiceStatus.OnlineAndAvailableForService : PhoneServiceStatus.TemporarilyUnAvailable
            };
        }

        /// <summary>
        /// A reading or puja as the app reads it; services carry their expert as supplier.
        /// </summary>
        public Item ToItem(SeedItem s)
        {
            Account supplier = s.ExpertUserId == 0 ? null : Find(s.ExpertUserId);
            return new Item
            {
                Id = Convert.ToString(s.Id, CultureInfo.InvariantCulture),
                Name = s.Name,
                Description = s.Description,
                ImageUrl = s.ImageUrl,
                ExpertId = s.ExpertUserId == 0 ? null : Convert.ToString(s.ExpertUserId, CultureInfo.InvariantCulture),
                ScreenNameSupplier = supplier?.Profile.ScreenName,
                ImageUrlSupplier = Seed.Experts.FirstOrDefault(e => e.UserId == s.ExpertUserId)?.ImageUrl,
                PriceINR = s.PriceINR,
                PriceUSD = s.PriceUSD,
                OfferPriceINR = s.OfferPriceINR,
                OfferPriceUSD = s.OfferPriceUSD,
                ExchangeRateUSDToINRSingle = ExchangeRate,
                DollarLoad = Seed.DollarLoad,
                InfoTypeId = InfoTypeOf(s),
                DeliveryTimeDays = s.DeliveryTimeDays,
                EventDate = s.EventDate,
                ItemIdType = ShoppingCartItemIdType.ServiceId,
                Quantity = 1
            };
        }
    }
}

// Stand-in for the vendor's catalogue and member tables: the shape of seed.json, the invented data the
// in-memory store starts from (members, experts, services, pujas, sun signs, banners, rates, countries).
using System;
using System.Collections.Generic;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed class Seed
    {
        public decimal ExchangeRateUSDToINR { get; set; }

        public decimal DollarLoad { get; set; }

        public SeedAppVersion AppVersion { get; set; } = new SeedAppVersion();

        /// <summary>
        /// Countries whose numbers may be called (obCountry: code, name, iso).
        /// </summary>
        public List<obCountry> CallCountries { get; set; } = new List<obCountry>();

        /// <summary>
        /// Advice categories; ParentCategoryId "0" (or empty) is the top level.
        /// </summary>
        public List<Category> Categories { get; set; } = new List<Category>();

        public List<SeedMember> Members { get; set; } = new List<SeedMember>();

        public List<SeedExpert> Experts { get; set; } = new List<SeedExpert>();

        /// <summary>
        /// Readings and reports an expert sells.
        /// </summary>
        public List<SeedItem> Services { get; set; } = new List<SeedItem>();

        public List<Category> PujaCategories { get; set; } = new List<Category>();

        public List<SeedItem> Pujas { get; set; } = new List<SeedItem>();

        public List<SeedSunSign> SunSigns { get; set; } = new List<SeedSunSign>();

        /// <summary>
        /// Banner images; served at images/{ImageFileName}.
        /// </summary>
        public List<SeedImage> Images { get; set; } = new List<SeedImage>();

        /// <summary>
        /// Mailbox threads and their messages (Store.MailBox.cs).
        /// </summary>
        public List<MailBoxThread> MailBoxes { get; set; } = new List<MailBoxThread>();

        /// <summary>
        /// Past ledger entries (BillingAccount, the app's keys), oldest first; they end at each member's seeded
        /// balance and earnings (Store.Bills.cs).
        /// </summary>
        public List<BillingAccount> LedgerEntries { get; set; } = new List<BillingAccount>();

        /// <summary>
        /// Past sessions with their messages, and past orders with their items, that bills point at (they join the
        /// session and order tables).
        /// </summary>
        public List<SessionRecord> SessionHistory { get; set; } = new List<SessionRecord>();

        public List<OrderRecord> OrderHistory { get; set; } = new List<OrderRecord>();

        /// <summary>
        /// Sessions members had before the store started (a client who had one gets no free minutes).
        /// </summary>
        public List<SeedSession> PastSessions { get; set; } = new List<SeedSession>();
    }

    public sealed class SeedSession
    {
        public long ClientId { get; set; }

        public long ExpertId { get; set; }

        public SessionCommMode SessionCommMode { get; set; }
    }

    public sealed class SeedAppVersion
    {
        public string LatestVersion { get; set; }

        public string LatestVersionCode { get; set; }

        public DateTime? LatestCreatedOn { get; set; }

        /// <summary>
        /// Builds with a lower version code are not supported from NotSupportedFrom on.
        /// </summary>
        public string MinSupportedVersionCode { get; set; }

        public DateTime? NotSupportedFrom { get; set; }
    }

    public sealed class SeedMember
    {
        public long Id { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string ScreenName { get; set; }

        public string Gender { get; set; }

        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// "1" client, "2" expert.
        /// </summary>
        public string UserType { get; set; } = "1";

        public string PrimaryCurrency { get; set; } = "INR";

        public string PhoneCountryCode { get; set; }

        public string PhoneIso { get; set; }

        public string PhoneNo { get; set; }

        public decimal BalanceINR { get; set; }

        public decimal ExpertEarningsINR { get; set; }
    }

    public sealed class SeedExpert
    {
        /// <summary>
        /// The member (UserType "2") this expert profile belongs to.
        /// </summary>
        public long UserId { get; set; }

        public List<string> CategoryIds { get; set; } = new List<string>();

        public string BriefDescription { get; set; }

        public string DetailedDescription { get; set; }

        public string Degrees { get; set; }

        public string Experience { get; set; }

        public string Languages { get; set; }

        public string ImageUrl { get; set; }

        public decimal ChatPerMinuteINR { get; set; }

        public decimal PhonePerMinuteINR { get; set; }

        public decimal EmailReportINR { get; set; }

        public decimal ChatPerMinuteUSD { get; set; }

        public decimal PhonePerMinuteUSD { get; set; }

        public decimal EmailReportUSD { get; set; }

        public bool AvailableForChat { get; set; }

        public bool AvailableForPhone { get; set; }

        public bool Online { get; set; }
    }

    public sealed class SeedItem
    {
        public long Id { get; set; }

        /// <summary>
        /// The expert who delivers it (services); 0 for pujas.
        /// </summary>
        public long ExpertUserId { get; set; }

        public string PujaCategoryId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public decimal PriceINR { get; set; }

        public decimal PriceUSD { get; set; }

        public decimal OfferPriceINR { get; set; }

        public decimal OfferPriceUSD { get; set; }

        public byte? InfoTypeId { get; set; }

        public byte DeliveryTimeDays { get; set; }

        public DateTime? EventDate { get; set; }
    }

    public sealed class SeedImage
    {
        public long Id { get; set; }

        /// <summary>
        /// ImageRefType: 1 Home.
        /// </summary>
        public byte RefTypeId { get; set; }

        /// <summary>
        /// ImageSubRefType: 0 HomePageBanner.
        /// </summary>
        public byte SubRefTypeId { get; set; }

        /// <summary>
        /// What a tap opens, e.g. the category id.
        /// </summary>
        public long RefId { get; set; }

        public string Caption { get; set; }

        public string SubCaption { get; set; }

        public string ImageFileName { get; set; }

        public DateTime? EventOn { get; set; }

        public long ModifiedTS { get; set; }

        public long ActivatedTS { get; set; }

        public bool IsEnabled { get; set; }
    }

    public sealed class SeedSunSign
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Daily { get; set; }

        public string Weekly { get; set; }

        public string Monthly { get; set; }

        public string Yearly { get; set; }
    }
}

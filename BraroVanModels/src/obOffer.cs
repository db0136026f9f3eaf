using System;

namespace BraroVan.Models
{
    [Obsolete("obOffer is obsolete. Use obPromoOffer and obPromoOfferDetails instead")]
    public class obOffer : BaseModel
    {
        public obOffer() : base()
        {
            // Guid is a plain string starting empty, not a System.Guid.
            Guid = string.Empty;
            OfferType = OfferType.None;
            SessionCommMode = SessionCommMode.None;
            SessionChargeType = SessionChargeType.None;

            // OfferType decides how OfferVal is read. The same 10 means a 10 percent discount or
            // 10 currency units off, so changing one without the other changes the discount.
            OfferVal = Decimal.Zero;

        }
        /// <summary>
        /// Unique Session Id 
        /// </summary>
        public string Guid { get; set; }
        /// <summary>
        /// Can be percentage or Actaul amount
        /// </summary>
        public Decimal OfferVal { get; set; }
        /// <summary>
        /// Offer Type = Percentage or Actual Amount
        /// </summary>
        public OfferType OfferType { get; set; }

        /// <summary>
        /// SessionCommMode
        /// </summary>
        public SessionCommMode SessionCommMode { get; set; }

        /// <summary>
        /// SessionChargeType
        /// </summary>
        public SessionChargeType SessionChargeType { get; set; }

    }
}

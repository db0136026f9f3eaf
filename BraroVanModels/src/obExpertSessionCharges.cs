namespace BraroVan.Models
{
    public class obExpertSessionCharges
    {
        public obExpertSessionCharges()
        {
            // -1 marks price, offer price and duration as not yet filled, separate from a real
            // zero, so any use needs a -1 check first. The int -1 is converted to decimal for both
            // prices.
            OfferPrice = Price = SessionDurationSec = -1;
            Currency = Currency.None;
            SessionCommMode = SessionCommMode.None;
            SessionChargeType = SessionChargeType.None;

        }

        /// <summary>
        /// influencer standard price
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Current selected offer price
        /// </summary>
        public decimal OfferPrice { get; set; }

        /// <summary>
        /// Price currency
        /// </summary>
        public Currency Currency { get; set; }  

        /// <summary>
        /// Session Communication Mode
        /// </summary>
        public SessionCommMode SessionCommMode { get; set; }

        /// <summary>
        /// SessionChargeType
        /// </summary>
        public SessionChargeType SessionChargeType { get; set; }

        /// <summary>
        /// Used for fetching session charge
        /// </summary>
        public int SessionDurationSec { get; set; }
    }
}

namespace BraroVan.Models
{
    /// <summary>
    /// The birth and puja details of the person a reading is for, attached to the item named by
    /// RefId and RefIdType (e.g. a posted request). The details themselves are those of
    /// ShoppingPersonBasicDetails.
    /// </summary>
    public class obReadingDetails : ShoppingPersonBasicDetails
    {
        public obReadingDetails() : base()
        {
        }

        public string RefId { get; set; }

        public ReadingDetailsRefIdType RefIdType { get; set; }
    }
}

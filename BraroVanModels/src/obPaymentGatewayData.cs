using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// One payment gateway attempt for an order. It has no JsonProperty keys, so inside obOrder's
    /// "pgdl" list it serializes under full property names. It also has its own SiteId, since it
    /// does not derive from BaseModel. OrderId is a long while OrderIdToPG is a string. The *ToPG
    /// members hold what was sent to the gateway and the *ByPG members what came back.
    /// </summary>
    public class obPaymentGatewayData
    {
        public obPaymentGatewayData()
        {
            // Reference, signature and token start as empty strings, not null. The currency, bank
            // and error strings still start null.
            PaymentRefId = Signature = TokenId = string.Empty;
            PaymentGateway = PaymentGateway.None;
            PaymentModeFromPG = PaymentMode.None;
            // Each attempt starts not initiated, the same as a new obOrder, and moves on
            // independently of the order's own status.
            PaymentStatus = PaymentStatus.PaymentProcessNotInitiated;

        }
        /// <summary>
        /// OrderId
        /// </summary>
        public long OrderId { get; set; }
        /// <summary>
        /// OrderIdByApp
        /// </summary>
        public string OrderIdToPG { get; set; }

        /// <summary>
        /// PaymentGateway
        /// </summary>
        public PaymentGateway PaymentGateway { get; set; }
        /// <summary>
        /// PaymentModeFromPG
        /// </summary>
        public PaymentMode PaymentModeFromPG { get; set; }
        /// <summary>
        /// TokenId
        /// </summary>
        public string TokenId { get; set; }
        /// <summary>
        /// PaymentRefId
        /// </summary>
        public string PaymentRefId { get; set; }
        /// <summary>
        /// Signature
        /// </summary>
        public string Signature { get; set; }
        /// <summary>
        /// PaymentStatus
        /// </summary>
        public PaymentStatus PaymentStatus { get; set; }


        /// <summary>
        /// Currency
        /// </summary>
        public string CurrencyToPG { get; set; }
        /// <summary>
        /// Currency
        /// </summary>
        public string CurrencyByPG { get; set; }
        /// <summary>
        /// AmountToPG
        /// </summary>
        public decimal AmountToPG { get; set; }
        /// <summary>
        /// AmountByPG
        /// </summary>
        public decimal AmountByPG { get; set; }
        /// <summary>
        /// BankName
        /// </summary>
        public String BankName { get; set; }
        
        /// <summary>
        /// ErrorCode
        /// </summary>
        public String ErrorCode { get; set; }
       
        /// <summary>
        /// ErrorDescription
        /// </summary>
        public String ErrorDescription { get; set; }
        /// <summary>
        /// Site Id where order is being proec
        /// </summary>
        public string SiteId { get; set; }
    }
}

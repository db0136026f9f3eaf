using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;


namespace BraroVan.Models
{
    /// <summary>
    /// Only PaymentGatewayDataList has a short key ("pgdl"). The other members declared here
    /// serialize under their full names. OrderDate and PaymentDate are not nullable, so if never
    /// set they read as DateTime.MinValue.
    /// </summary>
    public class obOrder : BaseModel
    {
        public obOrder() : base()
        {
            OrderStatus = OrderStatus.None;
            // A new order starts as PaymentProcessNotInitiated, so both payment checks below read
            // false until the status moves on.
            PaymentStatus = PaymentStatus.PaymentProcessNotInitiated;
            PaymentMode = PaymentMode.None;
            // The gateway list starts empty rather than null, so attempts can be added without a
            // null check. Each attempt carries its own status, amount and currency.
            PaymentGatewayDataList = new ObservableCollection<obPaymentGatewayData>();
        }

        /// <summary>
        /// Order Id for fact
        /// </summary>
        public String OrderIdLong{ get; set; }
        /// <summary>
        /// ShoppingCartId
        /// </summary>
        public String ShoppingCartId { get; set; }
        /// <summary>
        /// UserId
        /// </summary>
        public String UserId{ get; set; }
        /// <summary>
        /// RechargeWithOrderValue
        /// </summary>
        public bool RechargeWithOrderValue { get; set; }
        /// <summary>
        /// ClientBillingAccountUpdated
        /// </summary>
        public bool ClientAccountUpdated { get; set; }
        /// <summary>
        /// PaymentModeId
        /// </summary>
        public String PaymentModeId { get; set; }
        /// <summary>
        /// PaymentModeDisplay
        /// </summary>
        public String PaymentModeDisplay { get; set; }
        /// <summary>
        /// PaymentStatus
        /// </summary>
        public PaymentStatus PaymentStatus { get; set; }
        /// <summary>
        /// PaymentStatusDisplay
        /// </summary>
        public String PaymentStatusDisplay { get; set; }
        /// <summary>
        /// OrderStatus
        /// </summary>
        public OrderStatus OrderStatus { get; set; }
        /// <summary>
        /// PaymentProcessedINR
        /// </summary>
        public decimal PaymentProcessedINR { get; set; }
        /// <summary>
        /// PaymentProcessedUSD
        /// </summary>
        public decimal PaymentProcessedUSD { get; set; }
        /// <summary>
        /// IsOrderByApp Or Not
        /// </summary>
        public bool IsOrderByApp { get; set; }
        /// <summary>
        /// InitialAccessCode
        /// </summary>
        public String InitialAccessCode { get; set; }
        /// <summary>
        /// Currency
        /// </summary>
        [Obsolete("Currency is deprecated (07052020). Use PaymentGatewayData CurrencyToPG")]
        public Currency Currency { get; set; }     
        
        /// <summary>
        /// OrderValueInINR
        /// </summary>
        public decimal OrderValueINR { get; set; }
        /// <summary>
        /// OrderValueInUSD
        /// </summary>
        public decimal OrderValueUSD { get; set; }
        /// <summary>
        /// Total ItemsValueINR
        /// </summary>
        public decimal ItemsValueINR { get; set; }
        /// <summary>
        /// Total ItemsValueUSD
        /// </summary>
        public decimal ItemsValueUSD { get; set; }
        /// <summary>
        /// Shipping Charges Total ShippingChargesINR
        /// </summary>
        public decimal ShippingChargesINR { get; set; }
        /// <summary>
        /// Shipping Charges Total ShippingChargesUSD
        /// </summary>
        public decimal ShippingChargesUSD { get; set; }
        /// <summary>
        /// Total DiscountINR
        /// </summary>
        public decimal DiscountINR { get; set; }
        /// <summary>
        /// Total DiscountUSD
        /// </summary>
        public decimal DiscountUSD { get; set; }
        /// <summary>
        /// OrderDate
        /// </summary>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// PaymentDate
        /// </summary>
        public DateTime PaymentDate { get; set; }
        /// <summary>
        /// ShoppingCartGroupId
        /// </summary>
        public String ShoppingCartGroupId { get; set; }
        /// <summary>
        /// PaymentMode
        /// </summary>
        public PaymentMode PaymentMode { get; set; }
        /// <summary>
        /// PaymentGateway
        /// </summary>
        public PaymentGateway PaymentGateway { get; set; }
        /// <summary>
        /// PaymentGatewayData
        /// </summary>
        [JsonProperty(PropertyName = "pgdl")]
        public ObservableCollection<obPaymentGatewayData> PaymentGatewayDataList { get; set; }


        #region Derived Variable Helper Function

        /// <summary>
        /// This is true for bank authorisation, payment received by DD, or funds allocated. Every
        /// other status, including PaymentProcessNotInitiated, gives false. It is wider than
        /// IsOrderPaymentSuccessfullyAllocated: an authorised payment counts as done before any
        /// funds are allocated.
        /// </summary>
        public bool IsOrderPaymentSuccessfullyDone
        {
            get
            {
                if (PaymentStatus == PaymentStatus.BankAuthorisationSuccessful)
                    return true;
                if (PaymentStatus == PaymentStatus.PaymentReceivedByDD)
                    return true;
                if (PaymentStatus == PaymentStatus.FundsAllocatedSuccessfully)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Checks and retuns if order payment successfully Allocated
        /// </summary>
        public bool IsOrderPaymentSuccessfullyAllocated
        {
            get
            {
                // Only FundsAllocatedSuccessfully counts here. Every allocated order is therefore
                // also done, but not every done order is allocated.
                if (PaymentStatus == PaymentStatus.FundsAllocatedSuccessfully)
                    return true;
                return false;

            }
        }
        #endregion

    }
}

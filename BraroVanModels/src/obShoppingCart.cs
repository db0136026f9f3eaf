/*
 * Model for one shopping cart or order line. It holds the ids, prices per currency, billing and
 * delivery data of the line. Most of its read-only properties sort the line by ItemIdType, refined
 * for ServiceId and ServiceAttributeId by InfoTypeId 1, 2 or 3. From that sorting they pick
 * display text, an item name and a thumbnail. Several properties share one image check: a URL
 * counts only when it is non-blank and contains a '.'. The derived values are computed on each
 * read from the current fields, so no call order is needed.
 */
using System;
using System.Linq;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class obShoppingCart : BaseModel
    {
        public string OrderItemId { get; set; }

        public string ClientAccountId { get; set; }
        public string ExpertAccountId { get; set; }

        public string CScreenName { get; set; }

        public string OrderIdLong { get; set; }

        public string UserId { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// Int16, so the quantity is limited to the short range. It is read by
        /// IsQuantityMoreThanOne.
        /// </summary>
        public Int16 Quantity { get; set; }

        public string ImageUrl { get; set; }
        public string EImageUrl { get; set; }
        public Currency WorkingCurrency { get; set; }

        /// <summary>
        /// Price and OfferPrice are kept next to explicit INR and USD amounts, totals and an
        /// exchange rate. No member of this class converts or adds them.
        /// </summary>
        public decimal Price { get; set; }
        public decimal OfferPrice { get; set; }
        public decimal PriceINR { get; set; }
        public decimal OfferPriceINR { get; set; }
        public decimal PriceUSD { get; set; }
        public decimal OfferPriceUSD { get; set; }
        public decimal TotalPriceINR { get; set; }
        public decimal TotalPriceUSD { get; set; }
        public decimal RechargeAmountINR { get; set; }
        public decimal RechargeAmountUSD { get; set; }
        public decimal ExchangeRateUSDToINRSingle { get; set; }
        public decimal Weight { get; set; }
        public string ItemId { get; set; }

        public string ItemName { get; set; }

        /// <summary>
        /// Defaults to None, so the null branches below run only when null is assigned explicitly,
        /// for example by a JSON null. None and null mostly give the same result, but
        /// MyReadingsItemName returns ItemName for null and null for None.
        /// </summary>
        public ShoppingCartItemIdType? ItemIdType { get; set; } = ShoppingCartItemIdType.None;

        public string RefId { get; set; }

        /// <summary>
        /// Read only by ItemIdTypeDisplay, where PostRequestId turns an unbilled ExpertIdForCCPE
        /// line into "Online Consulting".
        /// </summary>
        public ShoppingCartRefIdType? RefIdType { get; set; } = ShoppingCartRefIdType.None;

        public string BillingRefId { get; set; }

        public BillingRefType BillingRefIdType { get; set; } = BillingRefType.None;

        public decimal BillingCreditINR { get; set; }

        public decimal BillingCreditUSD { get; set; }

        public DateTime? BillingCreditDebitDate { get; set; }


        public string ScreenNameSupplier { get; set; }

        public bool IsItemBilled { get; set; }

        /// <summary>
        /// Only the values 1, 2 and 3 are tested below. 3 is treated as puja ("Online Puja"), and 1
        /// or 2 as an email or personalized reading. A null value matches no ServiceId branch.
        /// </summary>
        public byte? InfoTypeId { get; set; }

        public SessionOfferType SessionOfferType { get; set; } = SessionOfferType.None;

        public DateTime? OrderDate { get; set; }

        public long OrderId { get; set; }

        public ItemDeliveryStatus ItemDeliveryStatus { get; set; } = ItemDeliveryStatus.None;

        public ItemDeliveryMode ItemDeliveryMode { get; set; } = ItemDeliveryMode.None;
        public DateTime? ItemDeliveredOn { get; set; }
        public DateTime? ExpectedItemDeliveryOn { get; set; }

        public bool IsOrderItemExists { get; set; } = false;

        /// <summary>
        /// The only property here with an explicit JSON name; the others keep their C# names in
        /// JSON. It starts as a new obOffer, so it is not null unless null is assigned.
        /// </summary>
        [JsonProperty("pmfr")]//Promotional offer linked to Shopping cart.
        public obOffer PromotionOffer { get; set; } = new obOffer();

        /// <summary>
        /// Null when ImageUrl is null, blank or has no '.'; otherwise ImageUrl. For example, "pic"
        /// gives null and "pic.jpg" gives "pic.jpg".
        /// </summary>
        public string ThumbnailImageUrl
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ImageUrl) || ImageUrl.Contains(".") == false)
                {
                    return null;
                }
                else
                {
                    return ImageUrl;
                }
            }
        }

        /// <summary>
        /// Picks a thumbnail by item type. It first requires that at least one of ImageUrl and
        /// EImageUrl passes the dot check. For most types it then prefers EImageUrl and falls back
        /// to ImageUrl.
        /// </summary>
        public string ThumbnailImageUrlN
        {
            get
            {
                // Returns null only when both URLs fail the check; one valid URL is enough to go
                // on. With ImageUrl "x" and EImageUrl "e.png", the code continues.
                if ((string.IsNullOrWhiteSpace(this.ImageUrl) || this.ImageUrl.Contains(".") == false) && (string.IsNullOrWhiteSpace(this.EImageUrl) || this.EImageUrl.Contains(".") == false))
                {
                    return null;
                }
                if (this.ItemIdType == null)
                {
                    return null;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.None)
                {
                    return null;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE)
                {
                    // EImageUrl wins whenever it is not blank. Otherwise ImageUrl is used, for
                    // example EImageUrl "" and ImageUrl "a.png" give "a.png".
                    if (string.IsNullOrWhiteSpace(this.EImageUrl))
                    {
                        return this.ImageUrl;
                    }
                    else
                    {
                        return this.EImageUrl;
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ChatSession)
                {
                    if (string.IsNullOrWhiteSpace(this.EImageUrl))
                    {
                        return this.ImageUrl;
                    }
                    else
                    {
                        return this.EImageUrl;
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.PhoneSession)
                {
                    if (string.IsNullOrWhiteSpace(this.EImageUrl))
                    {
                        return this.ImageUrl;
                    }
                    else
                    {
                        return this.EImageUrl;
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.MailBoxId || this.ItemIdType == ShoppingCartItemIdType.MailBoxMsgId)
                {
                    if (string.IsNullOrWhiteSpace(this.EImageUrl))
                    {
                        return this.ImageUrl;
                    }
                    else
                    {
                        return this.EImageUrl;
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && (int?)this.InfoTypeId == 3)
                {
                    // Only ImageUrl is used for InfoTypeId 3; EImageUrl is not consulted.
                    return this.ImageUrl;//puja.
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && ((int?)this.InfoTypeId == 1 || (int?)this.InfoTypeId == 2))
                {
                    if (string.IsNullOrWhiteSpace(this.EImageUrl))
                    {
                        return this.ImageUrl;
                    }
                    else
                    {
                        return this.EImageUrl;
                    }
                }

                // Reached for ServiceAttributeId, for any other type, and for ServiceId when
                // InfoTypeId is null or not 1 to 3.
                return null;
            }
        }

        /// <summary>
        /// Returns null unless ImageUrl passes the dot check. Then ServiceAttributeId or ServiceId
        /// with InfoTypeId 3 gives ImageUrl, and every other case gives EImageUrl.
        /// </summary>
        public string ThumbnailImageUrlForMyReadings
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ImageUrl) || this.ImageUrl.Contains(".") == false)
                {
                    return null;
                }
                else
                {
                    if (this.ItemIdType == ShoppingCartItemIdType.ServiceAttributeId || this.ItemIdType == ShoppingCartItemIdType.ServiceId)
                    {
                        if (this.InfoTypeId != null && (int?)this.InfoTypeId == 3)
                        {
                            return this.ImageUrl;//puja.
                        }
                    }

                    // EImageUrl is returned without any check, so it can be null or blank here.
                    return this.EImageUrl;
                }
            }
        }

        /// <summary>
        /// Maps the line to a label. It returns null for None, for null, for ServiceAttributeId and
        /// for ServiceId with InfoTypeId null or outside 1 to 3.
        /// </summary>
        public string ItemIdTypeDisplay
        {
            get
            {
                if (this.ItemIdType == null)
                {
                    return null;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.None)
                {
                    return null;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE)
                {
                    // A billed line is always "Email Reading". An unbilled line is "Online
                    // Consulting" only when RefIdType is PostRequestId, and "Email Reading"
                    // otherwise.
                    if (IsItemBilled == true)
                    {
                        return "Email Reading";
                    }
                    else if (this.RefIdType == ShoppingCartRefIdType.PostRequestId)
                    {
                        return "Online Consulting";
                    }
                    else
                    {
                        return "Email Reading";
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ChatSession)
                {
                    return "Chat Session";
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.PhoneSession)
                {
                    return "Phone Session";
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.MailBoxId || this.ItemIdType == ShoppingCartItemIdType.MailBoxMsgId)
                {
                    return "Expert Hiring via Mailbox";
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && (int?)this.InfoTypeId == 3)
                {
                    return "Online Puja";
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && ((int?)this.InfoTypeId == 1 || (int?)this.InfoTypeId == 2))
                {
                    return "Email Reading";
                }

                return null;
            }
        }

        /// <summary>
        /// Session, mailbox and ExpertIdForCCPE lines show the supplier's screen name, which may be
        /// null. None gives null, and every other case, including null ItemIdType, gives ItemName.
        /// </summary>
        public string MyReadingsItemName
        {
            get
            {
                if (this.ItemIdType == null)
                {
                    return this.ItemName;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.None)
                {
                    return null;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE)
                {
                    return ScreenNameSupplier;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ChatSession)
                {
                    return ScreenNameSupplier;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.PhoneSession)
                {
                    return ScreenNameSupplier;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.MailBoxId)
                {
                    return ScreenNameSupplier;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.MailBoxMsgId)
                {
                    return ScreenNameSupplier;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && (int?)this.InfoTypeId == 3)
                {
                    return ItemName;
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ServiceId && this.InfoTypeId != null && ((int?)this.InfoTypeId == 1 || (int?)this.InfoTypeId == 2))
                {
                    // Both ServiceId branches return the same value as the fallback below.
                    return ItemName;
                }

                return this.ItemName;
            }
        }

        /// <summary>
        /// True only for ServiceAttributeId or ServiceId lines whose InfoTypeId is 1 or 2. For
        /// example, ServiceId with InfoTypeId 3 gives false.
        /// </summary>
        public bool IsServicePersonalizedReading
        {
            get
            {
                if (this.ItemIdType == ShoppingCartItemIdType.ServiceAttributeId || this.ItemIdType == ShoppingCartItemIdType.ServiceId)
                {
                    if (this.InfoTypeId != null && ((int?)this.InfoTypeId == 1 || (int?)this.InfoTypeId == 2))
                    {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// Same test as IsServicePersonalizedReading, but it also returns true for every
        /// ExpertIdForCCPE line, whatever its InfoTypeId.
        /// </summary>
        public bool IsServiceEmailReading
        {
            get
            {
                if (this.ItemIdType == ShoppingCartItemIdType.ServiceAttributeId || this.ItemIdType == ShoppingCartItemIdType.ServiceId)
                {
                    if (this.InfoTypeId != null && ((int?)this.InfoTypeId == 1 || (int?)this.InfoTypeId == 2))
                    {
                        return true;
                    }
                }
                else if (this.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Depends only on the type; InfoTypeId is not checked, so a ServiceId puja line also
        /// returns true.
        /// </summary>
        public bool IsReadingDetailsLinkVisible
        {
            get
            {
                if (this.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE || this.ItemIdType == ShoppingCartItemIdType.ServiceAttributeId || this.ItemIdType == ShoppingCartItemIdType.ServiceId)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same check as ThumbnailImageUrl, so it is true exactly when ThumbnailImageUrl
        /// is not null.
        /// </summary>
        public bool IsImageAvailable
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ImageUrl) || this.ImageUrl.Contains(".") == false)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

        }


        public bool IsScreenNameSupplierAvailable
        {
            get
            {
                // Whitespace-only names count as unavailable.
                if (string.IsNullOrWhiteSpace(this.ScreenNameSupplier))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Quantity 0, 1 or a negative value gives false; 2 or more gives true.
        /// </summary>
        public bool IsQuantityMoreThanOne
        {
            get
            {
                if (this.Quantity > 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// Returns ImageUrl under the same dot check as ThumbnailImageUrl, not any item name field.
        /// </summary>
        public string MyReadingsPageItemName
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ImageUrl) || this.ImageUrl.Contains(".") == false)
                {
                    return null;
                }
                else
                {
                    return this.ImageUrl;
                }
            }
        }

    }
}

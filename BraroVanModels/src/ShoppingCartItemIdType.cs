/*
 * Item id kinds; Email, Expert and Consult share value 1 and Service shares 6.
 */
namespace BraroVan.Models
{
    public enum ShoppingCartItemIdType
    {
        None,
        ExpertIdForCCPE,
        ChatSession,
        PhoneSession,
        MailBoxId,
        MailBoxMsgId,
        ServiceId,
        ServiceAttributeId,
        Unknown,
        Question,
        Email = ExpertIdForCCPE,
        Expert = ExpertIdForCCPE,
        Service = ServiceId,
        /// <summary>
        /// Question + 4 is 13, so 10 to 12 go unused and AddFunds is 14.
        /// </summary>
        Product = Question + 4,
        AddFunds,
        firstsorder,
        categorywise,
        iWishOrder,
        iAdOrder,
        DocumentPurchase,
        SessionListingPurchase,
        MemberReferralSubscription,
        CCPSession,
        Consult = ExpertIdForCCPE,
        /// <summary>
        /// CCPSession + 2 is 24, skipping 23; ExpertOfferPriceForService is 25.
        /// </summary>
        MBMessage = CCPSession + 2,
        ExpertOfferPriceForService
    }
}

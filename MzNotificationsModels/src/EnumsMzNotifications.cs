/*
 * Enumerations used by the models for SMS headers and templates, content fetching, child email
 * transfer state, and item, content and broad notification kinds.
 */
namespace MzNotificationsModels
{
    public enum DLTHeader
    {
        None = 0,
        OBDELIX = 1,

        DORDANO = 2
    }
    /// <summary>
    /// Backed by long because each value exceeds Int32.MaxValue (2,147,483,647).
    /// </summary>
    public enum DLTTemplate : long
    { 
        None = 0,
        UmGetServicePuja = 1007851588901241265,
        UmVerifyCode = 1007111628713450108, 

        MzVerifyCode = 1007383493660614641

    }



    public enum ContentFetchingReqd
    {
        None=0,
        Required = 1,
        NotRequired =  2
    }




    /// <summary>
    /// Members without explicit values count up from 0, so Transferred is 1 and Unsuccesful is 3.
    /// Reordering the members shifts these numbers.
    /// </summary>
    public enum ChildNotificationEmailTransferStatus
    {
        None ,
        Transferred ,
        InitiatedTransfer,
        Unsuccesful 
    }

    public enum EmailItemIdType
    {
        None ,
        ExpertId ,
        PersonalisedReading ,
        Puja 
    }

    

    public enum EmailContentRefType
    {
        None,
        ExpertId,
        OrderItemId
    }
    public enum BroadNotificationTypeEnum
    {
        None,
        SignUp,
        SignIn,
        MailBox,
        PostRequest,
        ShoppingCart,
        Order,
        OrderItem
        
    }
    
}

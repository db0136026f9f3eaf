/*
 * Email status events, numbered implicitly from None at 0 to InitiateSending at 9.
 */
namespace MzNotificationsModels
{
    public enum EmailStatusEventType
    { 

        None,
        Send,
        Reject,
        Delivery,
        Bounce,
        Complaint,
        Open,
        Click,
        RenderingFailure,
        InitiateSending,

    }


    
}

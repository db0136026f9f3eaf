/*
 * Operator reply for one phone number: transaction id plus error code and error text, all null
 * until set.
 */
namespace MzNotificationsModels
{
    public class obSMSOperatorResponse : BaseModel
    {
        public obSMSOperatorResponse()
        {

        }

        public string PhoneNoWoPlus {get; set;}

        public string TransId {get; set;}

        public string ErrorCode { get; set; }

        public string ErrorMsg { get; set; }
    }
}

/*
 * Twenty-two result codes numbered 0 to 21 with no aliases, so Success, OK, Ok and SUCCESS are
 * four different values.
 */
namespace BraroVan.Models
{
    public enum ReturnStatus
    {
        None,
        Success,
        Passed,
        Successful,
        OK,
        Exist,
        Successfull,
        UnSuccessfull,
        SUCCESS,
        WarningObjectStatus,
        Duplicate,
        Error,
        SuccS,
        Unsuccessful,
        ErrorOccurred,
        Failure,
        Failed,
        Exception,
        ResponseFromCMMsngrInfoMissing,
        NotFound,
        Ok,
        ConnectionError
    }
}

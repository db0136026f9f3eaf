/*
 * Names which activity to stop; None is 0 and is the default.
 */
namespace BraroVan.MyModels
{
    public enum StopActivityEnum
    {
        None = 0,
        IncomingCallActivity=1
    }
}

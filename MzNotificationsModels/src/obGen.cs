/*
 * Base model plus a flag that says whether more data exists, false by default.
 */
namespace MzNotificationsModels
{
    public class obGen : BaseModel
    {
        public bool IsMoreDataExist { get; set; }
    }
}

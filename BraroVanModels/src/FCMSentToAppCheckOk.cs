/*
 * Its single value, None, equals 0 and is the default.
 */
namespace BraroVan.Models
{
    public enum FCMSentToAppCheckOk
    {
        None
    }
}

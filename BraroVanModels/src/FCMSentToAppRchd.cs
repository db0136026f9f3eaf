/*
 * One-member enum. None is 0, so any unset value is None.
 */
namespace BraroVan.Models
{
    public enum FCMSentToAppRchd
    {
        None
    }
}

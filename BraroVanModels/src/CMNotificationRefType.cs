/*
 * One-member enum. None, at 0, is its only value.
 */
namespace BraroVan.Models
{
    public enum CMNotificationRefType
    {
        None
    }
}

/*
 * One value, None, equal to 0 and used as the default.
 */
namespace BraroVan.Models
{
    public enum NotificationType
    {
        None
    }
}

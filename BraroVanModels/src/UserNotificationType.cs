/*
 * One member, None (0); any other number has no name.
 */
namespace BraroVan.Models
{
    public enum UserNotificationType
    {
        None
    }
}

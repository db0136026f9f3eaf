/*
 * Holds only None, which is 0 and therefore the default.
 */
namespace BraroVan.Models
{
    public enum MailBoxNotification
    {
        None
    }
}

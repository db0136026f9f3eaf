/*
 * Delete is 0, so an unset MailBoxAction value means Delete.
 */
namespace BraroVan.Models
{
    public enum MailBoxAction
    {
        Delete,
        Unread,
        Read,
        Spam
    }
}

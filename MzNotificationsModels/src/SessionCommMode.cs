/*
 * Session channel, numbered implicitly: None 0, Chat 1, Phone 2.
 */
namespace MzNotificationsModels
{
    public enum SessionCommMode
    {
        None,
        Chat,
        Phone
    }
}

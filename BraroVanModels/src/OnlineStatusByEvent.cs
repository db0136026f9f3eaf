/*
 * Numbered by order: None 0, UserLoggedOut 1, Login 2, AppOpen 3.
 */
namespace BraroVan.Models
{
    public enum OnlineStatusByEvent
    {
        None,
        UserLoggedOut,
        Login,
        AppOpen
    }
}

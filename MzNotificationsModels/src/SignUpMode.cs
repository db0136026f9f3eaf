/*
 * Sign-up source, numbered implicitly: None 0, WebSite 1, App 2.
 */
namespace MzNotificationsModels
{
    public enum SignUpMode
    {
        None,
        WebSite,
        App
    }
}

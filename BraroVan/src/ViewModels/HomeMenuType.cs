/*
 * Names home menu destinations; line breaks within the enum do not affect numbering, so MyReadings
 * is 11.
 */
namespace BraroVan.ViewModels
{
    public enum HomeMenuType { Home, Experts, MailBox, Pujas, Events, Notifications, ClientBilling, ShowMBThreadMsgsSettings,
    ShoppingCart,
    PostRequest,
    PostedRequests,

    MyReadings
    }
}

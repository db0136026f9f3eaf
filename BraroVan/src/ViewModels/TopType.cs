/*
 * Uses the same seven names, in the same order, as the first seven HomeMenuType members, so their
 * values match from 0 to 6.
 */
namespace BraroVan.ViewModels
{
    public enum TopType { Home, Experts, MailBox, Pujas, Events, Notifications, ClientBilling }
}

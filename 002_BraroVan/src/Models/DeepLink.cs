namespace BraroVan.Models
{
    public enum DeepLink
    {
        Messages,
        ExpertEarnings,
        MailBox,
        ThreadMessages,
        HomeScreen
    }
}

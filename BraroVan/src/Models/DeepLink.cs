namespace BraroVan.Models
{
    public enum DeepLink
    {
        Messages,
        ExpertEarnings,
        HomeScreen,
        // The mailbox's links (a thread's link carries no thread id the app reads) open Messages.
        MailBox = Messages,
        ThreadMessages = Messages
    }
}

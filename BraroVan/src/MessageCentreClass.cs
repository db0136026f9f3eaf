namespace BraroVan
{
    /// <summary>
    /// Sender type of the app's MessagingCenter messages (keys in MessagingKeys).
    /// </summary>
    public class MessageCentreClass
    {
        public MessageCentreClass()
        {
        }
    }
}

namespace BraroVan.Models
{
    /// <summary>
    /// The service an availability change is for. Chat and phone are each named three ways by the pages (the older
    /// one sends 1 for chat and 2 for phone), so those names share one value.
    /// </summary>
    public enum AvailabilityStatusFor
    {
        ForMessaging = 1,
        ForPhone = 2,
        CHAT = ForMessaging,
        PHONE = ForPhone,
        Chat = ForMessaging,
        Call = ForPhone
    }
}

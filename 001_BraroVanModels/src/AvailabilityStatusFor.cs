namespace BraroVan.Models
{
    public enum AvailabilityStatusFor
    {
        ForMessaging,
        ForPhone,
        CHAT,
        PHONE,
        Chat,
        Call
    }
}

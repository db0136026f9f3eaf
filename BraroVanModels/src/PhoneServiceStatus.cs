/*
 * Three statuses numbered 0 to 2; OnlineAndAvailableForService is the default.
 */
namespace BraroVan.Models
{
    public enum PhoneServiceStatus
    {
        OnlineAndAvailableForService,
        Available,
        TemporarilyUnAvailable
    }
}

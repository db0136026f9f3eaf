/*
 * One member, Success, value 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum ReturnStatusAvailabilityChange
    {
        Success
    }
}

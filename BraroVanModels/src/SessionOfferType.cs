/*
 * None is 0 and the default; Unknown is 1.
 */
namespace BraroVan.Models
{
    public enum SessionOfferType
    {
        None,
        Unknown
    }
}

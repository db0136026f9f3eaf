/*
 * Just None, numbered 0, so it is also the default.
 */
namespace BraroVan.Models
{
    public enum OfferType
    {
        None
    }
}

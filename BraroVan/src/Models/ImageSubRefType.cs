/*
 * Single member HomePageBanner, value 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum ImageSubRefType
    {
        HomePageBanner
    }
}

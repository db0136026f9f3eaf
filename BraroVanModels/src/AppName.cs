/*
 * One-member enum. CalvefenMZ is 0, which is also its default value.
 */
namespace BraroVan.Models
{
    public enum AppName
    {
        CalvefenMZ
    }
}

/*
 * Email is set explicitly to 1, so no member is numbered 0.
 */
namespace BraroVan.Models
{
    public enum InfoType
    {
        Email = 1
    }
}

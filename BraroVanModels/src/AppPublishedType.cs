/*
 * One-member enum whose only value, None, is 0.
 */
namespace BraroVan.Models
{
    public enum AppPublishedType
    {
        None
    }
}

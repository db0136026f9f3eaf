/*
 * Only None exists, numbered 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum FCMUpdatedByApp
    {
        None
    }
}

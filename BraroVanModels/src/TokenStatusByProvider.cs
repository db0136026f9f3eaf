/*
 * Only None (0); a default-initialised field already holds it.
 */
namespace BraroVan.Models
{
    public enum TokenStatusByProvider
    {
        None
    }
}

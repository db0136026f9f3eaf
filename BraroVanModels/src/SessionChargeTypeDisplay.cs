/*
 * Holds only None (0), the value every unset field has.
 */
namespace BraroVan.Models
{
    public enum SessionChargeTypeDisplay
    {
        None
    }
}

/*
 * Holds only None, value 0, the default of the type.
 */
namespace BraroVan.Models
{
    public enum WpiUrlType
    {
        None
    }
}

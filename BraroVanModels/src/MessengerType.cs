/*
 * Single-member enum. None is 0, also the default value.
 */
namespace BraroVan.Models
{
    public enum MessengerType
    {
        None
    }
}

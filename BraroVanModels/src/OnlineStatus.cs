/*
 * Single-member enum. None is 0 and is the default.
 */
namespace BraroVan.Models
{
    public enum OnlineStatus
    {
        None
    }
}

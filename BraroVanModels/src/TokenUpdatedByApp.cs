/*
 * Just None, value 0, which is what unset fields hold.
 */
namespace BraroVan.Models
{
    public enum TokenUpdatedByApp
    {
        None
    }
}

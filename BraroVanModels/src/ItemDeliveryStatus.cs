/*
 * None 0, Completed 1, NotDelivered 2. The default is None.
 */
namespace BraroVan.Models
{
    public enum ItemDeliveryStatus
    {
        None,
        Completed,
        NotDelivered
    }
}

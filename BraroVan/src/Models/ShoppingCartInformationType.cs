/*
 * The values are explicit, Email 1 and PujaRequest 3, so 0 and 2 name no member.
 */
namespace BraroVan.Models
{
    public enum ShoppingCartInformationType
    {
        PujaRequest = 3,
        Email = 1
    }
}

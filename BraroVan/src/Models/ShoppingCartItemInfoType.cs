/*
 * Expert is set explicitly to 1, so 0 names no member.
 */
namespace BraroVan.Models
{
    public enum ShoppingCartItemInfoType
    {
        Expert = 1
    }
}

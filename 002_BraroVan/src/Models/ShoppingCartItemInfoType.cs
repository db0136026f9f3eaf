namespace BraroVan.Models
{
    public enum ShoppingCartItemInfoType
    {
        Expert
    }
}

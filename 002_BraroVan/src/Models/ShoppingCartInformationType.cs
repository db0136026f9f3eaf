namespace BraroVan.Models
{
    public enum ShoppingCartInformationType
    {
        PujaRequest,
        Email
    }
}

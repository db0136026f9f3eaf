
/*
 * Exception categories: unauthorized access or an invalid client.
 */
namespace BraroVan.Helpers
{
    public enum MyExceptionType
    {
        UnauthorizedAccess,
        InvalidClient
    }
}

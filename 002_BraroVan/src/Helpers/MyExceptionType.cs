using static BraroVan.Helpers.MyException;

namespace BraroVan.Helpers
{
    public enum MyExceptionType
    {
        UnauthorizedAccess,
        InvalidClient
    }
}

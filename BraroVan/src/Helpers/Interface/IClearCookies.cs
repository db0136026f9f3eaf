/*
 * Platform hook that clears all cookies.
 */
namespace BraroVan.Helpers.Interface
{
    public interface IClearCookies
    {
        void ClearAllCookies();
    }
}

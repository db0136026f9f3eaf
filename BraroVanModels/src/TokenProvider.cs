/*
 * None is 0 and the default; FCM is 1, Mz 2.
 */
namespace BraroVan.Models
{
    public enum TokenProvider
    {
        None,
        FCM,
        Mz
    }
}

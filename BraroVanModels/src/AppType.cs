/*
 * Platform kinds: Ios is 0 and the default, and Android is 1.
 */
namespace BraroVan.Models
{
    public enum AppType
    {
        Ios,
        Android
    }
}

/*
 * One-member enum. ZennoLinGlobal is 0 and is also the default.
 */
namespace BraroVan.Models
{
    public enum AppModuleType
    {
        ZennoLinGlobal
    }
}

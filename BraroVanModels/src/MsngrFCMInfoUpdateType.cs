/*
 * Only None is declared, numbered 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum MsngrFCMInfoUpdateType
    {
        None
    }
}

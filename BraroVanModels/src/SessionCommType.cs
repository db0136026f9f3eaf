/*
 * Only None (0) exists; other numbers stored here have no name.
 */
namespace BraroVan.Models
{
    public enum SessionCommType
    {
        None
    }
}

/*
 * Image reference kinds, numbered from 0: Messenger 0, Home 1.
 */
namespace BraroVan.Models
{
    public enum ImageRefType
    {
        Messenger,
        Home
    }
}

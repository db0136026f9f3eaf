/*
 * Four search item kinds, numbered 0 to 3; Category is 0.
 */
namespace BraroVan.Models
{
    public enum SearchItemType
    {
        Category,
        All,
        InnerCategory,
        Post
    }
}

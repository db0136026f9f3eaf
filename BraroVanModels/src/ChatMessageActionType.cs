/*
 * Holds just None, which is 0 and the default.
 */
namespace BraroVan.Models
{
    public enum ChatMessageActionType
    {
        None
    }
}

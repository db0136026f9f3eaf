/*
 * Only None is declared, so any default value is None, which is 0.
 */
namespace BraroVan.Models
{
    public enum ChatMessageStatus
    {
        None
    }
}

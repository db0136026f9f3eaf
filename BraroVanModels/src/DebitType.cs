/*
 * Numbered by order from None at 0 to ChatSession at 4. Reordering the members changes their
 * values.
 */
namespace BraroVan.Models
{
    public enum DebitType
    {
        None,
        BySessions,
        OrderPayment,
        Session,
        ChatSession
    }
}

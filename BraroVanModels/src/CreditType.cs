/*
 * Numbered by position: None 0, BySessions 1, Session 2, ChatSession 3.
 */
namespace BraroVan.Models
{
    public enum CreditType
    {
        None,
        BySessions,
        Session,
        ChatSession
    }
}

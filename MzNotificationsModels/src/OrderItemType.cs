/*
 * Kinds of order item, numbered implicitly from None at 0 through Chat 1 to Puja 5.
 */
namespace MzNotificationsModels
{
    public enum OrderItemType
    {
        None,
        Chat, Phone, EmailReading, AskQuestionsByEmail, Puja
    }
}

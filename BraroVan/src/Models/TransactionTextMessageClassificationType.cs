/*
 * An enum with one value, MessageFormItem, which has the value 0.
 */
namespace BraroVan.Models
{
    public enum TransactionTextMessageClassificationType
    {
        MessageFormItem
    }
}

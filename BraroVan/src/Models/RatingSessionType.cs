/*
 * Three rated session kinds, numbered 0 to 2 in declared order.
 */
namespace BraroVan.Models
{
    public enum RatingSessionType
    {
        Chat,
        Phone,
        PhoneCallSession
    }
}

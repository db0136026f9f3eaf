/*
 * Rating reference kinds, numbered from 0: ActionOnFile 0, Session 1.
 */
namespace BraroVan.Models
{
    public enum RatingRefType
    {
        ActionOnFile,
        Session
    }
}

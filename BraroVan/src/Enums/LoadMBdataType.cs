/*
 * Which data set to load: none, new or old.
 */
namespace BraroVan.Enums
{
    public enum LoadMBdataType
    {
        None,
        New,
        Old
    }
}

/*
 * Names four list load modes, numbered 0 to 3: OnLoad, New, Old and More.
 */
namespace BraroVan.ViewModels.Experts
{
    public enum LoadDataTypeLocal
    {
        OnLoad,
        New,
        Old,
        More
    }
}

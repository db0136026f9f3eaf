/*
 * None 0, INR 1, USD 2, Unknown 3. None and Unknown are distinct values.
 */
namespace BraroVan.Models
{
    public enum Currency
    {
        None,
        INR,
        USD,
        Unknown
    }
}

/*
 * Four periods numbered 0 to 3; Daily is the default.
 */
namespace BraroVan.Models
{
    public enum SunSignForecastType
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}

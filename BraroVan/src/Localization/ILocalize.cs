/*
 * Declares a single lookup that returns the current CultureInfo.
 */
using System.Globalization;

namespace BraroVan.Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}

using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Util;
using BraroVan.Localization;

[assembly: Xamarin.Forms.Dependency(typeof(ZensaTor.Localization.Localize))]
namespace ZensaTor.Localization
{
    public class Localize : ILocalize
    {
        /// <summary>
        /// The device locale name is passed to CultureInfo as built; a name .NET does not know
        /// falls back to the language alone, then to the invariant culture.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            var androidLocale = Java.Util.Locale.Default;
            var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns pt_BR into pt-BR
            try
            {
                return new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                try { return new CultureInfo(netLanguage.Split('-')[0]); }
                catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
            }
        }
    }
}

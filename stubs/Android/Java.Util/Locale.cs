// Stand-in for Java.Util.Locale: the device's default locale, taken from the process culture and written the Java way
// ("en_US").
using System.Globalization;

namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        readonly string name;

        Locale(string name)
        {
            this.name = name;
        }

        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentCulture;
                var name = string.IsNullOrEmpty(culture.Name) ? "en-US" : culture.Name;
                return new Locale(name.Replace('-', '_'));
            }
        }

        public override string ToString() => name;
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound count is zero or one (the singular wording of a cart). Null or text that
    /// is not a number gives false.
    /// </summary>
    public class EqualToOneOrZeroToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number,
                CultureInfo.InvariantCulture, out var number) && (number == 0 || number == 1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound number is zero (an empty cart, no items, a nil amount). Null or text
    /// that is not a number gives false.
    /// </summary>
    public class EqualToZeroToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number,
                CultureInfo.InvariantCulture, out var number) && number == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

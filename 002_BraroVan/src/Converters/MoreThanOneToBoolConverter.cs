using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound number is above one (more than one item, a quantity of two or more).
    /// Null or text that is not a number gives false.
    /// </summary>
    public class MoreThanOneToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number,
                CultureInfo.InvariantCulture, out var number) && number > 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// Hides the view when the value is null, blank or a negative number (e.g. a state code that
    /// was never chosen); any other value shows it.
    /// </summary>
    public class InverseNullOrNegativeToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(System.Convert.ToString(value, CultureInfo.InvariantCulture)))
            {
                return false;
            }
            return !(NumberToBoolConverter.TryReadNumber(value, out var number) && number < 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// Visible (true) when a date is set: not null and not the empty DateTime.MinValue that a
    /// missing date reads as.
    /// </summary>
    public class DateToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date && date > DateTime.MinValue
                || value is DateTimeOffset dateOffset && dateOffset > DateTimeOffset.MinValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Shows a view only while a bound date is missing, by negating the result of
 * DateToIsVisibleConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// The opposite of DateToIsVisibleConverter: visible while no date is set ("Not Set").
    /// </summary>
    public class DateToIsVisibleInverseConverter : IValueConverter
    {
        readonly DateToIsVisibleConverter dateToIsVisible = new DateToIsVisibleConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, a value that is not a date, and DateTime.MinValue all give true here, since
            // the wrapped converter returns false for each of them.
            return !(bool)dateToIsVisible.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// A date as the pages show it, e.g. "05 Mar 2021", in the device's time zone when the value
    /// is UTC. No date (null) gives empty text, and text is shown as it is.
    /// </summary>
    public class DateFormatConverter : IValueConverter
    {
        /// <summary>
        /// The .NET format the date is written with.
        /// </summary>
        protected virtual string Format => "dd MMM yyyy";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DateTime date:
                    return (date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date).ToString(Format, culture);
                case DateTimeOffset dateOffset:
                    return dateOffset.ToLocalTime().ToString(Format, culture);
                case string text:
                    return text;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// A colour held as text ("#808080", as HomeMenuViewModel keeps the bottom-menu colours) gives
    /// that Color; empty or unreadable text gives Color.Default.
    /// </summary>
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Color color)
            {
                return color;
            }
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
            {
                return Color.Default;
            }
            try
            {
                return new ColorTypeConverter().ConvertFromInvariantString(text.Trim());
            }
            catch (InvalidOperationException)
            {
                return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? color.ToHex() : null;
        }
    }
}

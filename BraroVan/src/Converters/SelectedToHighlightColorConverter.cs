using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// Row background of the pay-mode and bank lists: a selected row (true) gets the light grey
    /// the lists use for selection (#F7F7F7), any other row stays transparent.
    /// </summary>
    public class SelectedToHighlightColorConverter : IValueConverter
    {
        static readonly Color HighlightColor = Color.FromHex("#F7F7F7");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool selected && selected ? HighlightColor : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color && color == HighlightColor;
        }
    }
}

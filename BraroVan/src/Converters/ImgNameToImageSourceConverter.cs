using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// The name of an image that ships with the app (e.g. a country flag "IN.png") gives the
    /// image source that loads it from the app's resources; no name gives no image.
    /// </summary>
    public class ImgNameToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var name = value as string;
            return string.IsNullOrWhiteSpace(name) ? null : ImageSource.FromFile(name.Trim());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as FileImageSource)?.File;
        }
    }
}

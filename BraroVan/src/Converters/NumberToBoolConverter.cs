using System;
using System.Globalization;
using Xamarin.Forms;

namespace BraroVan.Converters
{
    /// <summary>
    /// Common part of the converters that test a bound number (a count, an amount, a number held
    /// as text): null or text that is not a number gives false, any number gives IsTrueFor(number).
    /// </summary>
    public abstract class NumberToBoolConverter : IValueConverter
    {
        protected abstract bool IsTrueFor(decimal number);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TryReadNumber(value, out var number) && IsTrueFor(number);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads numbers of any type and numbers written as text ("12", "-1.5").
        /// </summary>
        internal static bool TryReadNumber(object value, out decimal number)
        {
            return decimal.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Number,
                CultureInfo.InvariantCulture, out number);
        }
    }
}

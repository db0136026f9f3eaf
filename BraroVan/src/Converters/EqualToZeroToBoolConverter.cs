namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound number is zero (an empty cart, no items, a nil amount).
    /// </summary>
    public class EqualToZeroToBoolConverter : NumberToBoolConverter
    {
        protected override bool IsTrueFor(decimal number) => number == 0;
    }
}

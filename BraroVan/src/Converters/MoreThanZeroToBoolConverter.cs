namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound number (a count, an amount) is above zero.
    /// </summary>
    public class MoreThanZeroToBoolConverter : NumberToBoolConverter
    {
        protected override bool IsTrueFor(decimal number) => number > 0;
    }
}

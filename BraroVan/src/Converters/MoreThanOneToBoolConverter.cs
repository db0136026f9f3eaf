namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound number is above one (more than one item, a quantity of two or more).
    /// </summary>
    public class MoreThanOneToBoolConverter : NumberToBoolConverter
    {
        protected override bool IsTrueFor(decimal number) => number > 1;
    }
}

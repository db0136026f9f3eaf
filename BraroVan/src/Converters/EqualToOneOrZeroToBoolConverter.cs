namespace BraroVan.Converters
{
    /// <summary>
    /// true when the bound count is zero or one (the singular wording of a cart).
    /// </summary>
    public class EqualToOneOrZeroToBoolConverter : NumberToBoolConverter
    {
        protected override bool IsTrueFor(decimal number) => number == 0 || number == 1;
    }
}

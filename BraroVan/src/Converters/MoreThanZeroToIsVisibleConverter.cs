namespace BraroVan.Converters
{
    /// <summary>
    /// The chat pages' name for MoreThanZeroToBoolConverter: visible when the number (free minutes)
    /// is above zero.
    /// </summary>
    public class MoreThanZeroToIsVisibleConverter : MoreThanZeroToBoolConverter
    {
    }
}

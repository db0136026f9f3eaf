namespace BraroVan.Converters
{
    /// <summary>
    /// The expert pages' name for InverseBooleanConverter (they register it under both keys).
    /// </summary>
    public class BooleanInverter : InverseBooleanConverter
    {
    }
}

namespace BraroVan.Converters
{
    /// <summary>
    /// The time of a date on the 12-hour clock, e.g. "09:07 PM" (shown under the date).
    /// </summary>
    public class DateToTimeAmPmConverter : DateFormatConverter
    {
        protected override string Format => "hh:mm tt";
    }
}

namespace BraroVan.Converters
{
    /// <summary>
    /// The time of a date on the 24-hour clock, e.g. "21:07" (the start and end of a session).
    /// </summary>
    public class DateToTimeConverter : DateFormatConverter
    {
        protected override string Format => "HH:mm";
    }
}

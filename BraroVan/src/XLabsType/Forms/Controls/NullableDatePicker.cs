using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Date picker of the profile form's date of birth; the page sets Date from the member's
    /// date of birth, or the earliest date allowed when there is none.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
    }
}

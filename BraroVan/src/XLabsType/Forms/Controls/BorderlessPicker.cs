using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Picker that the platform draws without its background.
    /// </summary>
    public class BorderlessPicker : Picker
    {
    }
}

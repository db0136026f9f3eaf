using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// SearchBar that the platform draws without the underline of its text field.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
    }
}

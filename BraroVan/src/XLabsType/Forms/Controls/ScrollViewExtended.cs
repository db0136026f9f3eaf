using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// ScrollView that the platform shows without scroll bars (the home page's sun-sign strip).
    /// </summary>
    public class ScrollViewExtended : ScrollView
    {
    }
}

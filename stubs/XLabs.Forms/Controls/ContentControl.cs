// Stand-in for XLabs.Forms.Controls.ContentControl of the XLabs.Forms package (not served here).
// The pages give it a BindingContext and a ControlTemplate, both of which a ContentView has.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// A view that shows whatever its ControlTemplate (or Content) builds for its BindingContext.
    /// </summary>
    public class ContentControl : ContentView
    {
    }
}

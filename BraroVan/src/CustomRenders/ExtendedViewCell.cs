using Xamarin.Forms;

namespace BraroVan.CustomRenders
{
    /// <summary>
    /// Table row of the contact page (Call.xaml), drawn by the platform's cell renderer.
    /// </summary>
    public class ExtendedViewCell : ViewCell
    {
    }
}

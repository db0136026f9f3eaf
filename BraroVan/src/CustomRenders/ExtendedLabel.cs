using Xamarin.Forms;

namespace BraroVan.CustomRenders
{
    /// <summary>
    /// Label of the contact page (Call.xaml), drawn by the platform's label renderer.
    /// </summary>
    public class ExtendedLabel : Label
    {
    }
}

using Xamarin.Forms;

namespace BraroVan.CustomRenders
{
    /// <summary>
    /// Button of the contact page (Call.xaml), drawn by the platform's button renderer.
    /// </summary>
    public class ExtendedButton : Button
    {
    }
}

using Xamarin.Forms;

namespace BraroVan.CustomRenders
{
    /// <summary>
    /// ScrollView of the contact page (Call.xaml), drawn by the platform's scroll-view renderer.
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {
    }
}

/*
 * Code-behind for a compiled XAML page whose constructor only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderReadingDetailsPage : OrderReadingDetailsPageXaml
    {
		public OrderReadingDetailsPage()
		{
			InitializeComponent();
		}
    }
}

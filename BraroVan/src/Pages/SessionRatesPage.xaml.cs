/*
 * Code-behind for a build-time-compiled XAML page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SessionRatesPage : SessionRatesPageXaml
	{
		public SessionRatesPage()
		{
			// Builds the XAML-declared controls; they are unavailable before this call.
			InitializeComponent();
		}
	}
}

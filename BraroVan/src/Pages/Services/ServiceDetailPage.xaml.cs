/*
 * Page code-behind that loads its XAML layout and hides the navigation bar on UWP only.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BraroVan.Pages.Services
{
	public partial class ServiceDetailPage : ServiceDetailPageXaml
	{
		public ServiceDetailPage()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Checked on every appearance, not only the first.
			if (Device.RuntimePlatform == "UWP")
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
		}
	}
}

/*
 * Declares a compiled-XAML page whose base is, through an empty abstract class, a content page
 * tied to the order-details view model.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderDetailsPendingFailedPage : OrderDetailsPendingFailedPageXaml
	{
		public OrderDetailsPendingFailedPage()
		{
			// Builds the controls declared in XAML, so it must run before any named element is
			// used.
			InitializeComponent();
		}
	}

	public abstract class OrderDetailsPendingFailedPageXaml : ModelBoundContentPage< OrderDetailsPendingFailedViewModel>
	{
	}
}

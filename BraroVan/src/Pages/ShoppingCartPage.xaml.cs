/*
 * Cart page code-behind that builds the compiled XAML and hands each tapped cart entry to the view
 * model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Models;

namespace BraroVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShoppingCartPage : ShoppingCartPageXaml
	{
		public ShoppingCartPage()
		{
			InitializeComponent();
		}

		void fab_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// The direct cast throws if the list holds any other item type.
			var item = (obShoppingCart)e.Item;
			ViewModel.GoToCartItemPage(item);
		}
	}
}

/*
 * Opens a puja list page, without animation, for the tapped category, binding it to a view model
 * built from that category and this page's navigation stack.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Pujas
{
    public partial class PujaCategoryListPage : PujaCategoryListPageXaml
    {
        public PujaCategoryListPage()
        {
            InitializeComponent();
        }

        async void OnListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast throws InvalidCastException if the tapped item is not a Category.
            var item = (Models.Category)e.Item;

            await Navigation.PushAsync(new PujaListPage()
            {
                BindingContext = new PujasListViewModel(Navigation, item) { Navigation = Navigation }
            }
                , animated: false);
 
        }
    }
}

/*
 * Loads more orders while scrolling: once InitializeComponent has created the list, its
 * ItemAppearing handler runs the view model's load command whenever the last item of the bound
 * list appears.
 */
using System.Collections;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using BraroVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrdersPage : MyOrdersPageXaml
    {
        public MyOrdersPage()
        {
            InitializeComponent();

            fab.ItemAppearing += InfiniteListView_ItemAppearing;
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Returns when the items source is not an IList, since indexing needs one.
            if (!(((ListView)sender).ItemsSource is IList items)) return;

            if (e.Item == items[items.Count - 1])
            {
                ViewModel.LoadOrdersCommand.Execute(null);
            }
        }
    }

    public abstract class MyOrdersPageXaml : ModelBoundContentPage<MyOrdersViewModel>
    {
    }
}

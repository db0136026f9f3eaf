/*
 * Code-behind for a compiled XAML view that inherits NonPersistentSelectedItemListView and only
 * loads its markup.
 */
using BraroVan.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Views;

namespace BraroVan.Views.PostRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPostedRequestsView : NonPersistentSelectedItemListView
    {
        public MyPostedRequestsView()
        {
            // Builds the controls declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}

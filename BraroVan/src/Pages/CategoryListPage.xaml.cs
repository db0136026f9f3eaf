/*
 * Code-behind of the category list page. It builds the XAML and passes each tapped category to the
 * view model's command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryListPage : CategoryListPageXaml
    {
        public CategoryListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tapped category opens its experts (CategoryListViewModel.RedirectToExpertsCommand).
        /// </summary>
        void OnCategoryTapped(object sender, ItemTappedEventArgs e)
        {
            // A tap that has no item is ignored, so the command never receives null.
            if (e.Item != null)
            {
                ViewModel.RedirectToExpertsCommand.Execute(e.Item);
            }
        }
    }
}

/*
 * Code-behind for the page that lists search results within one category.
 */
using BraroVan.Models;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
	/// <summary>
	/// This non-generic base lets the XAML page derive from the generic ModelBoundContentPage.
	/// </summary>
	public abstract class SearchResultsByCategoryPageXaml : ModelBoundContentPage<SearchResultsByCategoryViewModel> { }

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SearchResultsByCategoryPage : SearchResultsByCategoryPageXaml
	{
		public SearchResultsByCategoryPage()
		{
			InitializeComponent();
		}
	}
}

using BraroVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
	/// <summary>
	/// A ListView of search results whose cells carry a Button bound to a command of the hosting page.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MySearchView : NonPersistentSelectedItemListView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MySearchView"/> class.
		/// </summary>
		public MySearchView()
		{
			// Builds the template; each row's button calls the list BindingContext's command with
			// that row's item.
			InitializeComponent();
		}
	}
}

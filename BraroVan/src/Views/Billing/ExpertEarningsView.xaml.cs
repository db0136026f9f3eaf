/*
 * Code-behind that builds this view from its XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Billing
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpertEarningsView : NonPersistentSelectedItemListView
	{
		public ExpertEarningsView()
		{
			// Creates the XAML-declared elements, so it must run before they are used.
			InitializeComponent();
		}
	}
}

/*
 * Code-behind for a XAML-defined view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Call
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConfirmPhoneNoView : NonPersistentSelectedItemListView
	{
		public ConfirmPhoneNoView ()
		{
			// Builds the XAML-declared elements; they are unavailable until this runs.
			InitializeComponent ();
		}
	}
}

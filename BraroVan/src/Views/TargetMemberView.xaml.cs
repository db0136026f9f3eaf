/*
 * Code-behind for a content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TargetMemberView : ContentView
	{
		public TargetMemberView ()
		{
			// Builds the controls declared in the paired XAML; without this call the view shows
			// nothing.
			InitializeComponent ();
		}
	}
}

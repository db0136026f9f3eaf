/*
 * Xamarin.Forms page whose only logic, on each appearance, sets
 * AppObject.IAmBackFromPGWoActivityDestroy when AppObject.IAmGoingToPG is already true.
 */
using BraroVan.Statics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayModeV1Page : PayModeV1PageXaml
    {
		public PayModeV1Page()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			// Neither flag is cleared here; this page only ever sets the second one to true.
			if(AppObject.IAmGoingToPG)
			{
				AppObject.IAmBackFromPGWoActivityDestroy = true;
			}
		}
    }

	public partial class PayModeV1PageXaml
	{

	}
}

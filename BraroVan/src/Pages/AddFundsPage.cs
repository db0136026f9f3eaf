/*
 * Constructing the page only calls InitializeXaml and does nothing else.
 */
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace BraroVan.Pages
{
	public partial class AddFundsPage : AddFundsPageXaml
	{
		public AddFundsPage()
		{
			InitializeXaml();
		}
	}
}

/*
 * Code-behind for a content page that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace BraroVan
{
	public partial class DetailPage : ContentPage
	{
		public DetailPage()
		{
			InitializeComponent();
		}
	}
}

/*
 * Code-behind for a XAML-compiled view derived from NonPersistentSelectedItemListView, adding
 * nothing beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Services;
using BraroVan.Models;
using System.Web;
using BraroVan.Helpers;
using BraroVan.Controls;

namespace BraroVan.Views.Shopping
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyReadingsItemsView : NonPersistentSelectedItemListView
	{
		public MyReadingsItemsView()
		{
			// Builds the controls declared in the XAML; without this call the view shows nothing.
			InitializeComponent();
		}
	}
}

/*
 * Code-behind for a list view whose XAML markup is compiled at build time and loaded by its
 * constructor.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.Converters;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace BraroVan.Views.PostRequest
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyAndClientRequestsView : NonPersistentSelectedItemListView
	{
		public MyAndClientRequestsView ()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent ();
        }
	}
}

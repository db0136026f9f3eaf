/*
 * A page built from its markup and typed to SessionProviderViewModel through the non-generic base
 * below.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages
{
	public partial class SessionProviderPage : SessionProviderPageXaml
	{
		public SessionProviderPage ()
		{
			InitializeComponent();
		}
		protected override async void OnAppearing()
		{
			base.OnAppearing();
		}
	}
	/// <summary>
	/// Closes the generic page base over SessionProviderViewModel.
	/// </summary>
	public abstract class SessionProviderPageXaml : ModelBoundContentPage<SessionProviderViewModel>
	{
	}
}

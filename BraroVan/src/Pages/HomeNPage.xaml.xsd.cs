/*
 * Loads the page's layout from its XAML markup at runtime, then stores four named elements in the
 * page's fields so code can reach them.
 */
using System.Timers;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    public partial class HomeNPage : HomeNPageXaml
	{
		private void __InitComponentRuntime ()
		{

			// This must run before the lookups below, because the named elements exist only once
			// the XAML has been loaded.
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::BraroVan.Pages.HomeNPage));
			
			mainContainerPage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> (this, "mainContainerPage");
			cvview = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.CarouselView> (this, "cvview");
			indicatorView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.IndicatorView> (this, "indicatorView");
			svSunSigns = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::XLabs.Forms.Controls.ScrollViewExtended> (this, "svSunSigns");
		}
	}
}

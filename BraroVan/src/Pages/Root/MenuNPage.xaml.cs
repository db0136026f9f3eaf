/*
 * Builds a menu page that stores its owning root page and binds a base view model holding the
 * menu's title, subtitle and icon.
 */
using Xamarin.Forms;
using BraroVan.ViewModels.Base;

namespace BraroVan.Pages.Root
{
	public partial class MenuNPage : ContentPage
	{
        RootPage root;
        public MenuNPage(RootPage root)
		{
            this.root = root;
            InitializeComponent();

			// Assigned after InitializeComponent, so bindings declared in the XAML resolve against
			// this view model.
			BindingContext = new BaseViewModel(Navigation)
            {
                Title = "Bratevio",
                Subtitle = "Bratevio Consult Live",
                Icon = "slideout.png"
            };
		}
	}
}

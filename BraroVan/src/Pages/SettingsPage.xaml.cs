/*
 * Code-behind for a settings page whose XAML is compiled at build time and loaded on construction.
 */
namespace BraroVan.Pages
{
    using System.Runtime.CompilerServices;
    using BraroVan.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Path = System.IO.Path;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : SettingsPageXaml
    {
        public SettingsPage()
        {
            // Loads the compiled XAML; elements named in it are unset until this runs.
            this.InitializeComponent();
        }
    }
}

/*
 * Page whose layout comes from XAML that is compiled at build time and loaded when the page is
 * constructed.
 */
using BraroVan.Converters;
using BraroVan.Models;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PostRequestPage : PostRequestPageXaml
    {
        public PostRequestPage()
        {
            // Loads the XAML layout, so controls named in the XAML are null until this call has
            // run.
            InitializeComponent();
        }
    }
}

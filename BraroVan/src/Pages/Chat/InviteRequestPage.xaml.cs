/*
 * Code-behind for a page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Chat
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InviteRequestPage : InviteRequestPageXaml
    {
        public InviteRequestPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}

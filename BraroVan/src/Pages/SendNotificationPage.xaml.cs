/*
 * Page code-behind whose only work is building its XAML-declared layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendNotificationPage : SendNotificationPageXaml
    {
        public SendNotificationPage()
        {
            InitializeComponent();
        }
    }
}

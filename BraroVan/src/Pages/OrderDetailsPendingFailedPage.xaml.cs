/*
 * Page code-behind whose constructor only builds the UI declared in XAML.
 */
namespace BraroVan.Pages
{
    public partial class OrderDetailsPendingFailedPage : OrderDetailsPendingFailedPageXaml
    {
        public OrderDetailsPendingFailedPage()
        {
            // Controls declared in markup exist only after this call.
            this.InitializeComponent();
        }
    }
}

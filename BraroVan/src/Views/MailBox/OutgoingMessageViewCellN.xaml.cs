/*
 * A Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.MailBox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingMessageViewCellN : ViewCell
    {
        public OutgoingMessageViewCellN()
        {
            // Builds the cell's views from its XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}

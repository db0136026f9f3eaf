/*
 * A Xamarin.Forms list cell whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace BraroVan.Views.MailBox
{
    public partial class OutgoingMessageViewCell : ViewCell
    {
        public OutgoingMessageViewCell()
        {
            // Loads the XAML layout into this cell.
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a list view whose layout is defined in its compiled XAML.
 */
using BraroVan.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.MailBox
{
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MailBoxThreadMsgsView : NonPersistentSelectedItemListView
    {
        public MailBoxThreadMsgsView()
        {
            // Builds the children declared in XAML, which stay unset until this call runs.
            InitializeComponent();
        }
    }
}

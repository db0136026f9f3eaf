/*
 * Creates the expert list page from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Experts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertListAView : NonPersistentSelectedItemListView
    {
        public ExpertListAView()
        {
            // Fields for named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}

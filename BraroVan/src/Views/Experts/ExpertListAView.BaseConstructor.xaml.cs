/*
 * Constructs a Xamarin.Forms list view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Experts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertListAView : NonPersistentSelectedItemListView
    {
        public ExpertListAView() : base()
        {
            // Builds the XAML-defined elements after the base constructor has run.
            InitializeComponent();
        }
    }
}

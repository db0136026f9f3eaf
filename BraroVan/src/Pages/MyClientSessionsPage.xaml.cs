using BraroVan.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroVan.Pages
{
    /// <summary>
    /// Page to see user's requested orders (Client)
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyClientSessionsPage : MyClientSessionsPageXaml
    {

        public MyClientSessionsPage()
        {
            // Must run first: until it does, the named view fab is null.
            InitializeComponent();
        }
    }
}

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Call
{
    /// <summary>
    /// Code-behind of Call.xaml (x:Class CallV1Page): the one-step direct call screen.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallV1Page : CallV1PageXaml
    {
        public CallV1Page()
        {
            InitializeComponent();
        }
    }
}

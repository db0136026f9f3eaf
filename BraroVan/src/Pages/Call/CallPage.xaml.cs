using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Call
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallPage : CallPageXaml
    {
        public CallPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The hardware back button ends the call like the End Call button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel?.ClosePhoneSessionCommand.Execute(null);
            return true;
        }
    }
}

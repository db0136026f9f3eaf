using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptInviteRequestPage : AcceptInviteRequestPageXaml
    {
        public AcceptInviteRequestPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The hardware back button closes the phone session like the Close button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel?.ClosePhoneSessionCommand.Execute(null);
            return true;
        }
    }
}

/*
 * Code-behind for a list of experts whose handlers read each row's Expert from the tapped
 * control's BindingContext. Tab taps set exactly one of three selection flags on that Expert
 * according to the tapped panel's ClassId. The email-consult button builds a cart Item from the
 * expert's email prices and opens a message form for it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Models;
using BraroVan.ViewModels;
using BraroVan.Pages;

namespace BraroVan.Views.Experts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertListView : NonPersistentSelectedItemListView
    {
        public ExpertListView()
        {
            InitializeComponent();
        }

        private async void OnChatButtonClicked(object sender, System.EventArgs e)
        {
            var button = (Button)sender;
            button.IsEnabled = false;
            // Holding the button disabled for one second drops repeated taps in that window, and
            // awaiting keeps the UI thread free meanwhile.
            await System.Threading.Tasks.Task.Delay(1000);
            button.IsEnabled = true;
        }

        public void OnTabItemClicked(object sender, System.EventArgs e)
        {
            var stakPanel = (StackLayout)sender;
            var objExpert = stakPanel.BindingContext as Expert;
            // CCPC selects the session tab, CCPM the minute tab and CCPE the email tab; any other
            // ClassId leaves all three flags unchanged.
            if(stakPanel.ClassId == "CCPC")
            {
                objExpert.IsTabMinuteSelected = false;
                objExpert.IsTabSessionSelected = true;
                objExpert.IsTabEmailSelected = false;
            }
            else if(stakPanel.ClassId == "CCPM")
            {
                objExpert.IsTabMinuteSelected = true;
                objExpert.IsTabSessionSelected = false;
                objExpert.IsTabEmailSelected = false;
            }
            else if(stakPanel.ClassId == "CCPE")
            {
                objExpert.IsTabMinuteSelected = false;
                objExpert.IsTabSessionSelected = false;
                objExpert.IsTabEmailSelected = true;
            }
        }

        private async void OnConsultEmailClicked(object sender, System.EventArgs e)
        {
            var objExpert = ((Button)sender).BindingContext as Expert;
            Item itemVM = new Item();
            itemVM.PriceINR = objExpert.CCPEINR;
            itemVM.PriceUSD = objExpert.CCPEUSD;
            // Offer prices equal the list prices, so the item carries no discount.
            itemVM.OfferPriceINR = objExpert.CCPEINR;
            itemVM.OfferPriceUSD = objExpert.CCPEUSD;

            itemVM.Id = objExpert.Id;
            itemVM.ItemIdType = ShoppingCartItemIdType.Expert;
            itemVM.ImageUrlSupplier = objExpert.ImageUrl;
            itemVM.Weight = 0;
            itemVM.Name = "Email Reading";
            itemVM.ScreenNameSupplier = objExpert.ScreenName;
            itemVM.InfoTypeId = 1;

            // Both the constructor argument and the Navigation property get this view's
            // navigation, whose stack the form is pushed onto.
            await this.Navigation.PushAsync(new MessageFormPage() { BindingContext = new MessageFormViewModel(this.Navigation, itemVM, null, null) { Navigation = this.Navigation } });
        }
    }
}

/*
 * Code-behind for a list of experts, reacting to taps on each row's controls, where every handler
 * reads the Expert (or button) from the sender's BindingContext. The chat button is briefly
 * disabled, tab taps switch which of three selection flags is set on the Expert, and the
 * email-consult button turns the Expert's email prices into a cart Item and opens a message form
 * page for it.
 */
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Experts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertListAView : NonPersistentSelectedItemListView
    {
        public ExpertListAView()
        {
            this.InitializeComponent();
        }

        private async void OnChatButtonClicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            _ = btn.BindingContext;
            // Disabling for 1000 ms ignores repeated taps during that window; the button
            // re-enables afterwards without doing any other work.
            btn.IsEnabled = false;

            await System.Threading.Tasks.Task.Delay(1000);

            btn.IsEnabled = true;
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            var expert = stackLayout.BindingContext as Expert;

            // Each known ClassId sets exactly one flag true and clears the other two; any other
            // ClassId leaves all flags unchanged.
            switch (stackLayout.ClassId)
            {
                case "CCPC":
                    expert.IsTabMinuteSelected = false;
                    expert.IsTabSessionSelected = true;
                    expert.IsTabEmailSelected = false;
                    break;
                case "CCPM":
                    expert.IsTabMinuteSelected = true;
                    expert.IsTabSessionSelected = false;
                    expert.IsTabEmailSelected = false;
                    break;
                case "CCPE":
                    expert.IsTabMinuteSelected = false;
                    expert.IsTabSessionSelected = false;
                    expert.IsTabEmailSelected = true;
                    break;
            }
        }

        private async void OnConsultEmailClicked(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            var expert = btn.BindingContext as Expert;
            // Offer prices are set equal to the list prices, so the item carries no discount.
            var item = new Item
            {
                PriceINR = expert.CCPEINR,
                PriceUSD = expert.CCPEUSD,
                OfferPriceINR = expert.CCPEINR,
                OfferPriceUSD = expert.CCPEUSD,
                Id = expert.Id,
                ItemIdType = ShoppingCartItemIdType.Consult,
                ImageUrlSupplier = expert.ImageUrl,
                Weight = 0,
                Name = "Email Reading",
                ScreenNameSupplier = expert.ScreenName,
                InfoTypeId = 1
            };
            // The same Navigation is handed to the view model both through its constructor and
            // through the property initializer.
            await Navigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(Navigation, item, null, null) { Navigation = Navigation } });
        }
    }
}

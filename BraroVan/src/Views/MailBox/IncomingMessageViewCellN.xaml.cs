/*
 * A message cell's Buy Now button turns the bound mailbox message into a one-quantity purchase
 * item and opens the transaction details page for it. The tap handler reads the message from the
 * button's binding context. It builds an item priced in both INR and USD, converting the offer
 * price through ExpertFunctions with the app-wide exchange rate and dollar load. The details page
 * is pushed only when the item was priced.
 */
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.MailBox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingMessageViewCellN : ViewCell
    {
        public IncomingMessageViewCellN()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The button is disabled for one second so repeated taps in that window cannot start a
        /// second purchase. The purchase call is not awaited, so the delay runs alongside it.
        /// </summary>
        private async void OnBuyNowClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            MBMessage _mbmsg = (button).BindingContext as MBMessage;
            button.IsEnabled = false;
            ExecuteBuyNowCommand(_mbmsg);
            await Task.Delay(1000);
            button.IsEnabled = true;
        }

        private async void ExecuteBuyNowCommand(MBMessage _mbmsg)
        {
            Models.Item _item = new Models.Item();
            bool isItemIdSet = false;
            try
            {
                Models.obShoppingCart _shoppingCartItem = new Models.obShoppingCart();
                clsShoppingCart objShoppingCartFunctions = new clsShoppingCart();
                decimal _dollarExchange = App.appObject.ExchangeRateUSDToINRSingle;
                decimal _dollarLoad = App.appObject.DollarLoad;

                // The item reuses the message id, marked with the MBMessage id type, and always
                // has quantity 1 and weight 0.
                _item.Id = _mbmsg.Id;
                _item.ItemIdType = ShoppingCartItemIdType.MBMessage;
                _item.RefId = "";
                _item.RefIdType = ShoppingCartRefIdType.NA;
                _item.Name = "Hiring Expert via MailBox Message";
                _item.ImageUrl = _mbmsg.OtherPersonImgURLSmall;
                _item.Weight = 0;
                _item.Quantity = 1;

                // The offer price is kept in its own currency and converted into the other one.
                // Any currency other than INR or USD leaves isItemIdSet false, so nothing is
                // opened.
                if(_mbmsg.OfferPriceCurrency == "INR")
                {
                    _item.PriceINR = Convert.ToDecimal(_mbmsg.OfferPrice);
                    _item.OfferPriceINR = _item.PriceINR;
                    Helpers.ExpertFunctions objExpertFunctions = new Helpers.ExpertFunctions();
                    _item.PriceUSD = objExpertFunctions.ReturnExpertDisplayPriceUSD(_item.PriceINR, _dollarExchange, _dollarLoad, _mbmsg.OfferPriceCurrency);
                    _item.OfferPriceUSD = _item.PriceUSD;
                    isItemIdSet = true;
                }
                else if (_mbmsg.OfferPriceCurrency == "USD")
                {
                    decimal _offerPriceUSD = Convert.ToDecimal(_mbmsg.OfferPrice);
                    _item.PriceUSD = _offerPriceUSD;
                    _item.OfferPriceUSD = _item.PriceUSD;
                    Helpers.ExpertFunctions objExpertFunctions = new Helpers.ExpertFunctions();
                    _item.PriceINR = objExpertFunctions.ReturnExpertDisplayPriceINR(_offerPriceUSD, _dollarExchange, _dollarLoad, _mbmsg.OfferPriceCurrency);
                    _item.OfferPriceINR = _item.PriceINR;
                    isItemIdSet = true;
                }
            }
            catch (Exception ex)
            {
                var errMsg = ex.Message.ToString();
            }

            // The flag stays false if Convert.ToDecimal or a conversion throws, because the catch
            // above swallows the exception and skips navigation.
            if (isItemIdSet)
            {
                RedirectToTransDetailsPage(_item);
            }

        }

        /// <summary>
        /// Application.Current.MainPage must be a MasterDetailPage, or the cast throws. The page
        /// goes onto the Detail navigation stack, and this cell passes only an item, with a null
        /// cart entry and order.
        /// </summary>
        private async void RedirectToTransDetailsPage(Item _item = null, obShoppingCart _shoppingCartItem = null, obOrder _order = null)
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new TransDetailsPage
            {
                BindingContext = new TransDetailsViewModel(((MasterDetailPage)Application.Current.MainPage).Detail.Navigation,
                    _item,
                    _shoppingCartItem,
                    _order,
                    false
                    )
            });
        }
    }
}

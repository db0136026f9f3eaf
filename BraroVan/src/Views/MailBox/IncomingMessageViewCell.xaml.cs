/*
 * Handles the buy-now button in an incoming mailbox message cell by turning the bound message's
 * offer into a single item and opening a transaction details page for it. The click handler
 * briefly disables the button and builds the item from the message's price and currency. The price
 * in the other currency is filled in through ExpertFunctions, using the app's exchange rate and
 * dollar load. Only then is the page pushed onto the detail navigation stack.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using BraroVan.Models;
using BraroVan.Converters;
using BraroVan.ViewModels;
using BraroVan.Helpers;
using BraroVan.Pages;

namespace BraroVan.Views.MailBox
{
    public partial class IncomingMessageViewCell : ViewCell
    {
        public IncomingMessageViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The message comes from the button's binding context, so each cell's button acts on its
        /// own row's message.
        /// </summary>
        async void OnBuyNowClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            MBMessage _mbmsg = button.BindingContext as MBMessage;
            button.IsEnabled = false;
            ExecuteBuyNowCommand(_mbmsg);
            // ExecuteBuyNowCommand is async void and not awaited, so this fixed one-second pause
            // decides when the button is usable again, not the purchase work, and it damps double
            // taps.
            await Task.Delay(1000);
            button.IsEnabled = true;
        }

        async void ExecuteBuyNowCommand(MBMessage _mbmsg)
        {
            Item _item = new Item();
            Boolean blnValid = false;
            try
            {
                obShoppingCart _shoppingCartItem = new obShoppingCart();
                clsShoppingCart _sc = new clsShoppingCart();
                decimal lclExchangeRate = App.appObject.ExchangeRateUSDToINRSingle;
                decimal lclDollarLoad = App.appObject.DollarLoad;

                _item.Id = _mbmsg.Id;
                _item.ItemIdType = ShoppingCartItemIdType.ExpertOfferPriceForService;
                _item.RefId = "";
                _item.RefIdType = ShoppingCartRefIdType.None;
                _item.Name = "Hiring Expert via MailBox Message";
                _item.ImageUrl = _mbmsg.OtherPersonImgURLSmall;
                _item.Weight = 0;
                _item.Quantity = 1;

                // Only "INR" and "USD" are handled; any other currency, or an offer price that
                // fails to convert, leaves blnValid false, so no page opens.
                if (_mbmsg.OfferPriceCurrency == "INR")
                {
                    _item.PriceINR = Convert.ToDecimal(_mbmsg.OfferPrice);
                    _item.OfferPriceINR = _item.PriceINR;
                    ExpertFunctions _fn = new ExpertFunctions();
                    // The given price is kept as both list and offer price in its own currency,
                    // and the converted figure fills both fields in the other currency.
                    _item.PriceUSD = _fn.ReturnExpertDisplayPriceUSD(_item.PriceINR, lclExchangeRate, lclDollarLoad, "INR");
                    _item.OfferPriceUSD = _item.PriceUSD;
                    blnValid = true;
                }
                else if (_mbmsg.OfferPriceCurrency == "USD")
                {
                    decimal _usd = Convert.ToDecimal(_mbmsg.OfferPrice);
                    _item.PriceUSD = _usd;
                    _item.OfferPriceUSD = _item.PriceUSD;
                    ExpertFunctions _fn = new ExpertFunctions();
                    _item.PriceINR = _fn.ReturnExpertDisplayPriceINR(_usd, lclExchangeRate, lclDollarLoad, "USD");
                    _item.OfferPriceINR = _item.PriceINR;
                    blnValid = true;
                }
            }
            catch (Exception ex)
            {
                string _msg = ex.Message.ToString();
            }

            if (blnValid)
            {
                RedirectToTransDetailsPage(_item);
            }
        }

        async void RedirectToTransDetailsPage(Item _item = null, obShoppingCart _shoppingCartItem = null, obOrder _order = null)
        {
            // Requires the app's main page to be a MasterDetailPage; from this cell the item is
            // passed with a null cart item and a null order.
            Page TransactionPage = new TransDetailsPage
            {
                BindingContext = new TransDetailsViewModel
                (
                    ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation, _item, _shoppingCartItem, _order, false
                )
            };
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(TransactionPage);
        }

    }
}

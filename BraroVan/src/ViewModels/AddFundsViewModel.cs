using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// My Wallet / add funds (AddFundsPage): the member picks a currency and an amount (or types
    /// another one); the amount goes into the cart as an AddFunds item and the pay-mode page opens.
    /// </summary>
    public class AddFundsViewModel : BaseViewModel
    {
        /// <summary>
        /// Id of the "Other amount" row of both amount lists.
        /// </summary>
        public const string OtherAmountId = "0";
        private const decimal MinAmountINR = 100;
        private const decimal MinAmountUSD = 2;

        private readonly IDataService _DataService;

        /// <summary>
        /// The session request that ran out of balance, when the page was opened for one.
        /// </summary>
        public SessionRequestObject SessionRequestObject { get; set; }

        public List<Currency> Currencies { get; }
        public List<AllowedAmountINR> AllowedAmountsINR { get; }
        public List<AllowedAmountUSD> AllowedAmountsUSD { get; }

        Currency selectedCurrency;
        public Currency SelectedCurrency
        {
            get { return selectedCurrency; }
            set { selectedCurrency = value; OnPropertyChanged(nameof(SelectedCurrency)); }
        }

        string selectedCurrencyId;
        /// <summary>
        /// "INR" or "USD": decides which amount list is shown.
        /// </summary>
        public string SelectedCurrencyId
        {
            get { return selectedCurrencyId; }
            set
            {
                selectedCurrencyId = value;
                OnPropertyChanged(nameof(SelectedCurrencyId));
                OnPropertyChanged(nameof(IsINRSelected));
                OnPropertyChanged(nameof(IsUSDSelected));
                OnPropertyChanged(nameof(IsOtherAmountVisible));
                ErrorMessage = "";
            }
        }

        public bool IsINRSelected => SelectedCurrencyId == "INR";
        public bool IsUSDSelected => SelectedCurrencyId == "USD";

        AllowedAmountINR selectedAmountINR;
        public AllowedAmountINR SelectedAmountINR
        {
            get { return selectedAmountINR; }
            set { selectedAmountINR = value; OnPropertyChanged(nameof(SelectedAmountINR)); }
        }

        string selectedAllowedAmountINR;
        public string SelectedAllowedAmountINR
        {
            get { return selectedAllowedAmountINR; }
            set { selectedAllowedAmountINR = value; OnPropertyChanged(nameof(SelectedAllowedAmountINR)); OnPropertyChanged(nameof(IsOtherAmountVisible)); ErrorMessage = ""; }
        }

        AllowedAmountUSD selectedAmountUSD;
        public AllowedAmountUSD SelectedAmountUSD
        {
            get { return selectedAmountUSD; }
            set { selectedAmountUSD = value; OnPropertyChanged(nameof(SelectedAmountUSD)); }
        }

        string selectedAllowedAmountUSD;
        public string SelectedAllowedAmountUSD
        {
            get { return selectedAllowedAmountUSD; }
            set { selectedAllowedAmountUSD = value; OnPropertyChanged(nameof(SelectedAllowedAmountUSD)); OnPropertyChanged(nameof(IsOtherAmountVisible)); ErrorMessage = ""; }
        }

        /// <summary>
        /// The entry for another amount is shown when "Other amount" is picked in the current list.
        /// </summary>
        public bool IsOtherAmountVisible => (IsINRSelected && SelectedAllowedAmountINR == OtherAmountId)
                                            || (IsUSDSelected && SelectedAllowedAmountUSD == OtherAmountId);

        string otherAmount = "";
        public string OtherAmount
        {
            get { return otherAmount; }
            set { otherAmount = value; OnPropertyChanged(nameof(OtherAmount)); }
        }

        string errorMessage = "";
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }

        public AddFundsViewModel(INavigation navigation, SessionRequestObject _sessionRequestObject) : base(navigation)
        {
            Title = "My Wallet";
            IsIconBackVisible = true;
            SessionRequestObject = _sessionRequestObject;
            _DataService = new DataService();

            Currencies = new List<Currency>
            {
                new Currency { CurrencyId = "INR", CurrencyName = "Indian Rupee (Rs)" },
                new Currency { CurrencyId = "USD", CurrencyName = "US Dollar ($)" },
            };
            AllowedAmountsINR = new[] { "500", "1000", "2000", "5000", "10000" }
                .Select(a => new AllowedAmountINR { AllowedAmountId = a, AllowedAmount = "Rs " + a })
                .ToList();
            AllowedAmountsINR.Add(new AllowedAmountINR { AllowedAmountId = OtherAmountId, AllowedAmount = "Other amount" });
            AllowedAmountsUSD = new[] { "10", "25", "50", "100", "200" }
                .Select(a => new AllowedAmountUSD { AllowedAmountId = a, AllowedAmount = "$ " + a })
                .ToList();
            AllowedAmountsUSD.Add(new AllowedAmountUSD { AllowedAmountId = OtherAmountId, AllowedAmount = "Other amount" });

            // The member's own currency is preselected; without one, rupees.
            string primaryCurrency = App.member?.PrimaryCurrency;
            SelectedCurrency = Currencies.FirstOrDefault(c => c.CurrencyId == primaryCurrency) ?? Currencies[0];
            SelectedCurrencyId = SelectedCurrency.CurrencyId;
            SelectedAmountINR = AllowedAmountsINR[0];
            SelectedAllowedAmountINR = SelectedAmountINR.AllowedAmountId;
            SelectedAmountUSD = AllowedAmountsUSD[0];
            SelectedAllowedAmountUSD = SelectedAmountUSD.AllowedAmountId;
        }

        /// <summary>
        /// The amount to add in the chosen currency, or null (with ErrorMessage set) when it is
        /// missing, not a number or below the minimum (Rs 100 / $ 2).
        /// </summary>
        public decimal? ReturnAmountToAdd()
        {
            string amountText = IsUSDSelected ? SelectedAllowedAmountUSD : SelectedAllowedAmountINR;
            if (amountText == OtherAmountId)
                amountText = OtherAmount;

            decimal amount;
            if (string.IsNullOrWhiteSpace(amountText) || !decimal.TryParse(amountText.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out amount))
            {
                ErrorMessage = "Please enter the amount to add.";
                return null;
            }
            decimal minimum = IsUSDSelected ? MinAmountUSD : MinAmountINR;
            if (amount < minimum)
            {
                ErrorMessage = IsUSDSelected ? "Minimum amount is $ " + MinAmountUSD + "." : "Minimum amount is Rs " + MinAmountINR + ".";
                return null;
            }
            ErrorMessage = "";
            return decimal.Round(amount, 2);
        }

        Command addFundsCommand;
        public Command AddFundsCommand => addFundsCommand ?? (addFundsCommand = new Command(ExecuteAddFundsCommand));

        /// <summary>
        /// Puts the amount in the cart as an AddFunds item (the other currency at today's rate) and
        /// opens the pay-mode page for it.
        /// </summary>
        async void ExecuteAddFundsCommand()
        {
            if (IsBusy)
                return;
            decimal? amount = ReturnAmountToAdd();
            if (amount == null)
                return;

            IsBusy = true;
            AddFundsCommand.ChangeCanExecute();
            obShoppingCart cartItem = null;
            decimal amountINR = 0, amountUSD = 0;
            try
            {
                decimal exchangeRate = App.appObject.ExchangeRateUSDToINRSingle;
                if (exchangeRate <= 0) // not read yet in this run: today's rate, as the checkout reads it
                    exchangeRate = App.appObject.ExchangeRateUSDToINRSingle = (await _DataService.ReadClientCurrentBalanceWithExRates(App.member.Id)).ExchangeRateUSDToINR;
                if (IsUSDSelected)
                {
                    amountUSD = amount.Value;
                    amountINR = exchangeRate > 0 ? decimal.Round(amountUSD * exchangeRate, 2) : 0;
                }
                else
                {
                    amountINR = amount.Value;
                    amountUSD = exchangeRate > 0 ? decimal.Round(amountINR / exchangeRate, 2) : 0;
                }

                // Funds have no weight (no shipping); one line of the amount, linked to the session it is for.
                obShoppingCart newCartItem = new Helpers.clsShoppingCart().ReturnShoppingCartObjectForAddingItem(App.member.Id,
                    amountINR, amountINR, amountUSD, amountUSD, "1", ShoppingCartItemIdType.AddFunds, 0, 1,
                    SessionRequestObject?.RefId, SessionRequestObject?.RefIdType);
                newCartItem.ItemName = "Add Funds";
                newCartItem.ExchangeRateUSDToINRSingle = exchangeRate;

                cartItem = await _DataService.AddCartItem(newCartItem);
                if (cartItem == null || string.IsNullOrEmpty(cartItem.Id))
                {
                    cartItem = null;
                    ErrorMessage = "Not able to process your request. Please try again.";
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                cartItem = null;
                ErrorMessage = "Not able to process your request. Please try again.";
            }
            finally
            {
                IsBusy = false;
                AddFundsCommand.ChangeCanExecute();
            }

            // The amounts go on as the web API answered the line (two decimals), as the checkout's paise need them.
            if (cartItem != null)
            {
                await PushAsync(new PayModeV1Page
                {
                    BindingContext = new PayModeV1ViewModel(cartItem, null, null, cartItem.TotalPriceINR, cartItem.TotalPriceUSD, "")
                    {
                        Navigation = Navigation
                    }
                });
            }
        }
    }
}

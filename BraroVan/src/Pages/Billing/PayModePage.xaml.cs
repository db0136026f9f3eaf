/*
 * Runs a two-step payment mode picker: a list of pay modes and, when the mode with id "15" is
 * tapped, a second part listing net banking banks. The tap handlers keep a single selection in
 * each list and toggle ViewModel.IsPayModePart2Displayed, which both back paths read. While that
 * flag is set, a back press closes the second part instead of leaving the page.
 */
using BraroVan.Models;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayModePage : PayModePageXaml
    {        
        public Action CustomBackButtonAction { get; set; }
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
       BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(MessageFormPage), false, BindingMode.TwoWay);
        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }
        public PayModePage()
        {
            InitializeComponent();            
            // Hides the platform navigation bar, so a back tap from the page's own top bar arrives
            // through ViewModel.OnTopPageBarBackButtonClicked.
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding keeps exactly one subscription across repeated appearances; a
            // double subscription would run the handler twice per tap, closing part 2 and then
            // popping the page.
            ViewModel.OnTopPageBarBackButtonClicked -= OnTopPageBarBackButtonClicked;
            ViewModel.OnTopPageBarBackButtonClicked += OnTopPageBarBackButtonClicked;
        }


        /// <summary>
        /// Returning true consumes the hardware back press so only the second part closes;
        /// otherwise the base handling runs and false lets the page be popped.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel.IsPayModePart2Displayed)
            {
                ViewModel.IsPayModePart2Displayed = false;
                return true;
            }
            base.OnBackButtonPressed();
            
            return false;
        }

        async void OnTopPageBarBackButtonClicked()
        {
            // If the user backs out of part 2 without choosing a bank, the "15" mode is
            // deselected. For example, tapping mode "15" and then back leaves no mode selected.
            if (ViewModel.IsPayModePart2Displayed)
            {
                bool NetBankingSelected = false;
                foreach (var item in ViewModel.NetBankingBanks)
                {
                    if (item.IsSelected && !NetBankingSelected)
                    {
                        NetBankingSelected = true;
                    }
                    
                }
                if (!NetBankingSelected)
                {
                    foreach (var item in ViewModel.PayModes)
                    {
                        if (item.PayModeId=="15")
                        {
                            item.IsSelected = false;
                        }
                    }
                }

                ViewModel.IsPayModePart2Displayed = false;
            }
            else
            {
                // The page is popped only when part 2 is already hidden.
                await Navigation.PopAsync(true);
            }
            
        }

        async void PayModeItemTapped(object sender, ItemTappedEventArgs e)
        {
            obPayMode selectedPayMode = (obPayMode)e.Item;
            // Clears every other mode before marking the tapped one, so at most one mode stays
            // selected.
            foreach (var item in ViewModel.PayModes)
            {
                if (item!=selectedPayMode)
                {
                    item.IsSelected = false;
                }
            }
            selectedPayMode.IsSelected = true;
            // Tapping any other mode hides part 2 again.
            if (selectedPayMode.PayModeId=="15")
            {
                ViewModel.IsPayModePart2Displayed = true;
            }
            else
            {
                ViewModel.IsPayModePart2Displayed = false;
            }
            
        }

        async void NetBankingItemTapped(object sender, ItemTappedEventArgs e)
        {
            obNetBankingBank selectedNBank = (obNetBankingBank)e.Item;
            foreach (var item in ViewModel.NetBankingBanks)
            {
                if (item != selectedNBank)
                {
                    item.IsSelected = false;
                }
            }
            selectedNBank.IsSelected = true;

            // Copies the chosen bank's name onto each pay mode with id "15", so that mode carries
            // the selected bank.
            foreach (var item in ViewModel.PayModes)
            {
                if (item.PayModeId == "15")
                {
                    item.NetBankingBank = selectedNBank.BankName;
                }
            }
        }
    }
}

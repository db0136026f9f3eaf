/*
 * Shows a country code list bound to CountryCodesListViewModel, with the back button hidden. On
 * appearing, the page subscribes ClosePage to the view model's ClosePageEvent, so the view model
 * can dismiss the modal page. Tapped countries go to the view model's selection command. The panel
 * methods slide sl_map in or out over 500 ms.
 */
using BraroVan.ViewModels;
using BraroVan.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryCodesListPage : CountryCodesListPageXaml
    {
        private ToolbarItem closeButton = new ToolbarItem { Icon = Device.OnPlatform<FileImageSource>(iOS: "closeWhite.png", Android: "closeWhite.png", WinPhone: "closeWhite.png"), Text = "Close" };
        public CountryCodesListPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
        }
        async void ShowCountriesPanel()
        {
            AddCloseButton();
            await sl_map.TranslateTo(0, 0, 500, Easing.SinIn);


        }

        async void AddCloseButton()
        {

            ToolbarItems.Add(closeButton);
            // The toolbar button closes through the view model's command, not through
            // Close_Clicked.
            closeButton.Command = ViewModel.CloseCountryListCommand;
        }

        async void HideCountriesPanel()
        {

            // Slides the panel 1000 units to the right before popping the page from the navigation
            // stack.
            await sl_map.TranslateTo(1000, 0, 500, Easing.SinIn);

            Navigation.PopAsync();
        }
        async void ClosePage()
        {
            Navigation.PopModalAsync();

        }
        async void Close_Clicked(object sender, EventArgs e)
        {


            ClosePage();


        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler first stops repeated appearances from stacking handlers, so
            // ClosePage runs only once per event.
            ViewModel.ClosePageEvent -= ClosePage;
            ViewModel.ClosePageEvent += ClosePage;
        }
        async void OnCountryListItemTapped(object sender, ItemTappedEventArgs e)
        {
            obCountry item = (obCountry)e.Item;
            // Placeholder items named "DUMMY" are ignored.
            if (item.Name == "DUMMY")
                return;
            ViewModel.OnCountrySelectedCommand.Execute(item);



        }

    }
    public abstract class CountryCodesListPageXaml : Pages.Base.ModelBoundContentPage<CountryCodesListViewModel>
    {
    }
}

/*
 * Backs the slide-out menu page: the constructor keeps the RootPage, loads the XAML and binds a
 * MenuViewModel. A tap on a menu label or stack layout reads that element's ClassId, parses it as
 * a MenuType and passes it to the root page for navigation. BringScrollViewToTop resets the menu's
 * scroll position.
 */
using System;
using System.Collections.Generic;
using BraroVan.ViewModels;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Menu;
using Xamarin.Essentials;
using BraroVan.Controls;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        RootPage root;

        List<HomeMenuItem> menuItems;
        public MenuPage(RootPage root)
        {
            this.root = root;

            InitializeComponent();

            BindingContext = new MenuViewModel
            {
                Title = "XamarinCRM",
                Subtitle = "XamarinCRM",
                Icon = "slideout.png",


            };

            // Takes the first non-empty screen name, trying App.member, then the static AppObject
            // member, and finally "Sign in".
            string screenName = App.member.ScreenName;
            if (screenName == null || screenName == "")
                screenName = BraroVan.Statics.AppObject.member.ScreenName;
            if (screenName == null || screenName == "")
                screenName = "Sign in";



        }

        public async Task BringScrollViewToTop()
        {
            // Scrolls without animation so the first stack layout sits at the top.
            await svMenu.ScrollToAsync(FirstStackLayoutInScrollView, ScrollToPosition.Start, false);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            var screenName = "";

            if (sender is Label)
                screenName = ((Label)sender).ClassId;
            else if (sender is StackLayout)
                screenName = ((StackLayout)sender).ClassId;

            // A ClassId that names no MenuType, including the empty default for other sender
            // types, is ignored.
            if (Enum.TryParse(screenName, out MenuType menuType))
            {
                PushAsync(menuType);
            }
        }
        async Task PushAsync(MenuType menutype)
        {
            await root.MyPushAsync(menutype);
        }



        public ListView MenuListView { get; set; }

    }
}

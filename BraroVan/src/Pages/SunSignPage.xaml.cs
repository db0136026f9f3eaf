/*
 * Shows a horizontally scrolling row of sun sign tiles and keeps one of them highlighted as the
 * selected sign. The tiles are built when a SunSignLoadAll message arrives with the collection.
 * Building them sends a SunSignMakeVisible message that this same page handles to scroll to and
 * highlight the selected tile. Tiles are found by Id minus one as the child index, so Ids are
 * expected to run from 1 in the same order as the tiles. Tapping a tile restyles every tile,
 * updates the view model's selection and asks it to show the daily forecast.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using BraroVan.Models;

namespace BraroVan.Pages
{
    /// <summary>
    /// SunSign page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SunSignPage : SunSignPageXaml
	{
        /// <summary>
        /// True while both message handlers are registered, so OnAppearing does not subscribe a
        /// second time after the constructor already has.
        /// </summary>
        private bool isSubscribedForMessagingCentre;

        public SunSignPage()
        {
            InitializeComponent();
            // Subscribing here, not only in OnAppearing, lets the page receive messages sent
            // before it first appears.
            SubscribeForMessagingCentre();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!isSubscribedForMessagingCentre)
            {
                // This runs only when OnDisappearing has removed the handlers and the page is now
                // shown again.
                SubscribeForMessagingCentre();
            }
            if (Device.RuntimePlatform == "UWP")
            {
                // The navigation bar is hidden only on UWP and left as it is on other platforms.
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        protected override async void OnDisappearing()
        {
            // Both handlers are removed so the page ignores these messages while hidden, and the
            // flag is cleared so the next OnAppearing registers them again.
            MessagingCenter.Unsubscribe<MessageCentreClass, ObservableCollection<obSunSign>>(this, Convert.ToString(MessagingKeys.SunSignLoadAll));
            MessagingCenter.Unsubscribe<MessageCentreClass, string>(this, Convert.ToString(MessagingKeys.SunSignMakeVisible));
            isSubscribedForMessagingCentre = false;
        }

        protected async void SubscribeForMessagingCentre()
        {
            isSubscribedForMessagingCentre = true;
            MessagingCenter.Subscribe<MessageCentreClass, ObservableCollection<obSunSign>>(this, Convert.ToString(MessagingKeys.SunSignLoadAll),
            async (sender, obj) => 
            {
                await CreateSunSignsUI(obj);
            });

            MessagingCenter.Subscribe<MessageCentreClass, string>(this, Convert.ToString(MessagingKeys.SunSignMakeVisible),
            async (sender, args) =>
            {
                // The message carries a sun sign Id as a string, so an Id of "3" gives child index
                // 2, the third tile.
                int childIndex = Convert.ToInt32(args) - 1;

                //Scroll to selected element
                await svSunSigns.ScrollToAsync(((StackLayout)((StackLayout)svSunSigns.Content).Children[childIndex]), ScrollToPosition.Center, false);
                // Children[1] is the label because each tile gets its image first (index 0) and
                // its label second.
                Label label = ((Label)((StackLayout)((StackLayout)svSunSigns.Content).Children[childIndex]).Children[1]);

                //Make the selected bold and purple colour
                label.TextColor = Color.FromHex("#8a5692");
                label.FontAttributes = FontAttributes.Bold;
                label.Style = Application.Current.Resources["LabelMedium"] as Style;
            });
        }

        /// <summary>
        /// Replaces the scroll view's content with one tile per sun sign: a vertical stack holding
        /// an image and a label, bound to that sun sign and tappable.
        /// </summary>
        protected async Task CreateSunSignsUI(ObservableCollection<obSunSign> SunSigns)
        {
            StackLayout MainSunSignHeaderHolder = new StackLayout
            {
                Padding = new Thickness(0, 15),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            foreach (obSunSign sunSign in SunSigns)
            {
                // The BindingContext set here is what OnSunSign_Tapped reads back to know which
                // sun sign was tapped.
                StackLayout SunSignFullContainerMain = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    BindingContext = sunSign,
                    Style = Resources["SunSignContainer"] as Style
                };

                Image SunSignImage = new Image
                {
                    Source = sunSign.ThumbnailImageUrl,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = Resources["SunSignImageStyle"] as Style
                };

                Label SunSignLabel = new Label
                {
                    Text = sunSign.SunSign,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#3a3a3a"),
                    VerticalOptions = LayoutOptions.End,
                    Style = Application.Current.Resources["LabelSmall"] as Style
                };

                SunSignFullContainerMain.Children.Add(SunSignImage);
                SunSignFullContainerMain.Children.Add(SunSignLabel);
                // The command passes the tile container itself as the sender, which is the
                // StackLayout the tap handler casts.
                SunSignFullContainerMain.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnSunSign_Tapped(SunSignFullContainerMain, EventArgs.Empty)) });

                MainSunSignHeaderHolder.Children.Add(SunSignFullContainerMain);
            }

            // Assigning new content discards any tiles built by an earlier call.
            svSunSigns.Content = MainSunSignHeaderHolder;
            // The content must be in place before the SunSignMakeVisible message below, because
            // that message's handler indexes into these tiles.
            svSunSigns.IsVisible = true;


            //Make the selected item visible and move to that position
            MessagingCenter.Send(new MessageCentreClass(), Convert.ToString(MessagingKeys.SunSignMakeVisible), ViewModel.SelectedSunSign.Id);
        }

        /// <summary>
        /// Only scrolls, using MakeVisible instead of Center, and does not change any label's
        /// style.
        /// </summary>
        public async void ScrollToSelectedElementInScrollView()
        {
            //Scroll to selected element at first load, in order to make selected element shown
            int childIndex = Convert.ToInt32(ViewModel.SelectedSunSign.Id) - 1;
            await svSunSigns.ScrollToAsync(((StackLayout)((StackLayout)svSunSigns.Content).Children[childIndex]), ScrollToPosition.MakeVisible, false);
        }

        void OnSunSign_Tapped(object sender, EventArgs e)
        {
            // The tapped tile's BindingContext is the sun sign object given to it in
            // CreateSunSignsUI.
            obSunSign thisSenderAsSunSign = (obSunSign)(((StackLayout)sender).BindingContext);

            // Each tile is found by its sun sign's Id rather than by its position in this loop, so
            // every tile gets either the selected or the unselected look.
            foreach (obSunSign sunSign in ViewModel.SunSigns)
            {
                //If the sun sign tapped is the selected one, make it selected and enlarged
                if (sunSign == thisSenderAsSunSign)
                {
                    sunSign.IsSelected = true;
                    // The selected sun sign gets 75 for its image size and the others get 60.
                    sunSign.ImageHeightRequest = 75;
                    sunSign.ImageWidthRequest = 75;

                    int childIndex = Convert.ToInt32(sunSign.Id) - 1;

                    Label label = ((Label)((StackLayout)((StackLayout)(svSunSigns.Content)).Children[childIndex]).Children[1]);

                    //Make the selected item bold and purple
                    label.TextColor = Color.FromHex("#8a5692");
                    label.FontAttributes = FontAttributes.Bold;
                    label.Style = Application.Current.Resources["LabelMedium"] as Style;
                }
                //Otherwise, make it un selected, small, normal and gray
                else
                {
                    sunSign.IsSelected = false;
                    sunSign.ImageHeightRequest = 60;
                    sunSign.ImageWidthRequest = 60;

                    int childIndex = Convert.ToInt32(sunSign.Id) - 1;
                    Label label = ((Label)((StackLayout)((StackLayout)(svSunSigns.Content)).Children[childIndex]).Children[1]);

                    label.TextColor = Color.FromHex("#3a3a3a");
                    label.FontAttributes = FontAttributes.None;
                    label.Style = Application.Current.Resources["LabelSmall"] as Style;
                }
            }

            // The selection is stored only after all tiles are restyled.
            ViewModel.SelectedSunSign = thisSenderAsSunSign;

            //Make the default selected sunsign forecast "Daily"
            ViewModel.SelectedSunSign.SunSignForecastType = SunSignForecastType.Daily;

            // SetTitle runs after SelectedSunSign is replaced, so it sees the newly tapped sign.
            ViewModel.SetTitle();

            // The "Daily" argument matches the forecast type set on the selected sign just above.
            ViewModel.ShowForecastCommand.Execute("Daily");
        }
    }
}

/*
 * Code-behind of the home page. It hides the navigation bar on Android and UWP. On each appearance
 * it wires the view model's sun-sign and permission callbacks and refreshes the unread mailbox
 * count, and for expert members it checks the system alert window permission. The sun-sign strip
 * is built in code once per page, either at once when the view model already holds 12 signs or
 * later when the view model raises CreateSunSignsUI. A tapped sign goes to
 * RedirectToSunSignCommand, and permission results arrive through MessagingCenter and toggle the
 * permission dialog. Swipes pick one of the first two slide items, and size-change handlers keep
 * the carousel cvview tall enough.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using BraroVan.Models;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeNPage : HomeNPageXaml
    {
        /// <summary>
        /// Set once the sun-sign strip is built. After that CreateSunSignsUI returns early, so the
        /// strip is built at most once per page instance.
        /// </summary>
        bool blnSunSignUICreated = false;
        /// <summary>
        /// The tallest grid height seen so far. OnSizeChangedGrid only ever raises the carousel's
        /// height and never lowers it.
        /// </summary>
        double gridHeight;
        public HomeNPage()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == Device.Android)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else if (Device.RuntimePlatform == Device.UWP)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding keeps one subscription however often the page appears. A bare
            // += would add one more call to CreateSunSignsUIPre per appearance.
            ViewModel.CreateSunSignsUI -= CreateSunSignsUIPre;
            ViewModel.CreateSunSignsUI += CreateSunSignsUIPre;

            ViewModel.SubscribeMessagingCenterForPermissionAction -= SubscribeMessagingCenterForPermissionAction;
            ViewModel.SubscribeMessagingCenterForPermissionAction += SubscribeMessagingCenterForPermissionAction;

            // With all 12 signs already loaded, the event may have fired before this subscription,
            // so the strip is built now. With fewer signs, the CreateSunSignsUI event is awaited.
            if (ViewModel.SunSigns.Count == 12)
            {
                CreateSunSignsUIPre();
            }

            ViewModel.ReadCountUnreadMailBoxThreads();

            // Only expert members check the permission: UserType "2", or "expert" in any letter
            // case. A null or empty UserType skips the check before ToLower is reached.
            if (App.member != null && App.member.UserType != "" && App.member.UserType != null)
            {
                if ((App.member.UserType == "2" || App.member.UserType.ToLower() == "expert"))
                {
                    ViewModel.CheckSystemAlertWindowPermission();
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected async void SubscribeMessagingCenterForPermissionAction(string action)
        {
            // Any action string other than these two is ignored.
            if (action == "unsubscribe")
            {
                UnsubscribeMessagingCentre();
            }
            else if (action == "subscribe")
            {
                SubscribeForMessagingCentre();
            }
        }
        protected async void SubscribeForMessagingCentre()
        {
            // The page subscribes itself to the bool result that MessageCentreClass sends under
            // the NotificationBarPermissionResult key.
            MessagingCenter.Subscribe<MessageCentreClass, bool>
                (this,
                    Convert.ToString(MessagingKeys.NotificationBarPermissionResult),
                    async (sender, obj) => {
                        OnRequestSystemAlertWindowPermissionResult(obj);
                    }
                   );
        }

        protected async void UnsubscribeMessagingCentre()
        {
        }

        void OnRequestSystemAlertWindowPermissionResult(bool obj)
        {
            // A true result hides the permission dialog, and a false result shows it.
            if(obj == true)
            {
                ViewModel.IsSystemAlertWindowPermissionDialogVisible = false;
            }
            else
            {
                ViewModel.IsSystemAlertWindowPermissionDialogVisible = true;
            }
        }

        #region Sun Signs
        protected void CreateSunSignsUIPre()
        {
            // Views must be created on the main thread, so building is queued there whatever
            // thread raised the event.
            Device.BeginInvokeOnMainThread(() => {
                CreateSunSignsUI();
            });
        }
        protected async void CreateSunSignsUI()
        {
            if (blnSunSignUICreated)
                return;

            // The flag is set before any view is made, so later calls, such as the one from the
            // next OnAppearing, return at once.
            blnSunSignUICreated = true;

            StackLayout slV = new StackLayout()
            {
                Padding = new Thickness(0, 15),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // Each sign gets one vertical cell: its image above its name, cut to one line. The
            // cell's BindingContext holds the sign so that the tap handler can read it back.
            foreach (var sunSign in ViewModel.SunSigns)
            {
                StackLayout sdH = new StackLayout()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    BindingContext = sunSign,
                    Style = this.Resources["SunSignContainer"] as Style
                };

                Image img = new Image
                {
                    Source = sunSign.ImageUrl,
                    HorizontalOptions = LayoutOptions.Center,
                    Style = this.Resources["SunSignImageStyle"] as Style
                };
                
                Label lblSunSign = new MultiLineLabel
                {
                    Text = sunSign.SunSign,
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Lines = 1,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    TextColor = Color.FromHex("#3a3a3a"),
                    Style = Application.Current.Resources["LabelSmall"] as Style
                };

                sdH.Children.Add(img);
                sdH.Children.Add(lblSunSign);

                TapGestureRecognizer recognizer = new TapGestureRecognizer();
                recognizer.Tapped += OnSunSign_Tapped;
                sdH.GestureRecognizers.Add(recognizer);

                slV.Children.Add(sdH);
            }

            // The strip replaces the content of svSunSigns, and the scroll view is shown only once
            // it has content.
            svSunSigns.Content = slV;
            svSunSigns.IsVisible = true;
        }
        /// <summary>
        /// The sender is the cell StackLayout that received the recognizer in CreateSunSignsUI, and
        /// its BindingContext is the obSunSign.
        /// </summary>
        void OnSunSign_Tapped(object sender, EventArgs e)
        {
            //page navigation
            obSunSign sunSign = (obSunSign)((StackLayout)sender).BindingContext;
            ViewModel.RedirectToSunSignCommand.Execute(sunSign);
        }

        #endregion Sun Sign
        void OnSwiped(object sender, SwipedEventArgs e)
        {
            // Left selects the first slide and right the second, while up and down do nothing.
            // SlideItems needs at least two items, or the indexing throws.
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    ViewModel.SelectedSlideItem = ViewModel.SlideItems[0];
                    break;
                case SwipeDirection.Right:
                    ViewModel.SelectedSlideItem = ViewModel.SlideItems[1];
                    break;
                case SwipeDirection.Up:
                    break;
                case SwipeDirection.Down:
                    break;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            // The carousel cvview takes the stack layout's current height.
            cvview.HeightRequest = stackLayout.Height;
        }
        private void OnSizeChangedGrid(object sender, EventArgs e)
        {
            var grid = (Grid)sender;
            // Only a taller grid changes the carousel. For example, grid heights of 300 and then
            // 250 leave cvview at 300 + 90 + 10 = 400.
            if (grid.Height > gridHeight)
            {
                gridHeight = grid.Height;
                cvview.HeightRequest = gridHeight + 90 + 10; //one 90 for extra separation on carousel, second 10 for extra margin/padding at default at both grid or carousel sides
            }
        }
    }
}

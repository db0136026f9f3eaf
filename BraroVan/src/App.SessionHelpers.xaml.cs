/*
 * Static state flags and UI helpers on the App class, built up after the constructor loads the
 * XAML and calls Init. One helper ends every open chat page's session, another trims the detail
 * navigation stack to its first and last pages, and a third builds an expert header view. The
 * helpers reach the UI through App.CurrentApp.MainPage and swallow any exception, so failures are
 * silent.
 */
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Net.Http;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using SQLite;
using BraroVan.Pages.Chat;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace BraroVan
{
    public partial class App : Xamarin.Forms.Application
    {
        public static string SiteId = "2";

        public static bool DonotStartSignalRForTesting = false;
        
        public static bool StartBgSignalService = false;
        
        public static bool CallToExpertInOneStep = false;

        public static int NoOfTriesToStartSignalRClient = 0;

        public static bool IsOnlineStatusUserUpdated = false;


        /// <summary>
        /// The Unix epoch as a UTC DateTime.
        /// </summary>
        private static readonly DateTime Jan1St1970 = new DateTime
           (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static bool m_IsAppWentToBg = false;

        public App()
        {
            // Loads the XAML-declared resources and members before Init runs.
            InitializeComponent();

            Init();
        }

        public static bool IsInternetAvailable = true;
        
        public static bool IsAppLaunchingForFirstTime = true;

        public static bool IsAppLaunchedAsNew = false;

        public static bool IsAppWentToBgFully = false;

        public static int LastOnlineStatusUpdatedSecondsBack = 3595; //Its a big number, but does not matter

        public static bool IsCheckingSignalRConnectionStatus = false;

        /// <summary>
        /// Returns at once unless MainPage is a RootPage. Otherwise it passes sro to every ChatPage
        /// in the detail navigation stack. Each page's call has its own try/catch, so one failing
        /// page does not stop the rest. Nothing is awaited, so the work runs synchronously and the
        /// returned task is already complete.
        /// </summary>
        public static async Task EndChatSessionPageAfterTimeout(SessionRequestObject sro)
        {
            try
            {
                var rootPage = App.CurrentApp.MainPage as RootPage;
                if (rootPage == null)
                    return;

                foreach (var page in rootPage.Detail.Navigation.NavigationStack)
                {
                    var chatPage = page as ChatPage;
                    if (chatPage != null)
                    {
                        try
                        {
                            chatPage.EndChatSessionAsPerFcmNotification(sro);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps only the root page and the top page of the detail stack. With five pages (indices
        /// 0 to 4), the loop removes 3, 2 and then 1. Going downward means each removal never
        /// shifts an index the loop has yet to visit. With two or fewer pages nothing happens. If
        /// MainPage is not a MasterDetailPage, the cast throws and the catch swallows it.
        /// </summary>
        public static async void RemoveIntermediatePages()
        {
            try
            {
                var masterDetailPage = (MasterDetailPage)App.CurrentApp.MainPage;
                int count = masterDetailPage.Detail.Navigation.NavigationStack.Count;
                if (count > 2)
                {
                    for (int index = count - 2; index >= 1; index--)
                    {
                        Page page = masterDetailPage.Detail.Navigation.NavigationStack[index];
                        masterDetailPage.Detail.Navigation.RemovePage(page);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The first label binds to CatalogExpert.ScreenName on its BindingContext. The image and
        /// the second label use TemplateBinding, so they resolve only when the view sits inside a
        /// ControlTemplate, against the templated parent. The image's path goes through that
        /// parent's Parent.
        /// </summary>
        public static View CreateExpertHeaderView()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var expertNameLabel = new Label
            {
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start
            };
            expertNameLabel.SetBinding(Label.TextProperty, new Binding("CatalogExpert.ScreenName"));

            var expertImage = new Image
            {
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 100
            };
            expertImage.SetBinding(Image.SourceProperty, new TemplateBinding("Parent.CatalogExpert.ThumbnailImageUrl"));

            var templatedNameLabel = new Label
            {
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start
            };
            templatedNameLabel.SetBinding(Label.TextProperty, new TemplateBinding("CatalogExpert.ScreenName"));

            var innerStack = new StackLayout { Orientation = StackOrientation.Vertical };
            innerStack.Children.Add(expertNameLabel);
            innerStack.Children.Add(expertImage);
            innerStack.Children.Add(templatedNameLabel);

            var outerStack = new StackLayout();
            // Placing the content in the auto-height row sizes the header to its content. The star
            // row stays empty and takes the remaining height.
            Grid.SetRow(outerStack, 0);
            outerStack.Children.Add(innerStack);

            grid.Children.Add(outerStack);
            return grid;
        }
       
        public static int AnimationSpeed = 250; //Control the common animation speed
    }
}

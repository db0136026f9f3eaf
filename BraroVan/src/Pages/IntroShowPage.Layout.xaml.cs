/*
 * Builds the intro page's whole layout in code. Page-level converters and idiom-dependent sizes
 * and styles go into Resources first, then the grid is built with a carousel, indicator, sign-up
 * and sign-in buttons, error and retry panels and a busy spinner, all bound to view model
 * properties.
 */
using BraroVan.Converters;
using BraroVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using BraroVan.Services;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroShowPage :IntroShowPageXaml
    {
        public IntroShowPage ()
		{			
			InitializeComponent ();
            On<Xamarin.Forms.PlatformConfiguration.Android>();
		}

        private void InitializeComponent()
        {
            var inverseBooleanConverter = new InverseBooleanConverter();
            var stringToIsVisibleConverter = new StringToIsVisibleConverter();
            var moreThanOneToBoolConverter = new MoreThanOneToBoolConverter();

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            resources.Add("StringToIsVisibleConverter", stringToIsVisibleConverter);
            resources.Add("MoreThanOneToBoolConverter", moreThanOneToBoolConverter);

            var logoWidth = new OnIdiom<double>
            {
                Default = 46d,
                Phone = SameOnAllPlatforms("46"),
                Tablet = SameOnAllPlatforms("70"),
                Desktop = SameOnAllPlatforms("70"),
                TV = SameOnAllPlatforms("70"),
                Watch = SameOnAllPlatforms("46")
            };
            resources.Add("LogoWidth", logoWidth);

            var logoHeight = new OnIdiom<double>
            {
                Default = 46d,
                Phone = SameOnAllPlatforms("46"),
                Tablet = SameOnAllPlatforms("70"),
                Desktop = SameOnAllPlatforms("70"),
                TV = SameOnAllPlatforms("70"),
                Watch = SameOnAllPlatforms("46")
            };
            resources.Add("LogoHeight", logoHeight);

            var logoStyle = new Style(typeof(Image));
            logoStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = (double)logoWidth });
            logoStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = (double)logoHeight });
            resources.Add("LogoStyle", logoStyle);

            var introButtonHorizontalOptions = new OnIdiom<LayoutOptions>
            {
                Default = LayoutOptions.FillAndExpand,
                Phone = LayoutOptions.FillAndExpand,
                Tablet = LayoutOptions.Center
            };
            resources.Add("IntroButtonHorizontalOptions", introButtonHorizontalOptions);

            var introButtonMinWidthRequest = new OnIdiom<double>
            {
                Default = 200d,
                Phone = new OnPlatform<double> { Android = 200d, WinPhone = 200d, iOS = 200d },
                Tablet = new OnPlatform<double> { Android = 400d, WinPhone = 300d, iOS = 300d }
            };
            resources.Add("IntroButtonMinWidthRequest", introButtonMinWidthRequest);

            var introButtonStyle = new Style(typeof(Button));
            introButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = (LayoutOptions)introButtonHorizontalOptions });
            introButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.FromHex("#864491") });
            introButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 5 });
            introButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            introButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#4a6094") });
            introButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            introButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = FindResource("MediumFontSize") });
            resources.Add("IntroButtonStyle", introButtonStyle);

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(15d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            indicatorView = new IndicatorView
            {
                IndicatorColor = Color.LightGray,
                SelectedIndicatorColor = Color.FromHex("#444444"),
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0d, 5d, 0d, 10d)
            };
            indicatorView.SetBinding(VisualElement.IsVisibleProperty, new Binding("SlideItems.Count", converter: moreThanOneToBoolConverter));
            Grid.SetRow(indicatorView, 1);

            var carouselLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(carouselLayout, 0);

            cvview = new CarouselView();
            cvview.IndicatorView = indicatorView;
            cvview.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SlideItems"));
            var slideItemTemplate = new SlideItemTemplate();
            slideItemTemplate.parentValues = new object[] { null, cvview, carouselLayout, contentGrid, rootGrid, this };
            slideItemTemplate.root = this;
            var slideTemplate = new DataTemplate(slideItemTemplate.LoadDataTemplate);
            slideItemTemplate.parentValues[0] = slideTemplate;
            cvview.ItemTemplate = slideTemplate;
            carouselLayout.Children.Add(cvview);
            contentGrid.Children.Add(carouselLayout);

            contentGrid.Children.Add(indicatorView);

            var actionsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End
            };
            actionsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusyOnLoad", converter: inverseBooleanConverter));
            Grid.SetRow(actionsLayout, 2);

            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            buttonsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsErrorConnectingOnLoad", converter: inverseBooleanConverter));

            var joinNowButton = new Button
            {
                BackgroundColor = (Color)FindResource("SiteThemeColor"),
                BorderColor = (Color)FindResource("SiteThemeColor"),
                HorizontalOptions = (LayoutOptions)introButtonHorizontalOptions,
                MinimumWidthRequest = (double)introButtonMinWidthRequest,
                Style = (Style)FindResource("buttonStyle"),
                Text = "Join now"
            };
            joinNowButton.Clicked += OnButtonGoToSignUpNPageClicked;
            buttonsLayout.Children.Add(joinNowButton);

            var hiddenJoinNowButton = new Button
            {
                IsVisible = false,
                BackgroundColor = (Color)FindResource("SiteThemeColor"),
                BorderColor = (Color)FindResource("SiteThemeColor"),
                HorizontalOptions = (LayoutOptions)introButtonHorizontalOptions,
                MinimumWidthRequest = (double)introButtonMinWidthRequest,
                Style = (Style)FindResource("buttonStyle"),
                Text = "Join now"
            };
            hiddenJoinNowButton.Clicked += OnButtonGoToSignUpPageClicked;
            buttonsLayout.Children.Add(hiddenJoinNowButton);

            var hiddenSignInButton = new Button
            {
                IsVisible = false,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("LinkNoUnderline"),
                Text = "Sign in",
                TextColor = (Color)FindResource("SiteThemeColor")
            };
            hiddenSignInButton.Clicked += OnButtonGoToSignInPageClicked;
            buttonsLayout.Children.Add(hiddenSignInButton);

            var signInButton = new Button
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("LinkNoUnderline"),
                Text = "Sign in",
                TextColor = (Color)FindResource("SiteThemeColorBrightest")
            };
            signInButton.Clicked += OnButtonGoToSignInNPageClicked;
            buttonsLayout.Children.Add(signInButton);

            actionsLayout.Children.Add(buttonsLayout);

            var errorLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End
            };
            errorLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsErrorConnectingOnLoad"));

            var errorMessageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            var errorMessageLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource("LabelMedium"),
                Text = "Not able to connect. Please try after some time.",
                VerticalOptions = LayoutOptions.Start
            };
            errorMessageLayout.Children.Add(errorMessageLabel);
            errorLayout.Children.Add(errorMessageLayout);

            var retryLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var retryButton = new Button
            {
                BackgroundColor = (Color)FindResource("SiteThemeColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)FindResource("buttonStyle"),
                Text = "Retry"
            };
            retryButton.SetBinding(Button.CommandProperty, new Binding("RetryCommand"));
            retryLayout.Children.Add(retryButton);
            errorLayout.Children.Add(retryLayout);

            actionsLayout.Children.Add(errorLayout);
            contentGrid.Children.Add(actionsLayout);

            var busyLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.End
            };
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusyOnLoad"));
            Grid.SetRow(busyLayout, 2);

            var busyIndicator = new ActivityIndicator
            {
                Margin = new Thickness(0d),
                HeightRequest = 50d,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50d,
                Color = Color.FromHex("#8A5692")
            };
            busyIndicator.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusyOnLoad"));
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusyOnLoad"));
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusyOnLoad"));
            busyLayout.Children.Add(busyIndicator);
            contentGrid.Children.Add(busyLayout);

            rootGrid.Children.Add(contentGrid);
            Content = rootGrid;
        }

        private static OnPlatform<double> SameOnAllPlatforms(string value)
        {
            var onPlatform = new OnPlatform<double>();
            onPlatform.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = value });
            onPlatform.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = value });
            onPlatform.Platforms.Add(new On { Platform = new List<string> { "UWP" }, Value = value });
            return onPlatform;
        }

        /// <summary>
        /// Unlike the template's lookup, this returns null for a missing key instead of throwing.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }

}

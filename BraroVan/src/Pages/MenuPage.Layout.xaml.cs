/*
 * Builds the whole menu in code: a tappable profile header sits above a scroll view of white
 * sections split by one-unit grey lines, and a version label closes the list. The page title,
 * icon, greeting, version text and which sections are visible all come from bindings on the
 * binding context. Each tappable row gets its own ClassId and a tap recognizer wired to
 * OnMenuItemClicked. Colours, styles and font sizes are read by key from the application's
 * resource dictionary.
 */
using System;

using Xamarin.Forms;

using BraroVan.Helpers;
using BraroVan.Views;
using BraroVan.Views.Root;


using BraroVan.Models;

namespace BraroVan.Pages
{
    public partial class MenuPage : ContentPage
    {
        #region fields

        private bool menuTapped = false;

        private ScrollView svMenu;
        private StackLayout FirstStackLayoutInScrollView;

        #endregion

        #region ctor

        public MenuPage()
        {
            InitializeComponent();
        }

        #endregion

        #region layout

        /// <summary>
        /// Children are added in display order, top to bottom. Each optional section binds its
        /// separator to the same flag as the section (IsUserTypeExpert or IsAppForAdmin), so a
        /// hidden section leaves no stray line.
        /// </summary>
        private void InitializeComponent()
        {
            SetBinding(TitleProperty, "Title");
            SetBinding(IconProperty, "Icon");
            BackgroundColor = Device.RuntimePlatform == Device.Android ? Color.FromHex("#F7F7F7") : Color.Default;

            var root = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Profile header
            var profileHeader = new StackLayout
            {
                ClassId = "MyProfile",
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GetResource<Color>("SiteThemeColorBrightest"),
                Padding = new Thickness(20, 25, 20, 25)
            };
            AddTapHandler(profileHeader);
            profileHeader.Children.Add(new Label
            {
                Style = GetResource<Style>("FontAwesome"),
                FontSize = GetResource<double>("LargeFontSize"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                Text = FontAwesome.FAUser,
                VerticalOptions = LayoutOptions.Center
            });
            var greetingLabel = new Label
            {
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            greetingLabel.SetBinding(Label.TextProperty, "ScreenName", stringFormat: "Hello {0}");
            profileHeader.Children.Add(greetingLabel);
            profileHeader.Children.Add(new Label
            {
                Style = GetResource<Style>("FontAwesome"),
                FontSize = GetResource<double>("SmallFontSize"),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = FontAwesome.FAChevronRight,
                VerticalOptions = LayoutOptions.Center
            });
            root.Children.Add(profileHeader);

            FirstStackLayoutInScrollView = new StackLayout { Spacing = 0 };

            // Account activity
            var accountSection = CreateSection();
            accountSection.Children.Add(CreateSectionHeader("Account Activity"));
            accountSection.Children.Add(CreateMenuItem("MyOrders", FontAwesome.FAShoppingBag, "My Orders"));
            accountSection.Children.Add(CreateMenuItem("ClientBillingSummary", FontAwesome.FACreditCard, "Billing Summary"));
            accountSection.Children.Add(CreateMenuItem("AddFunds", FontAwesome.FABriefcase, "My Wallet"));
            FirstStackLayoutInScrollView.Children.Add(accountSection);

            // Expert account
            var expertSeparator = CreateSeparator();
            expertSeparator.SetBinding(IsVisibleProperty, "IsUserTypeExpert");
            FirstStackLayoutInScrollView.Children.Add(expertSeparator);

            var expertSection = CreateSection();
            expertSection.SetBinding(IsVisibleProperty, "IsUserTypeExpert");
            expertSection.Children.Add(CreateSectionHeader("Expert Account"));
            var sessionsText = new StackLayout
            {
                Margin = new Thickness(15, 0, 0, 0),
                Spacing = 0
            };
            sessionsText.Children.Add(new Label
            {
                Style = GetResource<Style>("LabelMediumDecorativeFontMedium"),
                Text = "My Client Sessions"
            });
            sessionsText.Children.Add(new Label
            {
                Style = GetResource<Style>("LabelLightSmall"),
                Text = "Pending/Completed"
            });
            expertSection.Children.Add(CreateMenuItem("MyClientSessionsPending", FontAwesome.FAShoppingBasket, sessionsText));
            expertSection.Children.Add(CreateMenuItem("ExpertEarnings", FontAwesome.FAMoney, "My Earnings"));
            expertSection.Children.Add(CreateMenuItem("ExpertSettings", FontAwesome.FACogs, "Settings"));
            FirstStackLayoutInScrollView.Children.Add(expertSection);

            // Support
            FirstStackLayoutInScrollView.Children.Add(CreateSeparator());

            var supportSection = CreateSection();
            var supportText = new StackLayout { Spacing = 0 };
            supportText.Children.Add(new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                Text = "Need help?",
                Style = GetResource<Style>("LabelMediumDecorativeFontMedium"),
                TextColor = Color.Black
            });
            supportText.Children.Add(new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                Text = "Contact our support team",
                Style = GetResource<Style>("LabelLightSmall"),
                FontSize = GetResource<double>("SmallFontSize"),
                TextColor = Color.FromHex("#888888")
            });
            supportSection.Children.Add(CreateMenuItem("ContactUs", FontAwesome.FAEnvelopeO, supportText));
            FirstStackLayoutInScrollView.Children.Add(supportSection);

            // About
            FirstStackLayoutInScrollView.Children.Add(CreateSeparator());

            var aboutSection = CreateSection();
            aboutSection.Children.Add(CreateMenuItem("AboutUsHome", FontAwesome.FAInfoCircle, "About us"));
            FirstStackLayoutInScrollView.Children.Add(aboutSection);

            // Admin only
            var webViewSeparator = CreateSeparator();
            webViewSeparator.SetBinding(IsVisibleProperty, "IsAppForAdmin");
            FirstStackLayoutInScrollView.Children.Add(webViewSeparator);

            var webViewSection = CreateSection();
            webViewSection.SetBinding(IsVisibleProperty, "IsAppForAdmin");
            webViewSection.Children.Add(CreateMenuItem("WebViewPage", FontAwesome.FAInfoCircle, "Web View"));
            FirstStackLayoutInScrollView.Children.Add(webViewSection);

            var adminSeparator = CreateSeparator();
            adminSeparator.SetBinding(IsVisibleProperty, "IsAppForAdmin");
            FirstStackLayoutInScrollView.Children.Add(adminSeparator);

            var adminSection = CreateSection();
            adminSection.SetBinding(IsVisibleProperty, "IsAppForAdmin");
            adminSection.Children.Add(CreateMenuItem("Admin", FontAwesome.FAUserCircle, "Admin"));
            FirstStackLayoutInScrollView.Children.Add(adminSection);

            // Version
            var versionLabel = new Label { Margin = new Thickness(15, 15, 15, 15) };
            versionLabel.SetBinding(Label.TextProperty, "CurrentVersion", stringFormat: "Version {0}");
            versionLabel.Style = GetResource<Style>("LabelMediumDecorativeFontRegular");
            versionLabel.FontSize = GetResource<double>("SmallFontSize");
            versionLabel.TextColor = Color.FromHex("#AAAAAA");
            FirstStackLayoutInScrollView.Children.Add(versionLabel);

            svMenu = new ScrollView { Content = FirstStackLayoutInScrollView };
            root.Children.Add(svMenu);

            Content = root;
        }

        private void AddTapHandler(View view)
        {
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnMenuItemClicked;
            view.GestureRecognizers.Add(tapGesture);
        }

        /// <summary>
        /// The text is wrapped in a label with a 15-unit left margin, so plain rows line up with
        /// rows that pass composite content.
        /// </summary>
        private StackLayout CreateMenuItem(string classId, string icon, string text)
        {
            return CreateMenuItem(classId, icon, new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                Text = text
            });
        }

        /// <summary>
        /// The tap recognizer sits on the whole row, icon included, and the ClassId passed in is
        /// set on the element that raises the tap.
        /// </summary>
        private StackLayout CreateMenuItem(string classId, string icon, View content)
        {
            var item = new StackLayout
            {
                ClassId = classId,
                Margin = new Thickness(0, 9),
                Orientation = StackOrientation.Horizontal
            };
            AddTapHandler(item);
            item.Children.Add(new Label
            {
                Style = GetResource<Style>("FontAwesome"),
                TextColor = Color.FromHex("#AAAAAA"),
                FontSize = GetResource<double>("LargeFontSize"),
                HorizontalOptions = LayoutOptions.Start,
                Text = icon,
                VerticalOptions = LayoutOptions.Center
            });
            item.Children.Add(content);
            return item;
        }

        private static StackLayout CreateSection()
        {
            return new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(20, 15, 15, 15)
            };
        }

        private static Label CreateSectionHeader(string text)
        {
            return new Label
            {
                Margin = new Thickness(0, 9),
                Text = text,
                Style = GetResource<Style>("LabelMediumDecorativeFontMedium"),
                TextColor = GetResource<Color>("SiteThemeColorBrightest")
            };
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                Margin = new Thickness(0, 0),
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#DDDDDD")
            };
        }

        /// <summary>
        /// Casts the dictionary value straight to T, so a value of another type throws
        /// InvalidCastException. Unboxing needs the exact type, so a double request fails even for
        /// a resource stored as an int.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        #endregion
    }
}

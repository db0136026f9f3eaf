/*
 * Builds, in code, the page for an order whose payment did not succeed. A spinner and a scrolling
 * content column share one grid cell and swap visibility on IsBusy. The column holds the heading,
 * a summary frame of amount rows with two action buttons, and the order item list. Visibility,
 * text and commands all come from bindings against the binding context. CreateAmountSection and
 * CreateAmountRow build the repeated caption and amount rows. FindApplicationResource reads shared
 * styles and converters, and gives default(T) when one is missing.
 */
using BraroVan.ViewModels;
using BraroVan.Views;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Models;
using BraroVan.Converters;
using BraroVan.Views.Billing;

namespace BraroVan.Pages
{
    public partial class OrderDetailsPendingFailedPage : OrderDetailsPendingFailedPageXaml
    {
        /// <summary>
        /// The spinner and the scroll view sit in the same grid cell and overlap, so the IsBusy
        /// bindings alone decide which one is seen.
        /// </summary>
        private Grid mainGridView;
        private TargetMemberView targetMemberView;
        private OrderItemsView fab;

        public OrderDetailsPendingFailedPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stands in for a XAML load and builds everything in one pass. Exactly one action shows at
        /// a time, because the Allocate Funds grid binds to AllocateFundsCase and Retry to pay
        /// binds to its inverse. Funds To Process needs three things together:
        /// IsFundsToProcessViaPGVisible, a false IsOrderItemsContainOnlyAddFunds, and a true
        /// converter result on ClientBalanceINR.
        /// </summary>
        private void InitializeComponent()
        {
            var inverseBooleanConverter = new InverseBooleanConverter();

            var retryToPayButtonStyle = new Style(typeof(Button));
            retryToPayButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = Color.FromHex("#772c76") });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#882b87") });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Color.White });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 6 });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 1d });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = FindApplicationResource<object>("MediumFontSize") });
            retryToPayButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = FindApplicationResource<object>("ButtonHeightRequest") });

            Resources = new ResourceDictionary();
            Resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            Resources.Add("DateFormatConverter", new DateFormatConverter());
            Resources.Add("RetryToPayButtonStyle", retryToPayButtonStyle);

            BackgroundColor = Color.White;
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var moreThanZeroToBoolConverter = FindApplicationResource<IValueConverter>("MoreThanZeroToBoolConverter");
            var mediumLabelStyle = FindApplicationResource<Style>("LabelMediumDecorativeFontMedium");

            // Busy indicator
            var activityIndicator = new ActivityIndicator
            {
                HeightRequest = 40,
                IsRunning = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 40
            };
            activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));

            // Heading
            var headingLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Style = mediumLabelStyle,
                TextColor = FindApplicationResource<Color>("SiteThemeColorBrightest"),
                Text = "Payment not successful."
            };
            var headingInnerGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
            headingInnerGrid.Children.Add(headingLabel);
            var headingGrid = new Grid
            {
                ClassId = "OrderFailedPendingHeading",
                Padding = new Thickness(0, 0, 0, 10)
            };
            headingGrid.Children.Add(headingInnerGrid);
            var topPanel = new StackLayout
            {
                ClassId = "TopPanel",
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15, 0, 15, 0)
            };
            topPanel.Children.Add(headingGrid);

            // Sub total
            var subTotalPanel = CreateAmountSection("SubTotalOrderItems", "IsSubTotalOrderItemsVisible",
                "Sub Total", "CatalogOrder.ItemsValueINR", "CatalogOrder.ItemsValueUSD", false, mediumLabelStyle);

            // Shipping charges
            var shippingChargesPanel = CreateAmountSection("ShippingCharges", "IsShippingChargesVisible",
                "Shipping Charges", "CatalogOrder.ShippingChargesINR", "CatalogOrder.ShippingChargesUSD", true, mediumLabelStyle);

            // Grand total
            var grandTotalPanel = CreateAmountSection("GrandTotal", "IsGrandTotalVisible",
                "Total Amount", "CatalogOrder.OrderValueINR", "CatalogOrder.OrderValueUSD", true, mediumLabelStyle);

            // Existing balance
            var existingBalanceContent = new StackLayout();
            existingBalanceContent.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("CatalogClientBillingAccountInfo.ClientBalanceINR", converter: moreThanZeroToBoolConverter));
            existingBalanceContent.Children.Add(CreateAmountRow("Existing Balance",
                "CatalogClientBillingAccountInfo.ClientBalanceINR", "CatalogClientBillingAccountInfo.ClientBalanceUSD", false, mediumLabelStyle));
            existingBalanceContent.Children.Add(CreateSeparator());
            var existingBalancePanel = new StackLayout
            {
                ClassId = "Existing Balance",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            existingBalancePanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExistingBalanceVisible"));
            existingBalancePanel.Children.Add(existingBalanceContent);

            // Funds to process via payment gateway
            var fundsToProcessContent = new StackLayout();
            fundsToProcessContent.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("CatalogClientBillingAccountInfo.ClientBalanceINR", converter: moreThanZeroToBoolConverter));
            fundsToProcessContent.Children.Add(CreateAmountRow("Funds To Process",
                "FundsToProcessViaPGINR", "FundsToProcessViaPGUSD", false, mediumLabelStyle));
            fundsToProcessContent.Children.Add(CreateSeparator());
            var fundsToProcessInnerPanel = new StackLayout
            {
                ClassId = "FundsToProcessViaPG",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            fundsToProcessInnerPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsOrderItemsContainOnlyAddFunds", converter: inverseBooleanConverter));
            fundsToProcessInnerPanel.Children.Add(fundsToProcessContent);
            var fundsToProcessPanel = new StackLayout
            {
                ClassId = "FundsToProcessViaPG",
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            fundsToProcessPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFundsToProcessViaPGVisible"));
            fundsToProcessPanel.Children.Add(fundsToProcessInnerPanel);

            // Allocate funds from existing balance
            var notePanel = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            notePanel.Children.Add(new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "Note: "
            });
            notePanel.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = "Your existing balance is more than Item Price. You can allocate funds from existing balance."
            });
            var allocateFundsButton = new Button
            {
                Margin = new Thickness(0, 20, 0, 10),
                Style = retryToPayButtonStyle,
                Text = "Allocate Funds"
            };
            allocateFundsButton.SetBinding(Button.CommandProperty, new Binding("AllocateFundsCommand"));
            var allocatePanel = new StackLayout { Orientation = StackOrientation.Vertical };
            allocatePanel.Children.Add(notePanel);
            allocatePanel.Children.Add(allocateFundsButton);
            var allocateButtonGrid = new Grid { ClassId = "AllocateButton" };
            allocateButtonGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllocateFundsCase"));
            allocateButtonGrid.Children.Add(allocatePanel);

            // Retry to pay
            var retryToPayButton = new Button
            {
                ClassId = "ProceedToPayViaPGButton",
                Margin = new Thickness(0, 20, 0, 10),
                Style = retryToPayButtonStyle,
                Text = "Retry to pay"
            };
            retryToPayButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("AllocateFundsCase", converter: inverseBooleanConverter));
            retryToPayButton.SetBinding(Button.CommandProperty, new Binding("RetryToPayCommand"));

            var bottomPanel = new StackLayout
            {
                ClassId = "BottomPanel",
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(5, 0, 5, 0)
            };
            bottomPanel.Children.Add(subTotalPanel);
            bottomPanel.Children.Add(shippingChargesPanel);
            bottomPanel.Children.Add(grandTotalPanel);
            bottomPanel.Children.Add(existingBalancePanel);
            bottomPanel.Children.Add(fundsToProcessPanel);
            bottomPanel.Children.Add(allocateButtonGrid);
            bottomPanel.Children.Add(retryToPayButton);

            var summaryFrame = new Frame
            {
                HasShadow = true,
                CornerRadius = 5f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#F2ECEF"),
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(10, 0, 10, 10),
                Content = bottomPanel
            };

            // Order items heading
            var orderItemsHeading = new StackLayout { Padding = new Thickness(15, 10, 15, 0) };
            orderItemsHeading.Children.Add(new Label
            {
                FontFamily = FindApplicationResource<string>("DecorativeFontBold"),
                Text = "Order Items:"
            });
            orderItemsHeading.Children.Add(CreateSeparator());

            targetMemberView = new TargetMemberView();

            fab = new OrderItemsView { BackgroundColor = Color.Transparent };
            fab.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("OrderItems"));

            var contentPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 15, 0, 15)
            };
            contentPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: inverseBooleanConverter));
            contentPanel.Children.Add(targetMemberView);
            contentPanel.Children.Add(topPanel);
            contentPanel.Children.Add(summaryFrame);
            contentPanel.Children.Add(orderItemsHeading);
            contentPanel.Children.Add(fab);

            var scrollView = new ScrollView { Content = contentPanel };

            mainGridView = new Grid();
            mainGridView.Children.Add(activityIndicator);
            mainGridView.Children.Add(scrollView);

            Content = mainGridView;
        }

        /// <summary>
        /// Puts the row and its separator in one stack, so a false flag hides both; for example,
        /// IsGrandTotalVisible false removes the whole Total Amount block.
        /// </summary>
        private static StackLayout CreateAmountSection(string classId, string visibilityPath, string caption,
            string inrPath, string usdPath, bool smallUsdFont, Style captionStyle)
        {
            var section = new StackLayout
            {
                ClassId = classId,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            section.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
            section.Children.Add(CreateAmountRow(caption, inrPath, usdPath, smallUsdFont, captionStyle));
            section.Children.Add(CreateSeparator());
            return section;
        }

        private static StackLayout CreateAmountRow(string caption, string inrPath, string usdPath,
            bool smallUsdFont, Style captionStyle)
        {
            var captionLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Text = caption,
                Style = captionStyle,
                VerticalTextAlignment = TextAlignment.Start
            };

            var inrLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                Style = captionStyle,
                VerticalTextAlignment = TextAlignment.Center
            };
            // With ItemsValueINR 1500 this label reads "Rs 1500", and the USD label below reads "
            // ($ 20)" for 20.
            inrLabel.SetBinding(Label.TextProperty, new Binding(inrPath, stringFormat: "Rs {0}"));

            var usdLabel = new Label();
            // Xamarin.Forms ranks a value set directly above a style setter, so this 11 still
            // holds after the LabelSmall style is assigned below.
            if (smallUsdFont)
            {
                usdLabel.FontSize = 11;
            }
            usdLabel.HorizontalTextAlignment = TextAlignment.End;
            usdLabel.Style = FindApplicationResource<Style>("LabelSmall");
            usdLabel.SetBinding(Label.TextProperty, new Binding(usdPath, stringFormat: " ($ {0})"));
            usdLabel.VerticalTextAlignment = TextAlignment.Center;

            var amountPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Vertical
            };
            amountPanel.Children.Add(inrLabel);
            amountPanel.Children.Add(usdLabel);

            var row = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            row.Children.Add(captionLabel);
            row.Children.Add(amountPanel);
            return row;
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.FromHex("#DDDDDD"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Returns default(T) when there is no running Application, no resources, no such key, or a
        /// value of another type. For example, a missing "MediumFontSize" becomes a null setter
        /// value.
        /// </summary>
        private static T FindApplicationResource<T>(string key)
        {
            object value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return default(T);
        }
    }
}

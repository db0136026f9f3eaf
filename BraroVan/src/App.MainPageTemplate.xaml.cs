/*
 * Builds in code the visual tree of a control template for the main page: a top bar, a
 * ContentPresenter slot for the page's own content, and a five-tab bottom menu. The template keeps
 * no state of its own. Visibility, title, badge counts, tab colours and tap commands all come
 * through TemplateBinding paths rooted at the templated page's BindingContext. Helper methods
 * build the repeated pieces (tap gestures, icon buttons, badge buttons, tabs, separators), and all
 * of them read styles, colours, sizes and converters from the application Resources, so those keys
 * must be present before the template is built. Badge buttons and tabs send their taps to one
 * shared command and tell targets apart by a string parameter.
 */
using BraroVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Controls;

namespace BraroVan
{
    public partial class App : Application
    {
        #region Main page template
        /// <summary>
        /// Shared by the bottom menu's top line and the vertical separators between tabs, so both
        /// stay the same light grey.
        /// </summary>
        private static readonly Color MenuSeparatorColor = Color.FromRgb(233, 233, 233);

        /// <summary>
        /// Every badge button and bottom tab binds its tap to this single command, and the command
        /// parameter tells which item was tapped. Renaming this path breaks all of them at once.
        /// </summary>
        private const string HomeMenuItemClickCommandPath = "BindingContext.CurrentHomeMenuViewModel.OnHomeMenuItemClickCommand";

        /// <summary>
        /// Each call creates a new tree. The root has three rows: the top bar and bottom menu size
        /// to their content (Auto), and the page content in the Star row takes whatever height is
        /// left between them.
        /// </summary>
        private View CreateMainPageTemplateContent()
        {
            Grid rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            #region Top bar
            Grid topBarGrid = new Grid
            {
                BackgroundColor = (Color)Resources["SiteThemeColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(topBarGrid, 0);
            // Hides the whole bar, including the title and all its buttons, whatever the
            // per-button visibility flags say.
            topBarGrid.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.CurrentHomeMenuViewModel.IsMainPageTemplateTopBarVisible"));
            topBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The fixed 54-unit row matches the 54 HeightRequest of the hamburger and back
            // buttons.
            topBarGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });

            StackLayout topBarStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            // StartAndExpand gives this group all spare width, which pushes rightStack against the
            // right edge.
            StackLayout leftStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            // The hamburger and back buttons each have their own visibility flag, so the page can
            // show either one. Their parameter strings are passed unchanged to the page's
            // commands.
            leftStack.Children.Add(CreateTopBarButton("BindingContext.IsIconHamburgerVisible", "BindingContext.OnMyHamburgerButtonClickCommand", "NoParam", FontAwesome.FABars));
            leftStack.Children.Add(CreateTopBarButton("BindingContext.IsIconBackVisible", "BindingContext.OnBackButtonClickCommand", "BackButtonClick", FontAwesome.FAChevronLeft));

            // The title is added to leftStack after the buttons, so it sits just to the right of
            // whichever icon is visible.
            StackLayout titleStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center
            };
            Label titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)Resources["LabelLarge"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.Title"));
            titleStack.Children.Add(titleLabel);
            leftStack.Children.Add(titleStack);
            topBarStack.Children.Add(leftStack);

            StackLayout rightStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            // One flag shows or hides the cart and mail buttons together.
            rightStack.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.CurrentHomeMenuViewModel.IsTopMailBoxIconVisible"));

            // StyleId and the later RegisterName call both use "lblShoppingCart", so this label
            // can be found by that name inside the template tree.
            Label lblShoppingCart = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["FontAwesome"],
                Text = FontAwesome.FAShoppingCart,
                TextColor = (Color)Resources["SiteThemeColorEmbed"],
                FontSize = (double)Resources["MediumFontSizePlus"],
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "lblShoppingCart"
            };
            // The cart badge reads the page's BadgeValueCart, while its tap goes to the shared
            // command with "ShoppingCart".
            rightStack.Children.Add(CreateTopBarBadgeButton("ShoppingCart", lblShoppingCart, "BindingContext.BadgeValueCart"));

            Label mailBoxLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["FontAwesome"],
                Text = FontAwesome.FAEnvelope,
                TextColor = (Color)Resources["SiteThemeColorEmbed"],
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            rightStack.Children.Add(CreateTopBarBadgeButton("MailBox", mailBoxLabel, "BindingContext.BadgeValueMailBox"));

            topBarStack.Children.Add(rightStack);
            topBarGrid.Children.Add(topBarStack);
            rootGrid.Children.Add(topBarGrid);
            #endregion

            #region Page content
            // The templated page's own Content is placed here, in the Star row, so it fills the
            // space between the two bars.
            ContentPresenter contentPresenter = new ContentPresenter
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentPresenter, 1);
            rootGrid.Children.Add(contentPresenter);
            #endregion

            #region Bottom menu
            // The menu height comes from resources rather than from its content. Its visibility is
            // bound to the page context's IsHomeMenuVisible, not to CurrentHomeMenuViewModel as
            // the top bar's is.
            Grid bottomMenuGrid = new Grid
            {
                BackgroundColor = (Color)Resources["MainPageMenuBackgroundColor"],
                HeightRequest = (double)Resources["HeightLowerMenuBar"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            Grid.SetRow(bottomMenuGrid, 2);
            bottomMenuGrid.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.IsHomeMenuVisible"));
            // A 1-unit row holds the separator line above the tabs, and the Star row holds the
            // tabs themselves.
            bottomMenuGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            bottomMenuGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            BoxView topLine = new BoxView
            {
                BackgroundColor = MenuSeparatorColor,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(topLine, 0);
            bottomMenuGrid.Children.Add(topLine);

            Grid menuItemsGrid = new Grid();
            Grid.SetRow(menuItemsGrid, 1);
            // The nine columns alternate: star-sized tab columns at even indices 0–8 and 1-unit
            // separator columns at odd indices 1–7. After the 4 units for separators are taken
            // out, the rest is split 1:1:1:1:1.2, so the last tab gets 1.2/5.2 ≈ 23% and each of
            // the others ≈ 19%.
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            menuItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) });

            // Column numbers passed here must match that layout. Home binds its colour path
            // directly with no converter and sets bindContext. The other tabs run their colour
            // through StringToColorConverter. The command receives the parameter ("Experts"), not
            // the caption ("Advisors").
            menuItemsGrid.Children.Add(CreateBottomMenuItem(0, "Home", true, FontAwesome.FAHome, "BindingContext.CurrentHomeMenuViewModel.HomeMenuTextColor", false, "Home"));
            menuItemsGrid.Children.Add(CreateMenuSeparator(1));
            menuItemsGrid.Children.Add(CreateBottomMenuItem(2, "Experts", false, FontAwesome.FAUsers, "BindingContext.CurrentHomeMenuViewModel.AdvisorsMenuTextColor", true, "Advisors"));
            menuItemsGrid.Children.Add(CreateMenuSeparator(3));
            menuItemsGrid.Children.Add(CreateBottomMenuItem(4, "Pujas", false, FontAwesome.FAFire, "BindingContext.CurrentHomeMenuViewModel.PujasMenuTextColor", true, "Pujas"));
            menuItemsGrid.Children.Add(CreateMenuSeparator(5));
            menuItemsGrid.Children.Add(CreateBottomMenuItem(6, "PostedRequests", false, FontAwesome.FAQuestion, "BindingContext.CurrentHomeMenuViewModel.PostedRequestsMenuTextColor", true, "Questions"));
            menuItemsGrid.Children.Add(CreateMenuSeparator(7));
            menuItemsGrid.Children.Add(CreateBottomMenuItem(8, "MyReadings", false, FontAwesome.FABook, "BindingContext.CurrentHomeMenuViewModel.MyReadingsMenuTextColor", true, "My Readings"));

            bottomMenuGrid.Children.Add(menuItemsGrid);
            rootGrid.Children.Add(bottomMenuGrid);
            #endregion

            // A new NameScope on the root makes name lookups within this tree find the registered
            // label. lblShoppingCart is the only element registered.
            NameScope nameScope = new NameScope();
            NameScope.SetNameScope(rootGrid, nameScope);
            ((INameScope)nameScope).RegisterName("lblShoppingCart", lblShoppingCart);

            return rootGrid;
        }

        /// <summary>
        /// The command is always resolved through TemplateBinding on commandPath. When bindContext
        /// is true, the recognizer's own BindingContext is also bound to the templated parent's
        /// BindingContext. The parameter is a fixed string, and a single tap fires the command.
        /// </summary>
        private static TapGestureRecognizer CreateTapGesture(string commandPath, string commandParameter, bool bindContext)
        {
            TapGestureRecognizer tapGesture = new TapGestureRecognizer();
            if (bindContext)
                tapGesture.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding(commandPath));
            tapGesture.CommandParameter = commandParameter;
            tapGesture.NumberOfTapsRequired = 1;
            return tapGesture;
        }

        /// <summary>
        /// Creates a transparent 50×54 grid, so the whole area, not just the glyph, takes taps. It
        /// shows a white FontAwesome glyph centred in it, and its visibility comes from
        /// isVisiblePath.
        /// </summary>
        private Grid CreateTopBarButton(string isVisiblePath, string commandPath, string commandParameter, string icon)
        {
            Grid buttonGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 54,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50
            };
            // If isVisiblePath does not resolve, the binding leaves IsVisible at its default.
            buttonGrid.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding(isVisiblePath));
            buttonGrid.GestureRecognizers.Add(CreateTapGesture(commandPath, commandParameter, true));
            buttonGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["FontAwesome"],
                Text = icon,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            return buttonGrid;
        }

        /// <summary>
        /// The caller builds and styles the icon label; this method only hosts it. The tap always
        /// goes to the shared home menu command.
        /// </summary>
        private Grid CreateTopBarBadgeButton(string commandParameter, Label iconLabel, string badgeValuePath)
        {
            Grid buttonGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 50
            };
            buttonGrid.GestureRecognizers.Add(CreateTapGesture(HomeMenuItemClickCommandPath, commandParameter, true));
            // The icon is added before the badge in the same cell, so the badge draws over it in
            // the top-right corner.
            buttonGrid.Children.Add(iconLabel);

            BadgeView badgeView = new BadgeView
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 5, 5, 0)
            };
            // The same path is bound twice: visibility goes through MoreThanZeroToBoolConverter,
            // and the text shows the raw value.
            badgeView.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding(badgeValuePath, BindingMode.Default, (IValueConverter)Resources["MoreThanZeroToBoolConverter"]));
            badgeView.SetBinding(BadgeView.TextProperty, new TemplateBinding(badgeValuePath));
            // The badge colour is fixed red rather than taken from the theme resources.
            badgeView.SetValue(BadgeView.BadgeColorProperty, Color.Red);
            buttonGrid.Children.Add(badgeView);
            return buttonGrid;
        }

        /// <summary>
        /// Creates one tab, an icon and caption stacked in one cell, placed in the given column and
        /// filling it so the whole cell takes taps.
        /// </summary>
        private Grid CreateBottomMenuItem(int column, string commandParameter, bool bindContext, string icon, string textColorPath, bool useColorConverter, string text)
        {
            Grid itemGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(itemGrid, column);
            itemGrid.GestureRecognizers.Add(CreateTapGesture(HomeMenuItemClickCommandPath, commandParameter, bindContext));

            // The 14-unit bottom margin keeps the icon above the caption, which shares the cell
            // and aligns to the bottom.
            Label iconLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 14),
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["FontAwesome"],
                Text = icon,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // With no converter, TemplateBinding passes the bound value through unchanged, so the
            // path must already yield a Color.
            IValueConverter converter = useColorConverter ? (IValueConverter)Resources["StringToColorConverter"] : null;
            iconLabel.SetBinding(Label.TextColorProperty, new TemplateBinding(textColorPath, BindingMode.Default, converter));
            itemGrid.Children.Add(iconLabel);

            // The caption is fixed text whose colour comes only from the LabelMicroLight style, so
            // only the icon changes colour with the bound path.
            itemGrid.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["LabelMicroLight"],
                Text = text,
                VerticalOptions = LayoutOptions.End
            });
            return itemGrid;
        }

        private static BoxView CreateMenuSeparator(int column)
        {
            // The 0.5 width sits inside a 1-unit column. The 6-unit top and bottom margins keep
            // the line from touching the menu's edges.
            BoxView separator = new BoxView
            {
                Margin = new Thickness(0, 6, 0, 6),
                BackgroundColor = MenuSeparatorColor,
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 0.5
            };
            // Callers pass the odd column indices that lie between tabs.
            Grid.SetColumn(separator, column);
            return separator;
        }
        #endregion
    }
}

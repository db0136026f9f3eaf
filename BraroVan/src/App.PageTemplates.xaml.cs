/*
 * Builds, in code, the visual trees for two control templates: a plain one that fills the page
 * with its content, and a titled one that puts a 50-unit header bar with a back button and title
 * above the content. Each tree places a ContentPresenter where the templated page's own content
 * appears. The titled header reads its back-button visibility, back command and title from the
 * page's BindingContext through TemplateBindings. It also reads the "SiteThemeColor" and
 * "FontAwesome" entries from the app's Resources, so those keys must exist before it runs.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Uses one star row, so the presenter gets the whole area with nothing around it.
        /// </summary>
        private View CreatePageTemplateContent()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var presenter = new ContentPresenter
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(presenter, 0);
            grid.Children.Add(presenter);

            return grid;
        }

        private View CreateTitledPageTemplateContent()
        {
            var root = new Grid
            {
                RowSpacing = 0
            };
            // A fixed 50-unit header row sits above a star row that takes the rest; on a
            // 700-unit-tall page the content gets 650.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new Grid
            {
                BackgroundColor = (Color)Resources["SiteThemeColor"],
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(header, 0);
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var headerStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            // A 50x50 grid is the tap target, so taps land anywhere in that square and not only on
            // the small chevron glyph.
            var backButton = new Grid
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50
            };
            // A TemplateBinding resolves against the templated page, so this path reaches the
            // page's BindingContext. When the value is false, the button is hidden and takes no
            // taps.
            backButton.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("BindingContext.IsIconBackVisible"));

            // Each single tap runs the bound command with the string "BackButtonClick" as its
            // parameter.
            var backTap = new TapGestureRecognizer
            {
                CommandParameter = "BackButtonClick",
                NumberOfTapsRequired = 1
            };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("BindingContext.OnBackButtonClickCommand"));
            backButton.GestureRecognizers.Add(backTap);

            var backIcon = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Style = (Style)Resources["FontAwesome"],
                Text = Helpers.FontAwesome.FAChevronLeft,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            backButton.Children.Add(backIcon);
            headerStack.Children.Add(backButton);

            // Tail truncation keeps a long title on one line inside the 50-unit bar.
            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)Resources["FontAwesome"],
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.Title"));
            headerStack.Children.Add(titleLabel);

            header.Children.Add(headerStack);
            root.Children.Add(header);

            var presenter = new ContentPresenter
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Row 1 is the star row, below the header.
            Grid.SetRow(presenter, 1);
            root.Children.Add(presenter);

            return root;
        }
    }
}

/*
 * Builds the top-menu frame: the page's content, with a 50-unit bar of two buttons, Profile and
 * Readings, under it. Both buttons run the same TopMenuItemClickCommand on the templated page's
 * BindingContext and differ only in their command parameter. The file also forwards the app's
 * lifecycle events into the background flag kept by AppWentToBg.
 */
using BraroVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Registered under "TopMenuTemplate". Its button styles are read from
        /// Application.Current.Resources at the moment a page applies the template.
        /// </summary>
        private static View CreateTopMenuTemplate()
        {
            var presenter = new ContentPresenter
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The two equal star columns hold the buttons, and the 1-unit middle column holds the
            // separator line.
            var menuGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#F2F2F2"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) }
                }
            };

            var profileButton = new Button
            {
                BackgroundColor = Color.Transparent,
                BorderWidth = 0,
                ClassId = "Profile",
                CommandParameter = "Profile",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["ExpertProfileButtonSelected"],
                Text = "Profile",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(profileButton, 0);
            // Only the Profile button takes the templated page's BindingContext as its own; the
            // Readings button keeps the context it inherits.
            profileButton.SetBinding(BindableObject.BindingContextProperty, new TemplateBinding("BindingContext"));
            profileButton.SetBinding(Button.CommandProperty, new TemplateBinding("BindingContext.TopMenuItemClickCommand"));
            profileButton.Effects.Add(new XLabs.Forms.Controls.TransparentSelectableEffect());
            menuGrid.Children.Add(profileButton);

            // The line is 0.5 wide inside the 1-unit column and inset 6 units at top and bottom.
            var separator = new BoxView
            {
                Margin = new Thickness(0, 6, 0, 6),
                BackgroundColor = Color.FromHex("#CCCCCC"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 0.5
            };
            Grid.SetColumn(separator, 1);
            menuGrid.Children.Add(separator);

            // This button sends "Readings" to the command even though its ClassId is "Services";
            // the command sees only the parameter.
            var readingsButton = new Button
            {
                BackgroundColor = Color.Transparent,
                BorderWidth = 0,
                ClassId = "Services",
                CommandParameter = "Readings",
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = (Style)Application.Current.Resources["ExpertProfileButton"],
                Text = "Readings",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(readingsButton, 2);
            readingsButton.SetBinding(Button.CommandProperty, new TemplateBinding("BindingContext.TopMenuItemClickCommand"));
            readingsButton.Effects.Add(new XLabs.Forms.Controls.TransparentSelectableEffect());
            menuGrid.Children.Add(readingsButton);

            // The negative spacing pulls the menu bar 6 units up, over the bottom of the content.
            var root = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = -6
            };
            root.Children.Add(presenter);
            root.Children.Add(menuGrid);
            return root;
        }

        /// <summary>
        /// OnStart and OnResume clear the background flag and OnSleep sets it, so IsAppWentToBg
        /// reports true only between a sleep and the next resume.
        /// </summary>
        protected override void OnStart()
        {
            // Handle when your app starts
            AppWentToBg(false);
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            AppWentToBg(true);
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            AppWentToBg(false);
            
        }
    }
}

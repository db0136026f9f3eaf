/*
 * Builds a list item view in code and declares the home page's base over HomeNViewModel. Each item
 * is a white vertical stack: an icon bound to IconFontAwesome sits above a name bound to
 * NameSmall. A tap on the stack runs the page view model's RedirectToExpertsCommand with the item.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    // [XamlCompilation(XamlCompilationOptions.Compile)] (stands on the other piece of this class)
    public partial class HomeNPage : HomeNPageXaml
    {
        private sealed class ExpertItemTemplate
        {
            internal object[] parentValues;

            internal HomeNPage root;

            internal object LoadDataTemplate()
            {
                var tapGesture = new TapGestureRecognizer();
                // The command lives on the page's view model, not on the item. So the binding's
                // source is the element named mainContainerPage, and the path goes through its
                // BindingContext. The "." parameter binding passes the tapped item itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.RedirectToExpertsCommand", source: root.FindByName<object>("mainContainerPage")));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.NumberOfTapsRequired = 1;

                var container = new StackLayout
                {
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(0, 18, 0, 18)
                };
                container.GestureRecognizers.Add(tapGesture);

                var iconLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Style = (Style)FindResource("FontAwesome")
                };
                iconLabel.SetBinding(Label.TextProperty, "IconFontAwesome");
                iconLabel.TextColor = Color.FromRgb(195, 160, 200);
                iconLabel.VerticalOptions = LayoutOptions.Center;
                iconLabel.VerticalTextAlignment = TextAlignment.Center;
                // The resource must hold a boxed double, or this cast throws.
                iconLabel.FontSize = (double)FindResource("XLargeFontSize");
                container.Children.Add(iconLabel);

                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Style = (Style)FindResource("LabelMedium")
                };
                nameLabel.SetBinding(Label.TextProperty, "NameSmall");
                container.Children.Add(nameLabel);

                return container;
            }

            /// <summary>
            /// Looks the key up in each element of parentValues in order, and the first
            /// VisualElement whose Resources hold it wins. With no hit, or when parentValues is
            /// null, the application's resources are used, and their indexer throws on a missing
            /// key.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                return Application.Current.Resources[key];
            }
        }
    }

    public abstract class HomeNPageXaml : ModelBoundContentPage<HomeNViewModel>
    {
        protected HomeNPageXaml()
        {
        }
    }
}

/*
 * Builds the visual tree that the intro carousel uses for each slide, and looks up the styles,
 * colors, fonts and converters that tree needs. LoadDataTemplate creates a two-row grid holding
 * three panels: a caption block, an image block and a logo block whose caption sits below the
 * logo. Each panel's visibility is bound to a property of the slide item, so the item's data
 * decides which panels appear. FindResource reads the parentValues chain, which the page fills in
 * before the template is used, and then falls back to the application's resources.
 */
namespace BraroVan.Pages
{
    using Xamarin.Forms;

    public partial class IntroShowPage : global::BraroVan.Pages.IntroShowPageXaml
    {
        private sealed partial class SlideItemTemplate
        {
            /// <summary>
            /// The carousel calls this factory through the DataTemplate each time it needs a slide
            /// view, so each call returns a new, separate grid. Its bindings resolve against
            /// whatever slide item becomes that grid's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Row 0 is sized by the caption block and row 1 takes all remaining height, so the
                // image or logo fills the space under the caption.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                // Caption block shown above the slide image
                var captionLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(captionLayout, 0);
                // The caption's visibility is bound to Image rather than Caption, and so is
                // imageLayout's below. The caption and the image therefore show or hide together,
                // as the converter decides from the one value.
                captionLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Image", converter: (IValueConverter)FindResource("StringToIsVisibleConverter")));

                var captionLabel = new Label
                {
                    Margin = new Thickness(0, 20, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                captionLabel.Style = (Style)FindResource("LabelXLarge");
                captionLabel.SetBinding(Label.TextProperty, new Binding("Caption"));
                captionLabel.TextColor = (Color)FindResource("SiteThemeColor");
                captionLabel.FontFamily = (string)FindResource("DecorativeFontRegular");
                captionLayout.Children.Add(captionLabel);

                var subCaptionLabel = new Label
                {
                    Margin = new Thickness(15, 10, 25, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                subCaptionLabel.Style = (Style)FindResource("LabelMediumLight");
                subCaptionLabel.SetBinding(Label.TextProperty, new Binding("SubCaption"));
                subCaptionLabel.FontFamily = (string)FindResource("DecorativeFontRegular");
                captionLayout.Children.Add(subCaptionLabel);

                grid.Children.Add(captionLayout);

                // Slide image
                var imageLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(35, 0, 35, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // imageLayout and logoLayout both sit in row 1 and overlap in that cell. Which of
                // them is seen depends only on their own IsVisible bindings.
                Grid.SetRow(imageLayout, 1);
                imageLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Image", converter: (IValueConverter)FindResource("StringToIsVisibleConverter")));

                var slideImage = new Image
                {
                    Margin = new Thickness(0, 20, 0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetColumn(slideImage, 1);
                slideImage.SetBinding(Image.SourceProperty, new Binding("Image"));
                imageLayout.Children.Add(slideImage);

                grid.Children.Add(imageLayout);

                // Logo variant with the caption below
                var logoLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(logoLayout, 1);
                logoLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowLogoTemplate"));

                var logoImage = new Image { Margin = new Thickness(0) };
                // Each logo image's visibility comes from the same converter applied to the string
                // it also uses as Source. Either image, both or neither can show.
                logoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("LogoImage", converter: (IValueConverter)FindResource("StringToIsVisibleConverter")));
                logoImage.SetBinding(Image.SourceProperty, new Binding("LogoImage"));
                logoImage.Style = (Style)FindResource("LogoStyle");
                logoLayout.Children.Add(logoImage);

                var inPlaceOfLogoImage = new Image
                {
                    Margin = new Thickness(0),
                    HeightRequest = 90
                };
                inPlaceOfLogoImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("InPlaceOfLogoImage", converter: (IValueConverter)FindResource("StringToIsVisibleConverter")));
                inPlaceOfLogoImage.SetBinding(Image.SourceProperty, new Binding("InPlaceOfLogoImage"));
                // The size here is a fixed 90 by 90, while logoImage takes its width and height
                // from the LogoStyle resource.
                inPlaceOfLogoImage.WidthRequest = 90;
                logoLayout.Children.Add(inPlaceOfLogoImage);

                var logoCaptionLabel = new Label
                {
                    Margin = new Thickness(0, 20, 0, 0),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                logoCaptionLabel.Style = (Style)FindResource("LabelXLarge");
                logoCaptionLabel.SetBinding(Label.TextProperty, new Binding("Caption"));
                logoCaptionLabel.TextColor = (Color)FindResource("SiteThemeColor");
                logoLayout.Children.Add(logoCaptionLabel);

                var logoSubCaptionLabel = new Label
                {
                    Margin = new Thickness(15, 10, 25, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                logoSubCaptionLabel.Style = (Style)FindResource("LabelMediumLight");
                logoSubCaptionLabel.SetBinding(Label.TextProperty, new Binding("SubCaption"));
                logoSubCaptionLabel.FontFamily = (string)FindResource("DecorativeFontRegular");
                logoLayout.Children.Add(logoSubCaptionLabel);

                grid.Children.Add(logoLayout);

                return grid;
            }

            /// <summary>
            /// The lookup runs nearest first through parentValues, whose order is template,
            /// carousel, layouts, grids and then the page. The first dictionary holding the key
            /// wins, so a key on the page overrides the application's copy.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // An element contributes its Resources, and a raw ResourceDictionary is
                        // used as it is. Any other entry, such as the DataTemplate in the first
                        // slot, yields null and is skipped.
                        ResourceDictionary resources = (parent as VisualElement)?.Resources ?? parent as ResourceDictionary;
                        object value;
                        if (resources != null && resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }
                // The ResourceDictionary indexer throws when the key is absent here too. The casts
                // at the call sites also assume that the stored value has the expected type.
                return Application.Current.Resources[key];
            }
        }
    }
}

/*
 * Builds in code the view for one banner item: a tappable vertical stack holding a cached image,
 * then a caption, a sub-caption and an optional event-date label. The visual elements bind to
 * properties of the item in their binding context. The tap command is instead read from the
 * binding context of the element named "mainContainerPage", and the item itself is passed as the
 * command parameter. Styles, font sizes, colors and converters come from application resources,
 * and the direct casts expect those keys to hold values of the matching types. Size changes of the
 * outer stack and of the image grid are handled by OnSizeChanged and OnSizeChangedGrid.
 */
using Xamarin.Forms;

namespace BraroVan.Pages
{
    public partial class HomeNPage : HomeNPageXaml
    {
        private object LoadDataTemplate()
        {
            #region spacial banner
            var mainContainer = new StackLayout();
            mainContainer.SizeChanged += OnSizeChanged;

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Inside the item view the binding context is the item, so the command path is
            // resolved against the named page element to reach the page's own context.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.BannerClickCommand",
                    source: this.FindByName<Element>("mainContainerPage")));
            // The "." path binds the parameter to the whole item object, not to one of its
            // properties.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,
              new Binding("."));
            tapGestureRecognizer.NumberOfTapsRequired = 1;

            mainContainer.GestureRecognizers.Add(tapGestureRecognizer);

            var imageContainer = new Grid();
            imageContainer.SizeChanged += OnSizeChangedGrid;
            // The image fills the width and crops to cover its area, and it is decoded at the size
            // of the view.
            var image = new FFImageLoading.Forms.CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFill,
                DownsampleToViewSize = true
            };
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                new Binding("ItemImageSource"));

            imageContainer.Children.Add(image);
            mainContainer.Children.Add(imageContainer);

            var captionContainer = new StackLayout
            {
                Padding = new Thickness(15, 0, 15, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            var captionView = new Label
            {
                Style = Application.Current.Resources["LabelMediumDecorativeFontMedium"] as Style,
                FontSize = (double)Application.Current.Resources["MediumFontSizePlus"],
                TextColor = (Color)Application.Current.Resources["SiteThemeColorBrightest"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            captionView.SetBinding(Label.TextProperty,
                new Binding("Caption"));

            captionContainer.Children.Add(captionView);

            var subCaptionView = new Label()
            {
                FontSize = (double)Application.Current.Resources["SmallFontSizePlus"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            subCaptionView.SetBinding(Label.TextProperty,
                new Binding("SubCaption"));
            captionContainer.Children.Add(subCaptionView);

            var eventView = new Label();
            // Visibility and text both come from the same _obImage.EventOn value, each through its
            // own converter.
            eventView.SetBinding(Label.IsVisibleProperty,
                new Binding("_obImage.EventOn",
                    converter: (Xamarin.Forms.IValueConverter)Application.Current.Resources["DateToIsVisibleConverter"]));
            eventView.SetBinding(Label.TextProperty,
                new Binding("_obImage.EventOn",
                    converter: (Xamarin.Forms.IValueConverter)Application.Current.Resources["DateFormatConverter"]));
            eventView.HorizontalOptions = LayoutOptions.EndAndExpand;
            eventView.HorizontalTextAlignment = TextAlignment.End;
            eventView.Style = Application.Current.Resources["LabelMediumDecorativeFontMedium"] as Style;
            eventView.TextColor = (Color)Application.Current.Resources["FontLightColor"];
            captionContainer.Children.Add(eventView);

            mainContainer.Children.Add(captionContainer);

            #endregion

            // The outer stack is the root, so the tap recognizer and size handler on it cover the
            // whole item view.
            return mainContainer;
        }
    }
}

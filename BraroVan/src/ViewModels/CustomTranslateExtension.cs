using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// XAML markup extension for a text to be shown in the user's language. The app has one
    /// language, so the text is returned as written (an empty string for none).
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class CustomTranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Text ?? string.Empty;
        }
    }
}

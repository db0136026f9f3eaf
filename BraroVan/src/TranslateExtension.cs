using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan
{
    /// <summary>
    /// {local:Translate Key}: the app's text under Key. The texts are string resources of the
    /// application (the same ones pages read with {DynamicResource Key}); a key that has none shows
    /// as itself.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<string>
    {
        public string Text { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return string.Empty;
            }
            var resources = Application.Current?.Resources;
            if (resources != null && resources.TryGetValue(Text, out var value) && value is string translated)
            {
                return translated;
            }
            return Text;
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}

using Xamarin.Forms;

namespace BraroVan.Controls
{
    /// <summary>
    /// ViewCell that the platform paints with SelectedBackgroundColor while the row is pressed or
    /// selected, in place of the platform's own selection colour.
    /// </summary>
    public class ExtendedViewCell : ViewCell
    {
        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(ExtendedViewCell), Color.Default);

        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }
    }
}

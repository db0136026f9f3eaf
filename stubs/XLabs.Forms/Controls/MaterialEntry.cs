// Stand-in for XLabs.Forms.Controls.MaterialEntry of the XLabs.Forms package (not served here).
// An Entry with the two properties the sign-in pages set: AccentColor and Padding.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Entry drawn in the material style: the accent colour marks the focused line and the
    /// padding is the space between that frame and the text.
    /// </summary>
    public class MaterialEntry : Entry
    {
        public static readonly BindableProperty AccentColorProperty =
            BindableProperty.Create(nameof(AccentColor), typeof(Color), typeof(MaterialEntry), Color.Default);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(MaterialEntry), default(Thickness));

        public Color AccentColor
        {
            get { return (Color)GetValue(AccentColorProperty); }
            set { SetValue(AccentColorProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }
    }
}

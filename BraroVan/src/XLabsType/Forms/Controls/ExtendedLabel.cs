/*
 * Adds a bindable flag that switches only the strikethrough bit of the label's TextDecorations and
 * leaves any other decorations as they are.
 */
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Label that can strike its text through (a price before a discount).
    /// </summary>
    public class ExtendedLabel : Label
    {
        /// <summary>
        /// The default false does not run the callback, so the label's starting decorations are
        /// untouched.
        /// </summary>
        public static readonly BindableProperty IsStrikeThroughProperty =
            BindableProperty.Create(nameof(IsStrikeThrough), typeof(bool), typeof(ExtendedLabel), false,
                propertyChanged: OnIsStrikeThroughChanged);

        public bool IsStrikeThrough
        {
            get { return (bool)GetValue(IsStrikeThroughProperty); }
            set { SetValue(IsStrikeThroughProperty, value); }
        }

        static void OnIsStrikeThroughChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var label = (ExtendedLabel)bindable;
            // With Underline set, true gives Underline|Strikethrough, and false returns it to
            // Underline alone.
            label.TextDecorations = (bool)newValue
                ? label.TextDecorations | TextDecorations.Strikethrough
                : label.TextDecorations & ~TextDecorations.Strikethrough;
        }
    }
}

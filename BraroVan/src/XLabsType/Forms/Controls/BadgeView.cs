/*
 * Stacks a circle and a centred label in one Grid cell of BadgeSize. Each bindable property's
 * change callback copies the new value onto the matching child. The constructor seeds both
 * children from the properties' current values, since the callbacks do not run for defaults.
 */
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// A count in a coloured circle, shown over a top-bar icon (unread messages, cart items).
    /// </summary>
    public class BadgeView : Grid
    {
        /// <summary>
        /// Used for the grid, the circle and its radius. The radius is half of this value, 9 for
        /// 18, so the circle stays round if this changes.
        /// </summary>
        const double BadgeSize = 18;

        /// <summary>
        /// The callback casts newValue to string, so setting Text to null clears the label.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), "0",
                propertyChanged: (bindable, oldValue, newValue) => ((BadgeView)bindable).badgeLabel.Text = (string)newValue);

        public static readonly BindableProperty BadgeColorProperty =
            BindableProperty.Create(nameof(BadgeColor), typeof(Color), typeof(BadgeView), Color.Red,
                propertyChanged: (bindable, oldValue, newValue) => ((BadgeView)bindable).badgeCircle.Color = (Color)newValue);

        readonly CircleView badgeCircle;
        readonly Label badgeLabel;

        public BadgeView()
        {
            HeightRequest = BadgeSize;
            WidthRequest = BadgeSize;

            badgeCircle = new CircleView
            {
                BadgeCornerRadius = BadgeSize / 2,
                Color = BadgeColor,
                HeightRequest = BadgeSize,
                WidthRequest = BadgeSize
            };
            badgeLabel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Text,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Added in this order so the label draws above the circle.
            Children.Add(badgeCircle);
            Children.Add(badgeLabel);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color BadgeColor
        {
            get { return (Color)GetValue(BadgeColorProperty); }
            set { SetValue(BadgeColorProperty, value); }
        }
    }
}

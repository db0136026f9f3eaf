using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// BoxView that the platform clips to a rounded rectangle of BadgeCornerRadius; a radius of
    /// half the size makes the circle behind a badge number.
    /// </summary>
    public class CircleView : BoxView
    {
        public static readonly BindableProperty BadgeCornerRadiusProperty =
            BindableProperty.Create(nameof(BadgeCornerRadius), typeof(double), typeof(CircleView), 0d);

        public double BadgeCornerRadius
        {
            get { return (double)GetValue(BadgeCornerRadiusProperty); }
            set { SetValue(BadgeCornerRadiusProperty, value); }
        }
    }
}

using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Label that shows at most Lines lines of its text; 0 or less leaves it unlimited.
    /// </summary>
    public class MultiLineLabel : Label
    {
        public static readonly BindableProperty LinesProperty =
            BindableProperty.Create(nameof(Lines), typeof(int), typeof(MultiLineLabel), -1,
                propertyChanged: OnLinesChanged);

        public int Lines
        {
            get { return (int)GetValue(LinesProperty); }
            set { SetValue(LinesProperty, value); }
        }

        static void OnLinesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var lines = (int)newValue;
            ((MultiLineLabel)bindable).MaxLines = lines > 0 ? lines : -1;
        }
    }
}

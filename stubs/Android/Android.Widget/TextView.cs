// Stand-in for Android.Widget.TextView: a view showing text; keeps its text, hint and colours.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context)
            : base(context)
        {
        }

        public string Text { get; set; }

        public string Hint { get; set; }

        public int CurrentTextColor { get; private set; }

        public int CurrentHintTextColor { get; private set; }

        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;

        public void SetHintTextColor(Android.Graphics.Color color) => CurrentHintTextColor = color;
    }
}

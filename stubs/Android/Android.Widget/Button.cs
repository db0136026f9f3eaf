// Stand-in for Android.Widget.Button: a text view the user taps (View.PerformClick raises Click).
using Android.Content;

namespace Android.Widget
{
    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
        }
    }
}

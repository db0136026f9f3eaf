// Stand-in for Android.Widget.LinearLayout: a view group laying its children out in a row or column.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }
    }
}

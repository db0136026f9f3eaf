// Stand-in for Android.Widget.ListView: a scrolling list of rows.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class ListView : ViewGroup
    {
        public ListView(Context context)
            : base(context)
        {
        }
    }
}

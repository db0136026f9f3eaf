// Stand-in for Android.Widget.SearchView: the framework's search field (what Xamarin.Forms' SearchBar renders to).
using Android.Content;

namespace Android.Widget
{
    public class SearchView : LinearLayout
    {
        public SearchView(Context context)
            : base(context)
        {
        }
    }
}

// Stand-in for Xamarin.Forms.Platform.Android's SearchBarRenderer: renders a Xamarin.Forms SearchBar as a native search view.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class SearchBarRenderer : ViewRenderer<SearchBar, global::Android.Widget.SearchView>
    {
        public SearchBarRenderer(AContext context)
            : base(context)
        {
        }
    }
}

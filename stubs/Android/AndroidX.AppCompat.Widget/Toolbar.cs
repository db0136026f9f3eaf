// Stand-in for AndroidX.AppCompat.Widget.Toolbar: the app bar; keeps its title and menu. No menu resource is inflated
// here, so InflateMenu adds no item.
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context)
            : base(context)
        {
            Menu = new MenuBuilder();
        }

        public string Title { get; set; }

        public IMenu Menu { get; }

        public void InflateMenu(int resId)
        {
        }
    }
}

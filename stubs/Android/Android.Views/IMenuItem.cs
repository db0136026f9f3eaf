// Stand-in for Android.Views.IMenuItem: an item of a menu (android.R.id.home, 16908332, is the action bar's up button).
using Android.Runtime;

namespace Android.Views
{
    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        View ActionView { get; }
    }
}

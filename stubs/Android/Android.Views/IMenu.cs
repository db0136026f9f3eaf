// Stand-in for Android.Views.IMenu: an options menu (of an activity or toolbar).
using Android.Runtime;

namespace Android.Views
{
    public interface IMenu : IJavaObject
    {
        IMenuItem FindItem(int id);

        void RemoveItem(int id);
    }
}

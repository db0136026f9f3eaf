// Stand-in for Android's internal MenuBuilder: the menu Android hands to OnCreateOptionsMenu and a toolbar holds. No
// menu resource is inflated here, so it holds no item.
namespace Android.Views
{
    internal sealed class MenuBuilder : Java.Lang.Object, IMenu
    {
        public IMenuItem FindItem(int id) => null;

        public void RemoveItem(int id)
        {
        }
    }
}

// Stand-in for Android.Views.IViewParent: the parent of a view.
using Android.Runtime;

namespace Android.Views
{
    public interface IViewParent : IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}

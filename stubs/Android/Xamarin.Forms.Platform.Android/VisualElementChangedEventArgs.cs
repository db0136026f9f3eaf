// Stand-in for Xamarin.Forms.Platform.Android's VisualElementChangedEventArgs: a renderer's visual element was
// replaced.
namespace Xamarin.Forms.Platform.Android
{
    public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement)
            : base(oldElement, newElement)
        {
        }
    }
}

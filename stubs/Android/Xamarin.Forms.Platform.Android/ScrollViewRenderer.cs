// Stand-in for Xamarin.Forms.Platform.Android's ScrollViewRenderer: renders a Xamarin.Forms ScrollView as a native
// scrolling view group (Android's NestedScrollView); SetElement raises OnElementChanged.
using System;
using AContext = global::Android.Content.Context;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public class ScrollViewRenderer : AViewGroup
    {
        public ScrollViewRenderer(AContext context)
            : base(context)
        {
        }

        public VisualElement Element { get; private set; }

        public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new VisualElementChangedEventArgs(oldElement, element));
        }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e) => ElementChanged?.Invoke(this, e);
    }
}

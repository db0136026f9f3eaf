// Stand-in for Xamarin.Forms.Platform.Android's VisualElementRenderer: the native view group standing for a
// Xamarin.Forms element. SetElement hands it its element and raises OnElementChanged. (This stand-in draws nothing,
// so no renderer is made by the platform.)
using System;
using AContext = global::Android.Content.Context;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class VisualElementRenderer<TElement> : AViewGroup
        where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context)
            : base(context)
        {
        }

        public TElement Element { get; private set; }

        public event EventHandler<ElementChangedEventArgs<TElement>> ElementChanged;

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);
    }
}

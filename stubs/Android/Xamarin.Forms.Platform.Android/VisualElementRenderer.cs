// Stand-in for Xamarin.Forms.Platform.Android's VisualElementRenderer: the native view group standing for a
// Xamarin.Forms element. SetElement hands it its element and raises OnElementChanged; the element's requests for
// focus go to OnFocusChangeRequested. (This stand-in draws nothing, so the platform makes no renderer; the device
// stand-in makes the ones of date and time pickers, whose dialogs it shows.)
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
            if (oldElement != null)
                oldElement.FocusChangeRequested -= OnFocusChangeRequested;
            if (element != null)
                element.FocusChangeRequested += OnFocusChangeRequested;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) => ElementChanged?.Invoke(this, e);

        protected virtual void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
        }
    }
}

// Stand-in for Xamarin.Forms.Platform.Android's ViewRenderer: a renderer with a native control (Control), made when
// the renderer gets its first element and, with AutoPackage, added as the renderer's child.
using System;
using AContext = global::Android.Content.Context;
using AView = global::Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(AContext context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected bool AutoPackage { get; set; } = true;

        protected virtual TNativeView CreateNativeControl() => (TNativeView)Activator.CreateInstance(typeof(TNativeView), Context);

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            if (AutoPackage && control != null)
                AddView(control);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
            base.OnElementChanged(e);
        }
    }
}

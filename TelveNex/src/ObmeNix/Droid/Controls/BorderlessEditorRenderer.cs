/*
 * Renders a BorderlessEditor on Android with no native edit-text background, zero margins and zero
 * padding, and copies the element's placeholder text and color into the native hint. The stripping
 * runs only when a renderer gets its first element; the hint is set whenever an element is present
 * after a change.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;
using XLabsType.Forms.Extensions;

[assembly: ExportRenderer(typeof(BorderlessEditor), typeof(ObmeNix.Droid.Controls.BorderlessEditorRenderer))]
namespace ObmeNix.Droid.Controls
{
	public class BorderlessEditorRenderer : EditorRenderer
	{
		public BorderlessEditorRenderer(Context context) : base(context)
		{
			this.AutoPackage = false;
		}

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                Control.Background = null;
                // Copies the control's current layout params so that only the margins change. The
                // same object is then given to both the renderer and the control.
                var layoutParams = new MarginLayoutParams(Control.LayoutParameters);

#pragma warning disable 618
                layoutParams.SetMargins(0, 0, 0, 0);
#pragma warning restore 618

                LayoutParameters = layoutParams;
                Control.LayoutParameters = layoutParams;

#pragma warning disable 618
                Control.SetPadding(0, 0, 0, 0);
                SetPadding(0, 0, 0, 0);
#pragma warning restore 618
            }

            if (Control != null)
            {
                if (Element == null)
                {
                    return;
                }

                var view = (BorderlessEditor)Element;

                Control.Hint = view.Placeholder;
                Control.SetHintTextColor(view.PlaceholderColor.ToAndroid());
            }
        }
    }
}

/*
 * Renders a BorderlessPicker with no native background drawable, clearing it once when the
 * renderer receives its first element.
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

[assembly: ExportRenderer(typeof(BorderlessPicker), typeof(ObmeNix.Droid.Controls.BorderlessPickerRenderer))]
namespace ObmeNix.Droid.Controls
{
    public class BorderlessPickerRenderer : PickerRenderer
    {
        /// <summary>
        /// Empty; a call has no effect on rendering.
        /// </summary>
        public static void Init()
        {
        }

        public BorderlessPickerRenderer(Context context) : base(context)
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // Only the first attachment clears the background; later element swaps keep the
            // already stripped control.
            if (e.OldElement == null)
            {
                Control.Background = null;
            }
        }
    }
}

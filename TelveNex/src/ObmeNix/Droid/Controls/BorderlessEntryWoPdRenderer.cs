/*
 * Renders a BorderlessEntryWoPd as a native entry. Its background is removed on first attach, and
 * its padding is set to zero whenever an element is present.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;
using XLabsType.Forms.Extensions;

[assembly: ExportRenderer (typeof (BorderlessEntryWoPd), typeof (ObmeNix.Droid.Controls.BorderlessEntryWoPdRenderer))]
namespace ObmeNix.Droid.Controls
{
    public class BorderlessEntryWoPdRenderer : EntryRenderer
    {
        public BorderlessEntryWoPdRenderer (Context context)
            : base (context)
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged (ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged (e);

            if (e.OldElement == null) {
                Control.Background = null;
            }

            // Skips the padding when the change detached the renderer and left no element.
            if(this.Element == null){
                return;
            }
            Control.SetPadding (0, 0, 0, 0);
        }
    }
}

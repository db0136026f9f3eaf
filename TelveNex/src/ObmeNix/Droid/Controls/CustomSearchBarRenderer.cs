/*
 * Clears the background of a layout nested inside the native search view when a CustomSearchBar is
 * first attached.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ObmeNix.Droid;
using XLabsType.Forms.Extensions;

[assembly: ExportRenderer(typeof(XLabs.Forms.Controls.CustomSearchBar), typeof(ObmeNix.Droid.Controls.CustomSearchBarRenderer))]
namespace ObmeNix.Droid.Controls
{
    /// <summary>
    /// Class Handles SearchbBar rendering method
    /// </summary>
    public class CustomSearchBarRenderer : SearchBarRenderer
    {
        public CustomSearchBarRenderer(Context context) : base(context)
        {
            AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);
            if (e.OldElement == null)
            {
                // Takes child 0, then its child 2, then that one's child 1, each as a
                // LinearLayout. This depends on the native view's internal hierarchy; any other
                // shape yields null and then a NullReferenceException.
                var linearLayout = Control.GetChildAt(0) as LinearLayout;
                linearLayout = linearLayout.GetChildAt(2) as LinearLayout;
                linearLayout = linearLayout.GetChildAt(1) as LinearLayout;
                linearLayout.Background = null;
            }
        }
    }
}

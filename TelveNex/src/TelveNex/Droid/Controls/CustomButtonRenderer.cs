/*
 * Android button renderer that adds nothing to ButtonRenderer beyond a constructor passing the
 * context to the base class.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;
using TelveNex.Droid.Controls;
using Color = Android.Graphics.Color;

namespace TelveNex.Droid.Controls
{
    public class CustomButtonRenderer : ButtonRenderer
    {
        public CustomButtonRenderer(Context context): base(context)
        {

        }
    }
}

// Stand-in for Android.Content.Res.Resources: the display metrics of the stand-in's phone (1080 x 1920 pixels at
// density 3, as Xamarin.Forms' device info says) and the theme. No resource values (styles, attributes) are packaged
// with this stand-in, so the theme resolves no attribute.
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        internal Resources()
        {
            DisplayMetrics = new DisplayMetrics { Density = 3, ScaledDensity = 3, DensityDpi = 480, WidthPixels = 1080, HeightPixels = 1920, Xdpi = 480, Ydpi = 480 };
            SystemTheme = new Theme();
        }

        public virtual DisplayMetrics DisplayMetrics { get; }

        internal Theme SystemTheme { get; }

        /// <summary>A resource id the app has no resource for.</summary>
        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }

        public class Theme : Java.Lang.Object
        {
            internal Theme()
            {
            }

            /// <summary>Looks an attribute up in the theme: there are none here, so it answers false and leaves outValue.</summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
        }
    }
}

// Stand-in for Android.Util.DisplayMetrics: a display's size and density.
namespace Android.Util
{
    /// <summary>
    /// Values stay zero until set, and there is no SetToDefaults, unlike Android.
    /// </summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public float ScaledDensity { get; set; }

        public int DensityDpi { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Xdpi { get; set; }

        public float Ydpi { get; set; }
    }
}

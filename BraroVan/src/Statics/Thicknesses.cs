/*
 * Provides layout thicknesses, building a new value on each read: all zero, or 20 top only.
 */
using Xamarin.Forms;
namespace BraroVan.Statics
{
    public static class Thicknesses
    {
        public static Thickness Empty => new Thickness(0.0, 0.0, 0.0, 0.0);

        public static Thickness IosStatusBar => new Thickness(0.0, 20.0, 0.0, 0.0);
    }
}

/*
 * Clips a CircleView's box drawing to a rounded rectangle on Android. OnElementChanged converts
 * BadgeCornerRadius from dp to pixels, so 10 dp at density 2.0 gives 20 px. OnSizeChanged builds
 * the clip path from the view bounds and that radius, and Draw clips the canvas to the path before
 * the base BoxRenderer draws. The path is built only in OnSizeChanged, so Draw depends on that
 * having run first.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;
using TelveNex.Droid.Controls;

[assembly: ExportRenderer(typeof(CircleView), typeof(CircleViewRenderer))]
namespace TelveNex.Droid.Controls
{
    public class CircleViewRenderer : BoxRenderer
    {
        private float _cornerRadius;
        private RectF _bounds;
        private Path _path;

        public static void Initialize()
        {
        }

        public CircleViewRenderer(Context context): base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);
            if (Element == null)
            {
                return;
            }
            // Get our managed control from the core framework
            var view = (CircleView)Element;
            _cornerRadius = TypedValue.ApplyDimension(
                ComplexUnitType.Dip, (float)view.BadgeCornerRadius, Context.Resources.DisplayMetrics);
        }
        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Bounds are replaced only when the size changes, but the path is rebuilt on every
            // call, picking up the current radius.
            if (w != oldw || h != oldh)
            {
                _bounds = new RectF(0, 0, w, h);
            }
            _path = new Path();
            _path.Reset();
            _path.AddRoundRect(_bounds, _cornerRadius, _cornerRadius, Android.Graphics.Path.Direction.Cw);
            _path.Close();
        }


        public override void Draw(Android.Graphics.Canvas canvas)
        {
            canvas.Save();
            canvas.ClipPath(_path);
            base.Draw(canvas);
            canvas.Restore();
        }


    }
}

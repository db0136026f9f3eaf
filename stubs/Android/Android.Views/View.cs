// Stand-in for Android.Views.View: a native view. Nothing is drawn here; a view keeps what is set on it (id,
// visibility, background, padding, layout) for the device stand-in to read, and raises Click and Touch when the
// device performs them.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public virtual int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public Drawable Background { get; set; }

        public IViewParent Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public bool HorizontalScrollBarEnabled { get; set; }

        public bool VerticalScrollBarEnabled { get; set; }

        public bool NestedScrollingEnabled { get; set; }

        public event EventHandler Click;

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>Sets the background to a drawable resource (0 removes it).</summary>
        public void SetBackgroundResource(int resid) => Background = resid == 0 ? null : new Drawable();

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>Clicks the view: raises Click; answers whether a handler was there.</summary>
        public bool PerformClick()
        {
            var handler = Click;
            handler?.Invoke(this, EventArgs.Empty);
            return handler != null;
        }

        /// <summary>Hands a touch to the view: the Touch handlers, else OnTouchEvent.</summary>
        public bool DispatchTouchEvent(MotionEvent e)
        {
            var handler = Touch;
            if (handler != null)
            {
                var args = new TouchEventArgs(true, e);
                handler(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e) => false;

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public virtual void Draw(Canvas canvas)
        {
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }
    }
}

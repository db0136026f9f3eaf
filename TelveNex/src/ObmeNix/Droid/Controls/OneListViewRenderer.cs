/*
 * Lets an Android list scroll while nested inside another scrollable view. Below API level 21 it
 * hooks the native control's Touch event and stops the parent intercepting for the length of a
 * gesture. On 21 and above it turns on nested scrolling instead. Touch subscriptions follow
 * element changes so an old element's handler is removed.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace ObmeNix.Droid.Controls
{
    public class OneListViewRenderer : ListViewRenderer
    {
        public OneListViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if ((int)Build.VERSION.SdkInt < 21)
            {
                // UnSubscribe
                if (e.OldElement != null)
                {
                    Control.Touch -= Control_Touch;
                }

                // Subscribe
                if (e.NewElement != null)
                {
                    Control.Touch += Control_Touch;
                }
            }
            else
            {
                if (e.NewElement != null)
                {
                    var listView = Control as Android.Widget.ListView;
                    listView.NestedScrollingEnabled = true;
                }
            }
        }

        private void Control_Touch(object sender, Android.Views.View.TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    // From finger down until finger up the parent is told not to take the gesture,
                    // so drags scroll the list rather than the outer container.
                    Parent.RequestDisallowInterceptTouchEvent(true);
                    break;
                case MotionEventActions.Up:
                    Parent.RequestDisallowInterceptTouchEvent(false);
                    break;
            }

            // A Touch handler marks the event handled by default, so it is passed to the list's
            // own OnTouchEvent to keep normal scrolling and selection.
            Control.OnTouchEvent(e.Event);
        }
    }
}

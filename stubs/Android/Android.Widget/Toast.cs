// Stand-in for Android.Widget.Toast: a short message over the screen; Show prints it as one line of the device
// screen.
using System;
using Android.Content;

namespace Android.Widget
{
    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text, ToastLength duration)
        {
            this.text = text;
            Duration = duration;
        }

        public ToastLength Duration { get; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public void Show() => Console.WriteLine("[toast] " + text);
    }
}

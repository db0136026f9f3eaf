// Stand-in for Android.App.Dialog: a dialog window; Cancel and Dismiss raise its events as on Android (cancelling
// also dismisses). A shown dialog is announced (Shown) to the device stand-in, which puts it on the screen.
using System;
using Android.Content;

namespace Android.App
{
    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public event EventHandler CancelEvent;

        public event EventHandler DismissEvent;

        /// <summary>
        /// Raised for every dialog that is shown.
        /// </summary>
        public static event Action<Dialog> Shown;

        public virtual void Show()
        {
            IsShowing = true;
            Shown?.Invoke(this);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}

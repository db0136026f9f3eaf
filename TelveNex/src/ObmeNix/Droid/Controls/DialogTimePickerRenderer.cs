/*
 * Maps how the native time dialog closed onto the DialogTimePicker's OK or cancel callback.
 * Dialogs created through the base renderer get dismiss and cancel handlers. Cancel raises a flag,
 * and the dismiss that follows reads it to pick the callback, then lowers it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;

[assembly: ExportRenderer(typeof(DialogTimePicker), typeof(ObmeNix.Droid.Controls.DialogTimePickerRenderer))]

namespace ObmeNix.Droid.Controls
{
    public class DialogTimePickerRenderer : TimePickerRenderer
    {
        DialogTimePicker mypage;
        TimePickerDialog dialog;

        /// <summary>
        /// Set only by a cancel and reset by every dismiss, so each dialog starts out as OK.
        /// </summary>
        private bool IsCancelPressed;

        public DialogTimePickerRenderer(Context context) : base(context)
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);

            this.mypage = (DialogTimePicker)e.NewElement;
        }

        protected override TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
        {
            this.dialog = base.CreateTimePickerDialog(hours, minutes);
            this.dialog.DismissEvent += this.Dialog_DismissEvent;
            this.dialog.CancelEvent += this.Dialog_CancelEvent;
            return this.dialog;
        }

        public void Dialog_CancelEvent(object sender, EventArgs e)
        {
            this.IsCancelPressed = true;
        }

        public void Dialog_DismissEvent(object sender, EventArgs e)
        {
            if (!this.IsCancelPressed)
            {
				mypage.OnTimePickerOkClicked?.Invoke();

            }
            else
            {
				mypage.OnTimePickerCancelClicked?.Invoke();
            }

            // Resetting here keeps one cancelled dialog from marking the next, uncancelled one as
            // cancelled.
            this.IsCancelPressed = false;
        }

    }

}

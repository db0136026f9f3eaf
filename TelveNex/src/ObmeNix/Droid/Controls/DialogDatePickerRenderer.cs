/*
 * Reports how the native date dialog closed by calling the DialogDatePicker's OK or cancel
 * callback. Each dialog the base renderer creates gets dismiss and cancel handlers. A cancel sets
 * a flag, and the dismiss that follows reads it to choose the callback and then clears it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;
using Android.Graphics;

[assembly: ExportRenderer(typeof(DialogDatePicker), typeof(ObmeNix.Droid.Controls.DialogDatePickerRenderer))]
namespace ObmeNix.Droid.Controls
{
    /// <summary>
    /// implementation of date picker with cancel button
    /// </summary>
    public class DialogDatePickerRenderer : DatePickerRenderer
    {
        /// <summary>
        /// The element from the latest change. The dismiss handler calls its callbacks, so it must
        /// be set before a dialog closes.
        /// </summary>
        DialogDatePicker mypage;
        DatePickerDialog dialog;

        private bool IsCancelPressed;

        public DialogDatePickerRenderer(Context context) : base(context)
        {
            this.AutoPackage = false;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            this.mypage = (DialogDatePicker)e.NewElement;
        }

        protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
        {
            this.dialog = base.CreateDatePickerDialog(year, month, day);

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
            // A dismissal with no cancel before it counts as OK, for example closing through the
            // positive button.
            if (!this.IsCancelPressed)
            {
				mypage.OnDatePickerOkClicked?.Invoke();
            }
            else
            {
				mypage.OnDatePickerCancelClicked?.Invoke();
            }

            this.IsCancelPressed = false;
        }

    }

}

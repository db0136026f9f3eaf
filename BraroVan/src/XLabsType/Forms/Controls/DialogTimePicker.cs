using System;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// TimePicker whose dialog reports how it was closed: the platform renderer calls
    /// OnTimePickerOkClicked after OK and OnTimePickerCancelClicked after Cancel.
    /// </summary>
    public class DialogTimePicker : TimePicker
    {
        public Action OnTimePickerOkClicked { get; set; }

        public Action OnTimePickerCancelClicked { get; set; }
    }
}

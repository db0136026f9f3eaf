using System;
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// DatePicker whose dialog reports how it was closed: the platform renderer calls
    /// OnDatePickerOkClicked after OK and OnDatePickerCancelClicked after Cancel.
    /// </summary>
    public class DialogDatePicker : DatePicker
    {
        public Action OnDatePickerOkClicked { get; set; }

        public Action OnDatePickerCancelClicked { get; set; }
    }
}

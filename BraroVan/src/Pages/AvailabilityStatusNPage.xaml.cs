/*
 * Handles taps on the chat and call switches of an availability page. Tapping a switch records
 * which mode was chosen; if that mode is not yet available, the view model is called at once,
 * otherwise the date picker opens. Confirming the date resets and opens the time picker, and
 * confirming the time merges both into one DateTime for the view model under the recorded mode.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Converters;
using System.ComponentModel;
using BraroVan.Models;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityStatusNPage : AvailabilityStatusNPageXaml
    {
        /// <summary>
        /// Set by a switch tap and read later when the time is confirmed, so it links the two
        /// steps.
        /// </summary>
        private SessionCommMode ClickedCommMode;
        public AvailabilityStatusNPage()
        {
            InitializeComponent();
            // The selectable date range runs from today to three days ahead.
            pkDOB.MinimumDate = DateTime.Now;
            pkDOB.MaximumDate = DateTime.Now.AddDays(3);
            pkTime.Time = DateTime.Now.TimeOfDay;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler before adding it keeps repeated page appearances from adding
            // duplicate handlers.
            pkDOB.OnDatePickerOkClicked -= OnDatePickerOkClicked;
            pkDOB.OnDatePickerOkClicked += OnDatePickerOkClicked;

            pkTime.OnTimePickerOkClicked -= OnTimePickerOkClicked;
            pkTime.OnTimePickerOkClicked += OnTimePickerOkClicked;
        }
        void OnSwitchOverlapClicked(object sender, EventArgs e)
        {
            string switchclass = ((StackLayout)sender).ClassId;
            if (switchclass == "Chat")
            {
                ClickedCommMode = SessionCommMode.Chat;
                // When the mode is already available, the tap starts the date-then-time picking.
                if (ViewModel.IsAvailableForChat)
                {
                    pkDOB.Focus();
                }
                else
                {
                    ViewModel.StartProcessingAvailabilityStatus(AvailabilityStatusFor.Chat, true);
                }
            }
            else if (switchclass == "Call")
            {
                ClickedCommMode = SessionCommMode.Phone;
                if (ViewModel.IsAvailableForPhone)
                {
                    pkDOB.Focus();
                }
                else
                {
                    ViewModel.StartProcessingAvailabilityStatus(AvailabilityStatusFor.Call, true);
                }
            }
        }
        public void OnDatePickerOkClicked()
        {
            pkTime.Unfocus();
            // Resets the time to now before the picker reopens after a date is chosen.
            pkTime.Time = DateTime.Now.TimeOfDay;
            pkTime.Focus();

        }
        void TimePicker_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Time")
                OnTimePickerOkClicked();

        }
        public void OnTimePickerOkClicked()
        {
            DateTime date = Convert.ToDateTime(pkDOB.Date);
            TimeSpan time = pkTime.Time;
            // Only whole seconds are kept, so a time of 09:05:07.800 becomes 09:05:07 on the
            // chosen day.
            DateTime FinalDateTime = new DateTime(date.Year, date.Month, date.Day, time.Hours, time.Minutes, time.Seconds);
            if (ClickedCommMode == SessionCommMode.Chat)
            {
                ViewModel.StartProcessingAvailabilityStatus(AvailabilityStatusFor.Chat, false, FinalDateTime);
            }
            else if (ClickedCommMode == SessionCommMode.Phone)
            {
                ViewModel.StartProcessingAvailabilityStatus(AvailabilityStatusFor.Call, false, FinalDateTime);
            }
        }
    }
}

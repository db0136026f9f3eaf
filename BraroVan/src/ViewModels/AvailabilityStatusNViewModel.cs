/*
 * Loads and updates the signed-in member's chat and phone availability through IDataService and
 * exposes it as bindable properties. The constructor fires the load command at once, which fills
 * the two flags and the two next-available times from GetUserAvailabilityV1.
 * StartProcessingAvailabilityStatus builds a request for one channel and hands it to the set
 * command. That command calls SetMyAvailabilityStatusV2 and updates only that channel's
 * properties. The load and set paths share the IsBusy flag, so whichever starts second while the
 * other runs returns without doing anything.
 */
using System;
using BraroVan.ViewModels.Base;
using BraroVan.Models;
using System.Threading.Tasks;
using BraroVan.classes;
using Xamarin.Forms;
using BraroVan.Services;

namespace BraroVan.ViewModels
{
    public class AvailabilityStatusNViewModel : BaseViewModel
    {
        #region Constructor
        public AvailabilityStatusNViewModel()
            : base()
        {
            Title = "Availability Status";

            // Created here, not passed in, so each instance talks to its own DataService.
            _DataService = new DataService();

            // Runs the load as soon as the view model is built. The handler is async void, so the
            // constructor returns before any data arrives, and the properties start at false and
            // null.
            LoadAvailabilityStatusCommand.Execute(App.member.Id);
        }

        #endregion Constructor

        #region Properties
        public string Name => "Availability Status";

        public EventAggregator eventAggregator;

        private IDataService _DataService;

        private bool isAvailableForChat;
        /// <summary>
        /// Each setter raises PropertyChanged under its own property name even when the value is
        /// unchanged, so bound views refresh on every assignment.
        /// </summary>
        public bool IsAvailableForChat
        {
            get { return isAvailableForChat; }
            set
            {
                isAvailableForChat = value;
                OnPropertyChanged("IsAvailableForChat");
            }
        }

        private bool isAvailableForPhone;
        public bool IsAvailableForPhone
        {
            get { return isAvailableForPhone; }
            set
            {
                isAvailableForPhone = value;
                OnPropertyChanged("IsAvailableForPhone");
            }
        }


        /// <summary>
        /// Null means no next-available time is known. The set path clears it whenever the channel
        /// is reported available.
        /// </summary>
        private DateTime? nextAvailableTimeForChat;
        public DateTime? NextAvailableTimeForChat
        {
            get { return nextAvailableTimeForChat; }
            set
            {
                nextAvailableTimeForChat = value;
                OnPropertyChanged("NextAvailableTimeForChat");
            }
        }


        private DateTime? nextAvailableTimeForPhone;
        public DateTime? NextAvailableTimeForPhone
        {
            get { return nextAvailableTimeForPhone; }
            set
            {
                nextAvailableTimeForPhone = value;
                OnPropertyChanged("NextAvailableTimeForPhone");
            }
        }

        #endregion Properties

        #region Commands

        private Command loadAvailabilityStatusCommand;

        // LoadAvailabilityStatus command Properties and Methods
        public Command LoadAvailabilityStatusCommand
        {
            // Created lazily on first read and then reused, so ChangeCanExecute and Execute always
            // act on the same instance. As a Command<string>, it expects a string parameter.
            get { return loadAvailabilityStatusCommand ?? (loadAvailabilityStatusCommand = new Command<string>(ExecuteLoadAvailabilityStatusCommand)); }
        }

        private async void ExecuteLoadAvailabilityStatusCommand(string userid)
        {
            // Shares IsBusy with the set command, so a load started while either one is running is
            // dropped, not queued.
            if (IsBusy)
                return;

            IsBusy = true;

            // No canExecute delegate is given, so this only raises CanExecuteChanged and the
            // command stays executable.
            LoadAvailabilityStatusCommand.ChangeCanExecute();

            try
            {
                AvailabilityStatus objIn = new AvailabilityStatus();

                // UserId comes from App.member.Id. A value that is not a valid Int64 throws here
                // and ends in the alert below.
                objIn.UserId = Convert.ToInt64(App.member.Id);
                objIn.AccessToken = App.member.AccessToken;

                AvailabilityStatus objOut = null;

                // If the service returns null, the next line throws NullReferenceException, which
                // the catch turns into an alert. The properties then keep their old values.
                objOut = await _DataService.GetUserAvailabilityV1(objIn);
                
                IsAvailableForChat = objOut.IsAvailableForChat;

                IsAvailableForPhone = objOut.IsAvailableForPhone;

                NextAvailableTimeForChat = objOut.NextAvailableForChatOn;

                NextAvailableTimeForPhone = objOut.NextAvailableForPhoneOn;
            }
            catch (Exception ex)
            {
                string str = ex.Message.ToString();

                // Failures are shown to the user under the view model's title and are not
                // rethrown. Because the method is async void, no caller could observe them.
                await Application.Current.MainPage.DisplayAlert(Title, str, "OK");
            }
            finally
            {
                // Cleared in finally so that a failed load does not block later loads or set
                // calls.
                IsBusy = false;

                LoadAvailabilityStatusCommand.ChangeCanExecute();
            }
        }

        private Command initiateChatAvailabilityStatusCommand;

        public Command InitiateChatAvailabilityStatusCommand
        {
            get { return initiateChatAvailabilityStatusCommand ?? (initiateChatAvailabilityStatusCommand = new Command<string>(ExecuteInitiateChatAvailabilityStatusCommand)); }
        }

        private async void ExecuteInitiateChatAvailabilityStatusCommand(string parameter)
        {
        }

        private Command initiatePhoneAvailabilityStatusCommand;

        public Command InitiatePhoneAvailabilityStatusCommand
        {
            get { return initiatePhoneAvailabilityStatusCommand ?? (initiatePhoneAvailabilityStatusCommand = new Command<string>(ExecuteInitiatePhoneAvailabilityStatusCommand)); }
        }

        private async void ExecuteInitiatePhoneAvailabilityStatusCommand(string parameter)
        {
            // Only the exact strings "1" and "0" act; any other value, including null, changes
            // nothing. "1" waits five seconds before marking the phone available, while "0" marks
            // it unavailable at once. A "0" given during that wait is therefore followed by the
            // delayed true.
            if (parameter == "1")
            {
                await Task.Delay(5000);

                IsAvailableForPhone = true;
            }

            if (parameter == "0")
            {
                IsAvailableForPhone = false;
            }
        }

        /// <summary>
        /// Builds a set request for one channel. ForMessaging fills only the chat fields, ForPhone
        /// fills only the phone fields, and any other value fills neither. nextAvailableOn defaults
        /// to null, meaning no return time. Example: (ForPhone, false, a time two hours ahead)
        /// sends IsAvailableForPhone false together with that time.
        /// </summary>
        public async void StartProcessingAvailabilityStatus(AvailabilityStatusFor availabilitystatusfor, bool isAvailable, DateTime? nextAvailableOn = null)
        {
            AvailabilityStatus objSetAvailability_Input = new AvailabilityStatus();

            objSetAvailability_Input.UserId = Convert.ToInt64(App.member.Id);

            objSetAvailability_Input.AvailabilityStatusFor = availabilitystatusfor;

            if (availabilitystatusfor == AvailabilityStatusFor.ForMessaging)
            {
                objSetAvailability_Input.IsAvailableForChat = isAvailable;

                objSetAvailability_Input.NextAvailableForChatOn = nextAvailableOn;
            }
            else if (availabilitystatusfor == AvailabilityStatusFor.ForPhone)
            {
                objSetAvailability_Input.IsAvailableForPhone = isAvailable;

                objSetAvailability_Input.NextAvailableForPhoneOn = nextAvailableOn;
            }

            // Goes through the command, so the call is dropped if a load or another set is still
            // busy.
            SetUserAvailabilityCommand.Execute(objSetAvailability_Input);
        }

        private Command setUserAvailabilityCommand;

        // SetUserAvailability command Properties and Methods
        public Command SetUserAvailabilityCommand
        {
            get { return setUserAvailabilityCommand ?? (setUserAvailabilityCommand = new Command<object>(ExecuteSetUserAvailabilityCommand)); }
        }

        private async void ExecuteSetUserAvailabilityCommand(object inobj)
        {
            // Same IsBusy guard as the load, shared with it.
            if (IsBusy)
                return;

            IsBusy = true;

            AvailabilityStatus obj = (AvailabilityStatus)inobj;

            SetUserAvailabilityCommand.ChangeCanExecute();

            try
            {
                // The request object obj is kept because the next-available times below are read
                // from it, not from the response.
                var objSetAvailability_Output = await _DataService.SetMyAvailabilityStatusV2(obj);

                // Any status other than Successful leaves every property unchanged and shows no
                // message.
                if (objSetAvailability_Output.ReturnStatus == ReturnStatus.Successful)
                {
                    // The channel is picked from the response's AvailabilityStatusFor. The flag
                    // comes from the server. When the server says unavailable, the time sent in
                    // the request is shown; otherwise the time is cleared. Example: a chat request
                    // with a return time, answered as unavailable, sets that time; answered as
                    // available, it sets null.
                    if (objSetAvailability_Output.AvailabilityStatusFor == AvailabilityStatusFor.ForMessaging)
                    {
                        IsAvailableForChat = objSetAvailability_Output.IsAvailableForChat;

                        if (!IsAvailableForChat)
                        {
                            if (obj.NextAvailableForChatOn != null)
                            {
                                NextAvailableTimeForChat = obj.NextAvailableForChatOn;
                            }
                            else
                            {
                                NextAvailableTimeForChat = null;
                            }
                        }
                        else
                        {
                            NextAvailableTimeForChat = null;
                        }
                    }
                    
                    // Same rule as the chat branch, applied to the phone flag and phone time.
                    if (objSetAvailability_Output.AvailabilityStatusFor == AvailabilityStatusFor.ForPhone)
                    {
                        IsAvailableForPhone = objSetAvailability_Output.IsAvailableForPhone;

                        if (!IsAvailableForPhone)
                        {
                            if (obj.NextAvailableForPhoneOn != null)
                            {
                                NextAvailableTimeForPhone = obj.NextAvailableForPhoneOn;
                            }
                            else
                            {
                                NextAvailableTimeForPhone = null;
                            }
                        }
                        else
                        {
                            NextAvailableTimeForPhone = null;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                string str = ex.Message.ToString();

                await Application.Current.MainPage.DisplayAlert(Title, str, "OK");
            }
            finally
            {
                IsBusy = false;

                SetUserAvailabilityCommand.ChangeCanExecute();
            }
        }

        #endregion Commands
    }
}

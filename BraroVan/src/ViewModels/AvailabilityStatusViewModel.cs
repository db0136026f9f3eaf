/*
 * Loads the signed-in member's chat and phone availability from the data service when the view
 * model is built, and exposes the two flags as bound properties that raise change notifications. A
 * set command takes a "value_channel" string, sends only the changed channel to the service, and
 * updates the flag from the server's reply. Loading and setting share the IsBusy flag from
 * BaseViewModel, so while one request is running any other load or set call returns without doing
 * anything. Two further view models here only set a title and, in one case, create a data service.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class AvailabilityStatusViewModel : BaseViewModel
    {
        #region Public properties
        public string Name
        {
            get { return "Availability Status"; }
        }       
        private bool isAvailableForChat;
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
        public EventAggregator eventAggregator;
        #endregion

        #region Services
        private IDataService _DataService;
        #endregion

        public AvailabilityStatusViewModel()
        {
            Title = "Availability Status";

            
            _DataService = new DataService();
            // Runs the load as soon as the view model is built. The request takes its user id and
            // access token from App.member, not from the command argument.
            LoadAvailabilityStatusCommand.Execute(App.member.Id);
        }

        #region Command

        Command loadAvailabilityStatusCommand;
        /// <summary>
        /// The command is created on first access and then reused, so ChangeCanExecute below always
        /// targets the same instance the view is bound to.
        /// </summary>
        public Command LoadAvailabilityStatusCommand => loadAvailabilityStatusCommand ??
            (loadAvailabilityStatusCommand = new Command<string>(ExecuteLoadAvailabilityStatusCommand));

        async void ExecuteLoadAvailabilityStatusCommand(string userid)
        {
            // IsBusy is shared with the set command, so a load that starts while a set is running
            // is dropped, not queued.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadAvailabilityStatusCommand.ChangeCanExecute();

            try
            {
                AvailabilityStatus _AvailabilityStatus = new AvailabilityStatus();
                // App.member.Id must convert to a 64-bit integer; if it does not, the exception is
                // shown by the alert below.
                _AvailabilityStatus.UserId = Convert.ToInt64(App.member.Id);
                _AvailabilityStatus.AccessToken = App.member.AccessToken;
                AvailabilityStatus _Availability = await _DataService.GetUserAvailability(_AvailabilityStatus);
                IsAvailableForChat = _Availability.IsAvailableForChat;
                IsAvailableForPhone = _Availability.IsAvailableForPhone; 
            }
            catch (Exception ex)
            {
                // A failed load leaves both flags at their previous values and shows the exception
                // message to the user.
                await Application.Current.MainPage.DisplayAlert("Availability Status", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                LoadAvailabilityStatusCommand.ChangeCanExecute();
            }
        }
        Command initiateChatAvailabilityStatusCommand;
        public Command InitiateChatAvailabilityStatusCommand => initiateChatAvailabilityStatusCommand ??
        (initiateChatAvailabilityStatusCommand = new Command<string>(ExecuteInitiateChatAvailabilityStatusCommand));        

        async void ExecuteInitiateChatAvailabilityStatusCommand(string parameter)
        {            
        }

        Command initiatePhoneAvailabilityStatusCommand;
        public Command InitiatePhoneAvailabilityStatusCommand => initiatePhoneAvailabilityStatusCommand ??
            (initiatePhoneAvailabilityStatusCommand = new Command<string>(ExecuteInitiatePhoneAvailabilityStatusCommand));

        async void ExecuteInitiatePhoneAvailabilityStatusCommand(string parameter)
        {

            // "1" turns phone availability on after a five-second wait, "0" turns it off at once,
            // and any other argument changes nothing.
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
        Command setUserAvailabilityCommand;
        public Command SetUserAvailabilityCommand => setUserAvailabilityCommand ??
        (setUserAvailabilityCommand = new Command<string>(ExecuteSetUserAvailabilityCommand));

        async void ExecuteSetUserAvailabilityCommand(string parameter)
        {
            // For example, "True_1" splits into "True" and "1". The "1" becomes the
            // AvailabilityStatusFor member with value 1, and "True" becomes true. These
            // conversions run before the try block.
            AvailabilityStatusFor availabilityStatusFor = (AvailabilityStatusFor)Convert.ToInt16(parameter.Split('_')[1]);
            bool isAvailable = Convert.ToBoolean((Convert.ToString( parameter.Split('_')[0])));

            // If the requested value already equals the stored flag for that channel, the method
            // returns before any service call or busy check.
            if ((availabilityStatusFor == AvailabilityStatusFor.CHAT) && (isAvailable == IsAvailableForChat))
                return;
            if ((availabilityStatusFor == AvailabilityStatusFor.PHONE) && (isAvailable == IsAvailableForPhone))
                return;
            if (IsBusy)
                return;

            IsBusy = true;
            SetUserAvailabilityCommand.ChangeCanExecute();

            bool isUpdated = false;
            try
            {
                AvailabilityStatus _AvailabilityStatus = new AvailabilityStatus();
                _AvailabilityStatus.UserId = Convert.ToInt64(App.member.Id);
                _AvailabilityStatus.AccessToken = App.member.AccessToken;
                _AvailabilityStatus.AvailabilityStatusFor = availabilityStatusFor;

                // Only the flag for the chosen channel is filled in, so the request carries one
                // change.
                if (availabilityStatusFor==AvailabilityStatusFor.CHAT)
                    _AvailabilityStatus.IsAvailableForChat = isAvailable;
                if (availabilityStatusFor == AvailabilityStatusFor.PHONE)
                    _AvailabilityStatus.IsAvailableForPhone = isAvailable;

                var _Availability = await _DataService.SetMyAvailabilityStatus(_AvailabilityStatus);
              // Only a Success reply updates state. The flag is taken from the server's response,
              // for the channel the response names.
              if(_Availability.Status==ReturnStatusAvailabilityChange.Success)
                {
                    isUpdated = true;
                    if (_Availability.AvailabilityStatusFor == AvailabilityStatusFor.CHAT)
                        IsAvailableForChat = _Availability.IsAvailableForChat;
                    if (_Availability.AvailabilityStatusFor == AvailabilityStatusFor.PHONE)
                        IsAvailableForPhone = _Availability.IsAvailableForPhone;
                }
                
            }            
            catch(Exception ex)
            {
                // The exception is discarded. isUpdated stays false, so the finally block
                // re-announces the stored values.
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                SetUserAvailabilityCommand.ChangeCanExecute();
                if (isUpdated==false)
                {
                  // Each setter raises OnPropertyChanged even when assigned its own value. After a
                  // failed or rejected change, this pushes the unchanged stored values back to
                  // bound controls, so a toggle the user flipped returns to its real state.
                  IsAvailableForChat=IsAvailableForChat;
                  IsAvailableForPhone=IsAvailableForPhone;

                }
            }

        }
        #endregion
    }
    /// <summary>
    /// Only sets its title and creates a data service. It has no commands and loads no data.
    /// </summary>
    public class ChatSettingsViewModel : BaseViewModel
    {
        #region Public properties
        public string Name
        {
            
            get { return "Chat Service Status"; }
        }
        
         public EventAggregator eventAggregator;
        #endregion

        #region Services
        private IDataService _DataService;
        #endregion

        public ChatSettingsViewModel()
        {
            Title = "Chat Service Status";


            _DataService = new DataService();
        }
    }




    /// <summary>
    /// Declares nothing beyond what BaseViewModel provides.
    /// </summary>
    public class PhoneOnlineStatusViewModel : BaseViewModel
    {
        public PhoneOnlineStatusViewModel() 
        {

        }
    }
}

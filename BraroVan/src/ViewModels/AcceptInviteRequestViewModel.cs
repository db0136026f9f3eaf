/*
 * Answers an incoming phone session request and then sets up the call. On construction it fills in
 * the other party's name and image and at once runs the accept command. That command sends an
 * accepted response through the chat service and, if the send succeeds, chains into the connect
 * command. The connect command asks the data service to start the phone call and then messages the
 * initiator. Every command changes the one shared session request object before it is serialized
 * or passed on, and status strings and flags raise change notifications so the page can show
 * progress.
 */
using Newtonsoft.Json;
using BraroVan.Models;
using BraroVan.Pages.Billing;
using BraroVan.Pages.Call;
using BraroVan.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BraroVan.ViewModels
{
    public class AcceptInviteRequestViewModel : Base.BaseViewModel
    {
        readonly DataService _DataService;

        /// <summary>
        /// Shared by all commands and changed in place: each command sets its own action type, and
        /// other fields, just before sending or passing the object on.
        /// </summary>
        SessionRequestObject sessionRequestObject = null;

        decimal clientBalanceINR;
        string memberId;

        BillingAccountInfo billingAccountInfo;

        public string Name => "Connecting ..";

        /// <summary>
        /// Unlike the other properties, setting this raises no change notification.
        /// </summary>
        public SessionRequestObject SessionRequestObject {
            get => sessionRequestObject;
            set
            {
                sessionRequestObject = value;
            }
        }

        bool isSignalRClientConnected = false;
        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set
            {
                isSignalRClientConnected = value;
                OnPropertyChanged(nameof(IsSignalRClientConnected));
            }
        }
        string otherPersonScreenName = "";
        public string OtherPersonScreenName
        {
            get { return otherPersonScreenName; }
            set
            {
                otherPersonScreenName = value;
                OnPropertyChanged(nameof(OtherPersonScreenName));
            }
        }
        string otherPersonImageUrl = "";
        public string OtherPersonImageUrl
        {
            get { return otherPersonImageUrl; }
            set
            {
                otherPersonImageUrl = value;
                OnPropertyChanged(nameof(OtherPersonImageUrl));
            }
        }

        /// <summary>
        /// Set together with IsInviteRequestAccepted by the accept command; the connect step runs
        /// only when both are true.
        /// </summary>
        bool isInviteRequestRespCompleted;
        public bool IsInviteRequestRespCompleted
        {
            get { return isInviteRequestRespCompleted; }
            set
            {
                isInviteRequestRespCompleted = value;
                OnPropertyChanged(nameof(IsInviteRequestRespCompleted));
            }
        }

        bool isInviteRequestAccepted;
        public bool IsInviteRequestAccepted
        {
            get { return isInviteRequestAccepted; }
            set
            {
                isInviteRequestAccepted = value;
                OnPropertyChanged(nameof(IsInviteRequestAccepted));
            }
        }

        string inviteRequestStatusDisplay;
        public string InviteRequestStatusDisplay
        {
            get { return inviteRequestStatusDisplay; }
            set
            {
                inviteRequestStatusDisplay = value;
                OnPropertyChanged(nameof(InviteRequestStatusDisplay));
            }
        }

        string phoneCallToExpertStatusDisplay;
        public string PhoneCallToExpertStatusDisplay
        {
            get { return phoneCallToExpertStatusDisplay; }
            set
            {
                phoneCallToExpertStatusDisplay = value;
                OnPropertyChanged(nameof(PhoneCallToExpertStatusDisplay));
            }
        }

        string phoneCallToClientStatusDisplay;
        public string PhoneCallToClientStatusDisplay
        {
            get { return phoneCallToClientStatusDisplay; }
            set
            {
                phoneCallToClientStatusDisplay = value;
                OnPropertyChanged(nameof(PhoneCallToClientStatusDisplay));
            }
        }

        /// <summary>
        /// Records whether the data service reported success; IsInitiatingCallToExpert is separate
        /// and only marks the span while the connect command runs.
        /// </summary>
        bool isCallToExpertInitiated = false;
        public bool IsCallToExpertInitiated
        {
            get { return isCallToExpertInitiated; }
            set
            {
                isCallToExpertInitiated = value;
                OnPropertyChanged(nameof(IsCallToExpertInitiated));
            }
        }

        bool isInitiatingCallToExpert = false;
        public bool IsInitiatingCallToExpert
        {
            get { return isInitiatingCallToExpert; }
            set
            {
                isInitiatingCallToExpert = value;
                OnPropertyChanged(nameof(IsInitiatingCallToExpert));
            }
        }

        /// <summary>
        /// The other party's details are chosen by comparing the current member's id with the two
        /// ids in the request.
        /// </summary>
        public AcceptInviteRequestViewModel(INavigation navigation, SessionRequestObject _sessionRequestObject) : base(navigation)
        {
            if (navigation == null)
            {
                throw new ArgumentNullException("navigation", "An instance of INavigation must be passed to the LeadDetailViewModel constructor.");
            }
            Navigation = navigation;
            Title = "Processing Phone Call";
            memberId = App.member.Id;

            _DataService = new DataService();

            SessionRequestObject = _sessionRequestObject;
            // If the member is the initiator, the other party is the contact, and the reverse; if
            // neither id matches, the name and image stay empty strings.
            if (sessionRequestObject.InitiatorUserId == App.member.Id)
            {
                OtherPersonImageUrl = SessionRequestObject.ContactImageUrl;
                OtherPersonScreenName = SessionRequestObject.ContactScreenName;
            }
            else if (SessionRequestObject.ContactUserId == App.member.Id)
            {
                OtherPersonImageUrl = SessionRequestObject.InitiatorImageUrl;
                OtherPersonScreenName = SessionRequestObject.InitiatorScreenName;
            }

            // Accepting starts as soon as the view model is built; the handler is async void, so
            // the constructor returns before the send finishes.
            AcceptRequestCommand.Execute(null);
        }

        Command acceptRequestCommand = null;
        public Command AcceptRequestCommand =>
            acceptRequestCommand ?? (acceptRequestCommand = new Command(ExecuteAcceptRequestCommand));

        /// <summary>
        /// The IsBusy check makes a second call return at once while an accept is still in flight.
        /// </summary>
        async void ExecuteAcceptRequestCommand(object insro)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var smd = (SessionRequestObject)SessionRequestObject;
            AcceptRequestCommand.ChangeCanExecute();

            try
            {
                //State the response for the received request
                smd.SessionRequestResponse = SessionRequestResponseStatus.SessionRequestAccepted;
                //Update the action type
                smd.SessionRequestObjectActionType = SessionRequestObjectActionType.IndicateRequestResponseToContact;
                //Get ChatService
                ChatService cs = new ChatService();
                // The message is the "@sessd:" prefix followed by the JSON of the object, which
                // now carries the accepted response and the IndicateRequestResponseToContact
                // action.
                await cs.SendDataAsync("@sessd:" + JsonConvert.SerializeObject(smd));
                InviteRequestStatusDisplay = "Phone Request accepted by you.";
                IsInviteRequestRespCompleted = true;
                IsInviteRequestAccepted = true;
                return;
            }
            catch (Exception _e)
            {
                _e.Message.ToString();
                // A failed send still counts as a completed response, but not an accepted one, so
                // the page can show the failure and the finally block does not connect.
                IsInviteRequestRespCompleted = true;
                IsInviteRequestAccepted = false;
                InviteRequestStatusDisplay = "Not able to process the phone call ";
                return;
            }
            finally
            {
                // The finally block runs after either return; IsBusy is cleared before the connect
                // command is chained.
                IsBusy = false;
                AcceptRequestCommand.ChangeCanExecute();

                // True only when the try block reached its end, so a call is started only after a
                // successful send.
                if (IsInviteRequestRespCompleted == true && IsInviteRequestAccepted == true)
                {
                    ConnectCallCommand.Execute(null);
                }
                
            }
        }

        Command connectCallCommand = null;
        public Command ConnectCallCommand =>
            connectCallCommand ?? (connectCallCommand = new Command(ExecuteConnectCallCommand));

        async void ExecuteConnectCallCommand(object inobj)
        {
            // Unlike the accept command, this one does not check IsBusy before starting.
            IsBusy = true;
            IsInitiatingCallToExpert = true;
            ConnectCallCommand.ChangeCanExecute();

            try
            {
                GenObj genObj;
                // Success is judged only by ReturnStatus on the returned object; any other status
                // takes the error branch.
                genObj = await _DataService.InitiatePhoneCall(SessionRequestObject);
                if (genObj.ReturnStatus == ReturnStatus.Success)
                {
                    IsCallToExpertInitiated = true;
                    PhoneCallToExpertStatusDisplay = "You will be receving the call  shortly";

                    //Send SignalR data to Client
                    var _SessionRequestObject = SessionRequestObject;
                    // Addresses the follow-up to the initiator and marks it InformCourierStatus,
                    // then sends it with the same prefix as the accept message.
                    _SessionRequestObject.ToUserId = SessionRequestObject.InitiatorUserId;
                    //Update the action type
                    _SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.InformCourierStatus;
                    //Get ChatService
                    ChatService cs = new ChatService();
                    await cs.SendDataAsync("@sessd:" + JsonConvert.SerializeObject(_SessionRequestObject));
                    return;
                }
                else
                {
                    IsCallToExpertInitiated = false;
                    // The service's own error text is added after the fixed message.
                    PhoneCallToExpertStatusDisplay = "Not able to process the call. " + genObj.ErrMsg;
                    return;
                }
            }
            catch (Exception)
            {
                // An exception gives only the fixed message, with no detail from the exception.
                IsCallToExpertInitiated = false;
                PhoneCallToExpertStatusDisplay = "Not able to process the call. ";
                return;
            }
            finally
            {
                // Runs on every path, so the in-progress flags are always cleared.
                IsBusy = false;
                IsInitiatingCallToExpert = false;
                ConnectCallCommand.ChangeCanExecute();
            }
        }

        Command onCloseButtonClickCommand = null;
        public Command OnCloseButtonClickCommand =>
            onCloseButtonClickCommand ?? (onCloseButtonClickCommand = new Command(ExecuteOnCloseButtonClickCommand));

        /// <summary>
        /// The close button only hands off to the close-session command.
        /// </summary>
        async void ExecuteOnCloseButtonClickCommand(object parameter)
        {
            ClosePhoneSessionCommand.Execute(null);
        }

        Command closePhoneSessionCommand = null;
        public Command ClosePhoneSessionCommand =>
            closePhoneSessionCommand ?? (closePhoneSessionCommand = new Command(ExecuteClosePhoneSessionCommand));

        /// <summary>
        /// Marks the object as CloseSession by the current member and passes true to
        /// EndPhoneSession for the received-request argument. Errors are swallowed, so the
        /// navigation in the finally block runs whether or not the session was ended.
        /// </summary>
        async void ExecuteClosePhoneSessionCommand(object parameter)
        {
            try
            {
                IsBusy = true;
                var _ReceivedRequest = true;
                SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.CloseSession;
                SessionRequestObject.ObjectById = App.member.Id;
                await _DataService.EndPhoneSession(SessionRequestObject, _ReceivedRequest);
            }
            catch (Exception _e)
            {
                _e.Message.ToString();
            }
            finally
            {
                IsBusy = false;

                // Chooses where to go from the response field the accept command set, not from
                // IsInviteRequestAccepted.
                if (SessionRequestObject.SessionRequestResponse == SessionRequestResponseStatus.SessionRequestAccepted)
                {
                    // Needs the main page to be a MasterDetailPage for the push and a RootPage for
                    // the cleanup. The earnings page is pushed on the detail stack before the
                    // accept-invite pages are removed.
                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ExpertEarningsPage()
                    {
                        BindingContext = new ExpertEarningsViewModel(Navigation, false, null)
                        {
                            Navigation = Navigation
                        }
                    });
                    ((RootPage)Application.Current.MainPage).RemoveAcceptInviteRequestPagesIfExist();
                }
                else
                    ((RootPage)Application.Current.MainPage).RemoveCallPagesIfExist();
            }
        }

    }
}

/*
 * Runs one phone-call session screen for both sides: the member who started the session (the
 * initiator) and the member it was sent to (the contact). The constructor compares App.member.Id
 * with the session's user ids to find the current side. It then sets the paid time limit and fills
 * the display texts. For the initiator only, it starts the direct call through the data service,
 * which on success posts the session object to the chat hub with an "@sessd:" prefix. The public
 * Handle... methods move the invite and call-leg status texts forward, and most steps read and
 * change the one SessionRequestObject in place. Closing goes through ClosePhoneSessionCommand,
 * which ends the session, clears the SignalR call handlers and then opens a rating page, a billing
 * page or simply removes the call pages.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using BraroVan.classes;
using BraroVan.Services;
using Newtonsoft.Json;
using BraroVan.Models;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using BraroVan.Pages.Billing;
using BraroVan.Pages.CustomControl;
using BraroVan.DataServices;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Holds all screen state for the SessionRequestObject passed to the constructor; flags,
    /// counters and status texts live here, while ids, response status and paid limits are written
    /// back onto that shared object.
    /// </summary>
    public class CallV1ViewModel : BaseViewModel
    {
        #region Members
        /// <summary>
        /// Fixed label that stays "Chat Screen" even though the constructor sets Title to "Phone
        /// Call".
        /// </summary>
        public string Name
        {
            get { return "Chat Screen"; }
        }
        public ChatMsg newChatMsg;
        /// <summary>
        /// Backing field for SessionRequestObject; some methods use this field and others the
        /// property, but both reach the same object, so a change made through either is seen by
        /// all.
        /// </summary>
        private SessionRequestObject sessionRequestObject;
        private ObservableCollection<ChatMsg> chatmsgs;
        private EventAggregator eventAggregator;
        private string inviteRequestStatusDisplay;
        private string sessionStatusDisplay;
        private DateTime _startDate;
        private int _secondDuration;
        private int duration;
        private string freeTimeDisplay;
        private string paidTimeDisplay;
        private string totalSessionDurationDisplay;
        private bool isTotalSessionDurationVisible;
        private bool isFreeDurationVisible;
        private bool isPaidDurationVisible;
        private bool freeTimeDisplayVisible;
        private bool paidTimeDisplayVisible;
        private bool inviteRequestNotReceivedConcluded;
        public event GoToLastItem GoToLastItemEvent;
        public event EnableTextBoxMessage EnableTextBoxMessageEvent;
        public delegate void EnableTextBoxMessage(bool doenable, bool clearmessage);
        public delegate void GoToLastItem();
        /// <summary>
        /// Duration at which the expert side counts as joined: 0 means not yet. The constructor
        /// sets 1 on the contact side, and HandleInviteRequestResponseAccepted copies Duration into
        /// it only while it is still 0.
        /// </summary>
        private int expertEnteredOnDuration;
        private bool isSendingChatMessage;
        public LocalHiringObject localHiringObject;
        public LocalEndingObject localEndingObject;
        private int sessionEndedOnDuration;
        private int freeDuration;
        /// <summary>
        /// These public fields back PaidDuration, TotalSessionDuration and PaidDurationAllowed;
        /// writing a field directly skips its property, so for totalSessionDuration no
        /// PropertyChanged is raised.
        /// </summary>
        public int paidDuration;
        public int totalSessionDuration;
        public int paidDurationAllowed;
        /// <summary>
        /// The default of 180 seconds never survives construction: the constructor replaces it with
        /// 50 for the local web API settings and 300 for any other.
        /// </summary>
        private int extensionAllowedInSecs = 180;
        /// <summary>
        /// Starts at 2; within this class only the public ExtensionAllowedNoOfTimes setter can
        /// change it.
        /// </summary>
        private byte extensionAllowedNoOfTimes = 2;
        private bool isEndChatByTimeElapsed;
        private bool isEndChatByOtherUser;
        private bool isEndChatByButtonClick;
        private bool isChatEnded;
        private bool isExtendDurationPopUpVisibile;
        private bool isRedeemPopUpVisible;
        private bool isExtensionProcessing;
        private bool isDoNotExtendProcessing;
        private bool isRedeemFreeDurationProcessing;
        private bool isDoNotRedeemFreeDurationProcessing;
        private bool isEndingSession;
        private bool isClosingSession;
        public int initiatedExtensionSecs;
        public int currentExtensionSecs;
        public int totalExtensionSecs;
        public int freeTimeExtendedOnDuration;
        public int freeTimeExtendedDuration;
        private string extensionTimeDisplay;
        private bool isExtensionTimeVisibile;
        private byte endSessionClicksNo;
        private byte extensionPoppedUpNoOfTimes;
        private byte redemptionPoppedUpNoOfTimes;
        private int extendDurationPopUpVisibleOnDuration;
        private int closingSessionOnDuration;
        private int closingSessionTries;
        private bool isSessionCloseInitiatedForOnce;
        private bool shouldCloseScreen;
        private bool isInviteRequestRespCompleted;
        private bool isFirstLegInitiated;
        private bool isInitiatingCallToExpert;
        private string firstLegStatusDisplay;
        /// <summary>
        /// Last value handed out by generateUniqueNumber; it is public and starts at 0, so the
        /// first clock reading above 0 is returned unchanged.
        /// </summary>
        public long uniqueNumberprevious;
        /// <summary>
        /// Created in the constructor, one per view model; DataService starts and ends the call and
        /// answers the rating check, while DataServiceSession sends the invite request.
        /// </summary>
        private readonly DataService _DataService;
        private readonly IDataServiceSession _DataServiceSession;
        private string otherPersonScreenName="";
        private string otherPersonImageUrl="";
        private bool isInviteRequestAccepted;
        private bool isPhoneCallInitiated;
        private string phoneCallToExpertStatusDisplay;
        private string phoneCallToClientStatusDisplay;
        private string secondLegStatusDisplay;
        private string callCompletedStatusDisplay;
        /// <summary>
        /// Resolved once from DependencyService in the constructor; it is null when no IAudio
        /// implementation is registered.
        /// </summary>
        private readonly IAudio _soundService;
        private bool stopTimer;

        private bool isIconCloseVisible;
        #endregion
        #region Constructors
        /// <summary>
        /// Order matters here: the session object is stored before anything reads it, the paid
        /// limit is set before the display texts, and only the initiator branch starts the call. If
        /// App.member.Id equals InitiatorUserId the member is the client side; if it equals
        /// ContactUserId it is the expert side. A member matching neither id takes the expert
        /// paid-limit path, but gets no status text, name or image.
        /// </summary>
        public CallV1ViewModel(INavigation navigation,SessionRequestObject sessionreqobj):base(navigation)
        {
            Navigation = navigation;
            Title = "Phone Call";
            IsIconCloseVisible = true;
            _DataService = new DataService();
            _DataServiceSession = new DataServiceSession();
            // The Local and LocalSecured API settings get a 50-second extension window; any other
            // setting gets 300.
            if (AppObject._UseWebApiUrl == UseWebApiUrl.Local || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
            {
                this.ExtensionAllowedInSecs = 50;
            }
            else
            {
                this.ExtensionAllowedInSecs = 300;
            }
            _soundService = DependencyService.Get<IAudio>(); // only for playing sounds
            //call details
            this.SessionRequestObject = sessionreqobj;
            // Only the initiator computes the paid limit from balance and fee. That method writes
            // the result back onto the session object, which is where
            // SetPaidDurationAllowedForExpert reads it on the other side. Any member who is not
            // the initiator also marks the expert as joined.
            if (this.sessionRequestObject.InitiatorUserId  == App.member.Id)
            {
                this.SetPaidDurationAllowed();
            }
            else
            {
                this.SetPaidDurationAllowedForExpert();
                this.SessionRequestObject.IsExpertJoined = true;
            }
            // Fresh hiring and ending records for this session; the hiring record starts with
            // ExpertHiredOnDuration at 0.
            this.localHiringObject = new LocalHiringObject();
            this.localHiringObject.ExpertHiredOnDuration = 0;
            this.localEndingObject = new LocalEndingObject();

            ExpertEnteredOnDuration = 0;
            this.ChatMsgs = new ObservableCollection<ChatMsg>();
            // The initiator sees a connecting message and the call starts at once. OnViewModelLoad
            // is not awaited, so the constructor returns while the call request is still running.
            // This side shows the Contact name and image; the contact side shows the Initiator's.
            if (sessionRequestObject.InitiatorUserId == App.member.Id)
            {
                string displaymsg = "Connecting with Expert...";
                HandleInviteRequestStatusDisplay(displaymsg);
                this.OnViewModelLoad();
                ExpertEnteredOnDuration = 0;
                this.OtherPersonImageUrl = this.SessionRequestObject.ContactImageUrl;
                OtherPersonScreenName = SessionRequestObject.ContactScreenName;
            }
            else if (this.SessionRequestObject.ContactUserId == App.member.Id)
            {
                this.InviteRequestStatusDisplay = "";
                // Setting 1 rather than 0 stops HandleInviteRequestResponseAccepted from later
                // overwriting it with Duration on this side.
                ExpertEnteredOnDuration = 1;
                this.InviteRequestStatusDisplay = "You are chatting with " + this.SessionRequestObject.InitiatorScreenName;
                this.OtherPersonImageUrl = this.SessionRequestObject.InitiatorImageUrl;
                OtherPersonScreenName = SessionRequestObject.InitiatorScreenName;
            }
            this.FreeDuration = 0;
            this.PaidDuration = 0;
            // Negative free durations are clamped to 0, so the later "> 0" checks treat them as no
            // free time.
            if (this.SessionRequestObject.PreDefinedFreeDuration <= 0)
            {
                this.SessionRequestObject.PreDefinedFreeDuration = 0;
            }
            // _startDate and _secondDuration are set the same way for both sides, after the role
            // checks.
            _startDate = DateTime.Now; //started for both expert and patient. first time 00:00:00
            _secondDuration = 0;
            // Only the contact side with free time starts on "Free Duration". The initiator always
            // starts on "Connected" and switches to "Free Duration" in
            // HandleInviteRequestResponseAccepted when free time exists.
            if (this.SessionRequestObject.ContactUserId == App.member.Id)
            {
                if (this.SessionRequestObject.PreDefinedFreeDuration > 0)
                {
                    this.SessionStatusDisplay = "Free Duration";
                }
                else
                {
                    this.SessionStatusDisplay = "Connected";
                }
            }
            else
            {
                this.SessionStatusDisplay = "Connected";
            }
            this.IsTotalSessionDurationVisible = false;
        }
        #endregion
        #region Properties       
        /// <summary>
        /// Close icon binding; it only forwards to ClosePhoneSessionCommand, so both paths share
        /// the same busy check and shutdown steps.
        /// </summary>
        public Command OnCloseButtonClickCommand
        {
            get
            {
                return
                    onCloseButtonClickCommand ?? (onCloseButtonClickCommand = new Command(ExecuteOnCloseButtonClickCommand));
            }
        }
        private async void ExecuteOnCloseButtonClickCommand(object parameter)
        {
            ClosePhoneSessionCommand.Execute(null);
        }
        public Command ClosePhoneSessionCommand
        {
            get
            {
                return
                    closePhoneSessionCommand ?? (closePhoneSessionCommand = new Command(ExecuteClosePhoneSessionCommand));
            }
        }
        private async void ExecuteClosePhoneSessionCommand(object parameter)
        {
            if (IsBusy)
                return;
            bool IsRatingRequired = false;
            IsBusy = true;
            try
            {
                bool IsDebug = true;
                sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.ClosePhoneSession;
                sessionRequestObject.ObjectById = App.member.Id;
                if (!IsDebug)
                    SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(sessionRequestObject));
                await _DataService.EndPhoneSession(SessionRequestObject, IsDebug);
                IsRatingRequired = await _DataService.IsRatingReqdOnPhoneEnd(SessionRequestObject);
            }
            catch (Exception ex)
            {
                string ss = ex.Message.ToString();
            }
            finally
            {
                // Handlers are cleared before any navigation, so this view model stops getting
                // call events once closing starts; this runs even when ending the session failed.
                BraroVan.Statics.SignalRCore.Current.ClearAllCallDelegatesOfTheEventHandler();
                // There are three outcomes: the rating page when the server asks for one; the
                // billing page followed by removal of the call pages when the invite was accepted;
                // otherwise only removal of the call pages.
                if (IsRatingRequired)
                {
                    await this.RedirectToRatingBarPage();
                }
                else
                {
                    if (this.SessionRequestObject.SessionRequestResponse == SessionRequestResponseStatus.Accepted)
                    {
                        await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(new ClientBillingPage
                        {
                            BindingContext = new ClientBillingViewModel(Navigation, false) { Navigation = Navigation },
                        });
                        ((RootPage)Application.Current.MainPage).RemoveCallPagesIfExist();
                    }
                    else
                    {
                        ((RootPage)Application.Current.MainPage).RemoveCallPagesIfExist();
                    }
                }
                
                // IsBusy is cleared only after navigation has finished, so the close command stays
                // blocked during the page changes.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the rating record from the session: the session id serves as both RefId and
        /// SessionId, the initiator is the rating user and the contact is the rated expert. The
        /// page is shown modally inside a CRMNavigationPage, and RatingBarViewModel is given this
        /// view model instance.
        /// </summary>
        private async Task RedirectToRatingBarPage()
        {
            obRating rat = new obRating();
            rat.RefId = Convert.ToInt64(SessionRequestObject.SessionId);
            rat.RefType = RatingRefType.Session;
            rat.SessionId = Convert.ToInt64(SessionRequestObject.SessionId);
            rat.RatingSessionType = RatingSessionType.PhoneCallSession;
            rat.UserId = Convert.ToInt64(SessionRequestObject.InitiatorUserId);
            rat.ExpertUserId = Convert.ToInt64(SessionRequestObject.ContactUserId);
            rat.SiteId = App.SiteId;
            rat.ContactScreenName = SessionRequestObject.ContactScreenName;
            rat.ContactImageUrl= SessionRequestObject.ContactImageUrl;
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushModalAsync(
                                         new CRMNavigationPage(
                                        new RatingBarPage
                                        {
                                            BindingContext =
                                            new RatingBarViewModel(rat,this)
                                            { Navigation = Navigation },
                                        }
                                        ));
        }
        /// <summary>
        /// Works out how many paid seconds the client can afford. For per-minute charging it
        /// converts balance / fee to an int and multiplies by 60; for example, a balance of 250 and
        /// a fee of 100 give 2, so 120 seconds. Any other charge type is all or nothing:
        /// PreDefinedPaidDuration if the balance covers one fee, otherwise 0. A balance or fee of 0
        /// or less gives 0, and the fee check comes before the division.
        /// </summary>
        private void SetPaidDurationAllowed()
        {
            if (SessionRequestObject.ClientBalanceINRAtSessionStart > 0)
            {
                if (SessionRequestObject.SessionFeesINR > 0)
                {
                    if (SessionRequestObject.SessionChargeType == SessionChargeType.PerMinute)
                    {
                        this.PaidDurationAllowed = 
                            System.Convert.ToInt32(SessionRequestObject.ClientBalanceINRAtSessionStart/SessionRequestObject.SessionFeesINR) * 60;
                    }
                    else
                    {
                        if (SessionRequestObject.ClientBalanceINRAtSessionStart >= SessionRequestObject.SessionFeesINR)
                        {
                            this.PaidDurationAllowed = SessionRequestObject.PreDefinedPaidDuration;
                        }
                        else
                        {
                            this.PaidDurationAllowed = 0;
                        }
                    }
                }
                else
                {
                    this.PaidDurationAllowed = 0;
                }
            }
            else
            {
                this.PaidDurationAllowed = 0;
            }
            // Written back so the limit travels with the session object; the non-initiator side
            // reads it in SetPaidDurationAllowedForExpert.
            SessionRequestObject.PaidDurationAllowed = PaidDurationAllowed;
        }
        /// <summary>
        /// Reads the limit already stored on the session object and does no balance or fee check of
        /// its own.
        /// </summary>
        private void SetPaidDurationAllowedForExpert()
        {
            this.PaidDurationAllowed = SessionRequestObject.PaidDurationAllowed;
        }
        private void SendInviteRequest()
        {
            sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.InviteRequest;
            SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(sessionRequestObject));
        }
        /// <summary>
        /// Sends the invite through DataServiceSession instead of the hub, first marking the
        /// initiator as the sender. The returned object is not used, and any exception is caught
        /// and dropped.
        /// </summary>
        private async Task SendInviteRequestN()
        {
            try
            {
                SessionRequestObject.ObjectById = SessionRequestObject.InitiatorUserId;
                sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.InviteRequest;
                SessionRequestObject objout = await  _DataServiceSession.SendSessionInviteRequest(SessionRequestObject);
            }
            catch (Exception)
            {

            }
        }
        private void HandleSessionStatusDisplay(string displaymsg)
        {
            SessionStatusDisplay = displaymsg;
        }
        private void HandleInviteRequestStatusDisplay(string displaymsg)
        {
            InviteRequestStatusDisplay = displaymsg;
        }
        /// <summary>
        /// Status updates for the invite flow: each handler sets the session text and a matching
        /// invite text. The obj argument is not read; every change goes to this view model's own
        /// SessionRequestObject.
        /// </summary>
        public async Task HandleInviteRequestGeneratedByServer(SessionRequestObject obj)
        {
            string displaymsg = "Connected";
            this.HandleSessionStatusDisplay(displaymsg);
            SessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.OutGoing;
            string displaymsg2 = "Trying to connect with " + SessionRequestObject.ContactScreenName;
            this.HandleInviteRequestStatusDisplay(displaymsg2);
        }
        /// <summary>
        /// Marks the invite as incoming and still open, with a text that waits on the contact's
        /// reply.
        /// </summary>
        public async Task HandleInviteRequestReceivedByExpert(SessionRequestObject obj)
        {
            string displaymsg = "Connected";
            this.HandleSessionStatusDisplay(displaymsg);
            SessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.InComingNotConcluded;
            string displaymsg2 = "Waiting for  " + SessionRequestObject.ContactScreenName + " to reply back.";
            this.HandleInviteRequestStatusDisplay(displaymsg2);
        }
        /// <summary>
        /// This handler and the declined and accepted ones set IsInviteRequestRespCompleted, so any
        /// of the three final answers ends the waiting state.
        /// </summary>
        public async Task HandleInviteRequestResponseNoResponseProcessed(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;
            string displaymsg = "Connected";
            this.HandleSessionStatusDisplay(displaymsg);
            this.SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.NoResponse;
            string displaymsg2 = "No response from  " + this.SessionRequestObject.ContactScreenName;
            this.HandleInviteRequestStatusDisplay(displaymsg2);
        }
        public async Task HandleInviteRequestResponseDeclined(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;
            string displaymsg = "Connected";
            this.HandleSessionStatusDisplay(displaymsg);
            this.SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Declined;
            string displaymsg2 = "Request declined by  " + this.SessionRequestObject.ContactScreenName;
            this.HandleInviteRequestStatusDisplay(displaymsg2);
        }
        /// <summary>
        /// The accepted flag is written only while it is false, so no repeat PropertyChanged is
        /// raised if the first-leg handler already set it. The session text becomes "Free Duration"
        /// only when free time was given.
        /// </summary>
        public async Task HandleInviteRequestResponseAccepted(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;
            if (!this.IsInviteRequestAccepted)
            {
                this.IsInviteRequestAccepted = true;
            }
            if (this.SessionRequestObject.PreDefinedFreeDuration > 0)
            {
                string displaymsg = "Free Duration";
                this.HandleSessionStatusDisplay(displaymsg);
            }
            else
            {
                string displaymsg = "Connected";
                this.HandleSessionStatusDisplay(displaymsg);
            }
            this.SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Accepted;
            // Records the join point once; a later acceptance does not move it, and on the contact
            // side the constructor's value of 1 keeps it from being set here.
            if (ExpertEnteredOnDuration == 0)
            {
                ExpertEnteredOnDuration = Duration;
            }

            this.SessionRequestObject.IsExpertJoined = true;
            string displaymsg2; 
            // The initiator gets the acceptance message; the other side is told who it is talking
            // to.
            if (this.SessionRequestObject.InitiatorUserId == App.member.Id)
            {
                displaymsg2 = "The advisor has accepted the phone request.";
            }
            else
            {
                displaymsg2 = "You are chatting with " + SessionRequestObject.InitiatorScreenName;
            }
            this.HandleInviteRequestStatusDisplay(displaymsg2);
        }
        /// <summary>
        /// Also sets the accepted flag, so the accepted state holds even if
        /// HandleInviteRequestResponseAccepted never ran. The expert-side text is cleared and the
        /// client is told to expect the call.
        /// </summary>
        public async Task HandlePhoneCallFirstLegInitiated(SessionRequestObject obj)
        {
            if (!this.IsInviteRequestAccepted)
            {
                this.IsInviteRequestAccepted = true;
            }
            this.IsPhoneCallInitiated = true;
            PhoneCallToExpertStatusDisplay = "";
            this.PhoneCallToClientStatusDisplay = "You will be receiving the call shortly.";
        }
        /// <summary>
        /// Changes only a text; no flags change, and obj is not read.
        /// </summary>
        public async Task HandlePhoneCallSecondLegInitiated(SessionRequestObject obj)
        {
            this.SecondLegStatusDisplay = "You will be receiving the call shortly.";
        }
        public async Task HandlePhoneCallCompleted(SessionRequestObject obj)
        {
            this.CallCompletedStatusDisplay = "Call session ended.";
        }
        public Command SendDataCommand
        {
            get
            {
                return sendDataCommand ?? (sendDataCommand = new Command<string>(ExecuteSendDataCommand));
            }
        }
        /// <summary>
        /// Creates a new ChatService for each send. The command has no can-execute predicate, so
        /// ChangeCanExecute only raises CanExecuteChanged while CanExecute stays true. Errors are
        /// caught and dropped, and IsBusy is set back to false afterwards either way.
        /// </summary>
        private async void ExecuteSendDataCommand(string data)
        {
            IsBusy = true;
            SendDataCommand.ChangeCanExecute();
            try
            {
                ChatService cs = new ChatService();
                await cs.SendDataAsync(data);
            }
            catch (Exception ex)
            {
                string ss = ex.Message.ToString();
            }
            IsBusy = false;
            SendDataCommand.ChangeCanExecute();
        }
        /// <summary>
        /// Same send as SendDataCommand, but it can be awaited and does not touch IsBusy.
        /// </summary>
        public async Task SendDataToChatHub(string data)
        {
            try
            {
                ChatService cs = new ChatService();
                await cs.SendDataAsync(data);
            }
            catch (Exception ex)
            {
                string ss = ex.Message.ToString();
            }
        }
        #endregion
        #region Methods
        public void Dispose()
        {
            
        }
        /// <summary>
        /// Returns an id built from CurrentMillis.Millis that keeps increasing for this instance:
        /// if the reading is not above the last id, the last id plus one is used. For example, with
        /// a last id of 1000 a reading of 1000 gives 1001, a second reading of 1000 gives 1002, and
        /// a reading of 1005 is returned as is and stored.
        /// </summary>
        public string generateUniqueNumber()
        {
            long uniqueNumber = CurrentMillis.Millis;
            if (uniqueNumber <= uniqueNumberprevious)
            {
                this.uniqueNumberprevious++;
                uniqueNumber = this.uniqueNumberprevious;
            }
            else
            {
                uniqueNumberprevious = uniqueNumber;
            }
            return uniqueNumber.ToString();
        }

        #endregion
        #region Base Methods
        /// <summary>
        /// Runs when a pushed page hands back a value, and inObj is ignored. The initiator is sent
        /// to the billing page first; on both sides the call pages are then removed.
        /// </summary>
        public override async void OnValueReceivedFromPushedPage(object inObj)
        {
            if (App.member.Id == SessionRequestObject.InitiatorUserId)
            {
                await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(new ClientBillingPage
                {
                    BindingContext = new ClientBillingViewModel(Navigation, false) { Navigation = Navigation },
                });
            }
            ((RootPage)Application.Current.MainPage).RemoveCallPagesIfExist();
        }
        #endregion
        #region First Leg
        /// <summary>
        /// Called only from the constructor on the initiator side; it starts the call through
        /// InitiateCallDirectCommand.
        /// </summary>
        private async Task OnViewModelLoad()
        {
            this.InitiateCallDirectCommand.Execute(null);
        }
        public Command InitiateCallDirectCommand
        {
            get
            {
                return
                    initiateCallDirectCommand ?? (initiateCallDirectCommand = new Command(ExecuteInitiateCallDirectCommand));
            }
        }
        /// <summary>
        /// Starts the first leg by asking the data service to place the call. Only on
        /// ReturnStatus.OK does it tell the hub, with ToUserId set to the initiator and the
        /// InitiateCallProcessDirect_Server action. sro is the same object as SessionRequestObject,
        /// so those two fields stay changed on the session afterwards. A non-OK status or any
        /// exception, including one from a null response, leaves IsFirstLegInitiated false with a
        /// failure text; the finally block always clears both busy flags.
        /// </summary>
        private async void ExecuteInitiateCallDirectCommand(object inobj)
        {
            IsBusy = true;
            this.IsInitiatingCallToExpert = true;
            InitiateCallDirectCommand.ChangeCanExecute();
            try
            {
                this.FirstLegStatusDisplay = "Trying to connect with advisor";
                PhoneCallResponseObject resp = await _DataService.InitiatePhoneCallDirectProcess(SessionRequestObject);
                if (resp.ReturnStatus == ReturnStatus.OK)
                {
                    this.IsFirstLegInitiated = true;
                    this.FirstLegStatusDisplay = "Connecting with advisor.";
                    SessionRequestObject sro = SessionRequestObject;
                    sro.ToUserId = sro.InitiatorUserId;
                    sro.SessionRequestObjectActionType = SessionRequestObjectActionType.InitiateCallProcessDirect_Server;
                    ChatService cs = new ChatService();
                    await cs.SendDataAsync("@sessd:" + JsonConvert.SerializeObject(sro));
                }
                else
                {
                    this.IsFirstLegInitiated = false;
                    this.FirstLegStatusDisplay = "Failed to connect with advisor";
                }

            }
            catch (Exception ex)
            {
                this.IsFirstLegInitiated = false;
                this.FirstLegStatusDisplay = "Failed to connect with advisor";
                    
            }
            finally
            {
                IsBusy = false;
                this.IsInitiatingCallToExpert = false;
                InitiateCallDirectCommand.ChangeCanExecute();
            }
        }
        /// <summary>
        /// Set by any of the three final invite responses; it raises PropertyChanged so the page
        /// can react.
        /// </summary>
        public bool IsInviteRequestRespCompleted
        {
            get
            {
                return isInviteRequestRespCompleted;
            }
            set
            {
                isInviteRequestRespCompleted = value;
                OnPropertyChanged("IsInviteRequestRespCompleted");
            }
        }
        public bool IsFirstLegInitiated
        {
            get
            {
                return isFirstLegInitiated;
            }
            set
            {
                isFirstLegInitiated = value;
                OnPropertyChanged("IsFirstLegInitiated");
            }
        }
        /// <summary>
        /// True only while ExecuteInitiateCallDirectCommand is running, and reset in its finally
        /// block.
        /// </summary>
        public bool IsInitiatingCallToExpert
        {
            get
            {
                return isInitiatingCallToExpert;
            }
            set
            {
                isInitiatingCallToExpert = value;
                OnPropertyChanged("IsInitiatingCallToExpert");
            }
        }
        /// <summary>
        /// Moves from "Trying to connect" to either "Connecting" or a failure text during the
        /// first-leg call.
        /// </summary>
        public string FirstLegStatusDisplay
        {
            get
            {
                return firstLegStatusDisplay;
            }
            set
            {
                firstLegStatusDisplay = value;
                OnPropertyChanged("FirstLegStatusDisplay");
            }
        }
        #endregion

        /// <summary>
        /// Command fields are created lazily on the first read of their property, so each property
        /// returns one shared instance after that.
        /// </summary>
        Command onCloseButtonClickCommand;
        Command closePhoneSessionCommand;
        Command sendDataCommand;
        Command openMessageCommand;

        /// <summary>
        /// The page's mail button: hands its address (as Call.xaml shows it) to the platform's mail app.
        /// </summary>
        public Command OpenMessageCommand => openMessageCommand ?? (openMessageCommand = new Command(() => Device.OpenUri(new Uri("mailto:info@store.example"))));

        /// <summary>
        /// Plain property with no change notification; the constructor sets it to 50 or 300.
        /// </summary>
        public int ExtensionAllowedInSecs
        {
            get { return extensionAllowedInSecs; }
            set { extensionAllowedInSecs = value; }
        }

        public byte ExtensionAllowedNoOfTimes
        {
            get { return extensionAllowedNoOfTimes; }
            set { extensionAllowedNoOfTimes = value; }
        }

        #region Phone Call Status
        /// <summary>
        /// Set by the accepted handler and the first-leg handler; both write it only while it is
        /// still false.
        /// </summary>
        public bool IsInviteRequestAccepted
        {
            get
            {
                return isInviteRequestAccepted;
            }
            set
            {
                isInviteRequestAccepted = value;
                OnPropertyChanged("IsInviteRequestAccepted");
            }
        }
        /// <summary>
        /// Becomes true in HandlePhoneCallFirstLegInitiated; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsPhoneCallInitiated
        {
            get
            {
                return isPhoneCallInitiated;
            }
            set
            {
                isPhoneCallInitiated = value;
                OnPropertyChanged("IsPhoneCallInitiated");
            }
        }
        /// <summary>
        /// Set to an empty string when the first leg starts.
        /// </summary>
        public string PhoneCallToExpertStatusDisplay
        {
            get
            {
                return phoneCallToExpertStatusDisplay;
            }
            set
            {
                phoneCallToExpertStatusDisplay = value;
                OnPropertyChanged("PhoneCallToExpertStatusDisplay");
            }
        }
        /// <summary>
        /// Gets the "receiving the call shortly" text when the first leg starts.
        /// </summary>
        public string PhoneCallToClientStatusDisplay
        {
            get
            {
                return phoneCallToClientStatusDisplay;
            }
            set
            {
                phoneCallToClientStatusDisplay = value;
                OnPropertyChanged("PhoneCallToClientStatusDisplay");
            }
        }
        public string SecondLegStatusDisplay
        {
            get
            {
                return secondLegStatusDisplay;
            }
            set
            {
                secondLegStatusDisplay = value;
                OnPropertyChanged("SecondLegStatusDisplay");
            }
        }
        public string CallCompletedStatusDisplay
        {
            get
            {
                return callCompletedStatusDisplay;
            }
            set
            {
                callCompletedStatusDisplay = value;
                OnPropertyChanged("CallCompletedStatusDisplay");
            }
        }

        /// <summary>
        /// Backing field for InitiateCallDirectCommand, created in the same lazy way as the other
        /// command fields.
        /// </summary>
        Command initiateCallDirectCommand;
        #endregion

        /// <summary>
        /// Raises PropertyChanged only when the whole object is replaced; changes the handlers make
        /// to its members are not announced.
        /// </summary>
        public SessionRequestObject SessionRequestObject
        {
            get { return sessionRequestObject; }
            set
            {
                sessionRequestObject = value;
                OnPropertyChanged("SessionRequestObject");
            }
        }
        /// <summary>
        /// Set to an empty collection in the constructor.
        /// </summary>
        public ObservableCollection<ChatMsg> ChatMsgs
        {
            get { return chatmsgs; }
            set
            {
                chatmsgs = value;
                OnPropertyChanged("ChatMsgs");
            }
        }



        public string InviteRequestStatusDisplay
        {
            get { return inviteRequestStatusDisplay; }
            set
            {
                inviteRequestStatusDisplay = value;
                OnPropertyChanged("InviteRequestStatusDisplay");
            }
        }
        public string SessionStatusDisplay
        {
            get { return sessionStatusDisplay; }
            set
            {
                sessionStatusDisplay = value;
                OnPropertyChanged("SessionStatusDisplay");
            }
        }
        /// <summary>
        /// Notifies on change; HandleInviteRequestResponseAccepted copies its value into
        /// ExpertEnteredOnDuration.
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        public string FreeTimeDisplay
        {
            get { return freeTimeDisplay; }
            set
            {
                freeTimeDisplay = value;
                OnPropertyChanged("FreeTimeDisplay");
            }
        }
        public string PaidTimeDisplay
        {
            get { return paidTimeDisplay; }
            set
            {
                paidTimeDisplay = value;
                OnPropertyChanged("PaidTimeDisplay");
            }
        }
        public string TotalSessionDurationDisplay
        {
            get { return totalSessionDurationDisplay; }
            set
            {
                totalSessionDurationDisplay = value;
                OnPropertyChanged("TotalSessionDurationDisplay");
            }
        }
        public bool IsTotalSessionDurationVisible
        {
            get { return isTotalSessionDurationVisible; }
            set
            {
                isTotalSessionDurationVisible = value;
                OnPropertyChanged("IsTotalSessionDurationVisible");
            }
        }
        public bool IsFreeDurationVisible
        {
            get { return isFreeDurationVisible; }
            set
            {
                isFreeDurationVisible = value;
                OnPropertyChanged("IsFreeDurationVisible");
            }
        }
        public bool IsPaidDurationVisible
        {
            get { return isPaidDurationVisible; }
            set
            {
                isPaidDurationVisible = value;
                OnPropertyChanged("IsPaidDurationVisible");
            }
        }
        public bool FreeTimeDisplayVisible
        {
            get
            {
                return freeTimeDisplayVisible;
            }
            set
            {
                freeTimeDisplayVisible = value;
                OnPropertyChanged("FreeTimeDisplayVisible");
            }
        }
        public bool PaidTimeDisplayVisible
        {
            get
            {
                return paidTimeDisplayVisible;
            }
            set
            {
                paidTimeDisplayVisible = value;
                OnPropertyChanged("PaidTimeDisplayVisible");
            }
        }
        /// <summary>
        /// Like several duration and counter properties below, this setter raises no
        /// PropertyChanged, so a bound view would not refresh when it changes.
        /// </summary>
        public int ExpertEnteredOnDuration
        {
            get { return expertEnteredOnDuration; }
            set
            {
                expertEnteredOnDuration = value;
            }
        }
        public bool IsSendingChatMessage
        {
            get { return isSendingChatMessage; }
            set
            {
                isSendingChatMessage = value;
                OnPropertyChanged("IsSendingChatMessage");
            }
        }
        public int SessionEndedOnDuration
        {
            get { return sessionEndedOnDuration; }
            set
            {
                sessionEndedOnDuration = value;
            }
        }
        public int FreeDuration
        {
            get { return freeDuration; }
            set
            {
                freeDuration = value;
            }
        }
        /// <summary>
        /// Wraps the public paidDuration field; the constructor sets it to 0.
        /// </summary>
        public int PaidDuration
        {
            get { return paidDuration; }
            set
            {
                paidDuration = value;
            }
        }
        /// <summary>
        /// Unlike a direct write to its public field, setting through this property notifies the
        /// view.
        /// </summary>
        public int TotalSessionDuration
        {
            get { return totalSessionDuration; }
            set
            {
                totalSessionDuration = value;
                OnPropertyChanged("TotalSessionDuration");
            }
        }
        /// <summary>
        /// Written by SetPaidDurationAllowed and SetPaidDurationAllowedForExpert; it is in seconds,
        /// since the per-minute case multiplies by 60.
        /// </summary>
        public int PaidDurationAllowed
        {
            get { return paidDurationAllowed; }
            set
            {
                paidDurationAllowed = value;
            }
        }
        public byte EndSessionClicksNo
        {
            get { return endSessionClicksNo; }
            set
            {
                endSessionClicksNo = value;
            }
        }
        public bool IsEndChatByTimeElapsed
        {
            get { return isEndChatByTimeElapsed; }
            set
            {
                isEndChatByTimeElapsed = value;
            }
        }
        public bool IsEndChatByOtherUser
        {
            get { return isEndChatByOtherUser; }
            set
            {
                isEndChatByOtherUser = value;
            }
        }
        public bool IsEndChatByButtonClick
        {
            get { return isEndChatByButtonClick; }
            set
            {
                isEndChatByButtonClick = value;
            }
        }
        public bool IsChatEnded
        {
            get { return isChatEnded; }
            set
            {
                isChatEnded = value;
                OnPropertyChanged("IsChatEnded");
            }
        }
        public bool IsExtendDurationPopUpVisibile
        {
            get
            {
                return isExtendDurationPopUpVisibile;
            }
            set
            {
                isExtendDurationPopUpVisibile = value;
                OnPropertyChanged("IsExtendDurationPopUpVisibile");
            }
        }
        public bool IsRedeemPopUpVisible
        {
            get
            {
                return isRedeemPopUpVisible;
            }
            set
            {
                isRedeemPopUpVisible = value;
                OnPropertyChanged("IsRedeemPopUpVisible");
            }
        }
        public bool IsExtensionProcessing
        {
            get
            {
                return isExtensionProcessing;
            }
            set
            {
                isExtensionProcessing = value;
                OnPropertyChanged("IsExtensionProcessing");
            }
        }
        public bool IsDoNotExtendProcessing
        {
            get
            {
                return isDoNotExtendProcessing;
            }
            set
            {
                isDoNotExtendProcessing = value;
                OnPropertyChanged("IsDoNotExtendProcessing");
            }
        }
        public bool IsRedeemFreeDurationProcessing
        {
            get
            {
                return isRedeemFreeDurationProcessing;
            }
            set
            {
                isRedeemFreeDurationProcessing = value;
                OnPropertyChanged("IsRedeemFreeDurationProcessing");
            }
        }
        public bool IsDoNotRedeemFreeDurationProcessing
        {
            get
            {
                return isDoNotRedeemFreeDurationProcessing;
            }
            set
            {
                isDoNotRedeemFreeDurationProcessing = value;
                OnPropertyChanged("IsDoNotRedeemFreeDurationProcessing");
            }
        }
        public bool IsEndingSession
        {
            get
            {
                return isEndingSession;
            }
            set
            {
                isEndingSession = value;
                OnPropertyChanged("IsEndingSession");
            }
        }
        /// <summary>
        /// Has no change notification, unlike IsEndingSession just above it.
        /// </summary>
        public bool IsClosingSession
        {
            get
            {
                return isClosingSession;
            }
            set
            {
                isClosingSession = value;
            }
        }
        public int InitiatedExtensionSecs
        {
            get { return initiatedExtensionSecs; }
            set
            {
                initiatedExtensionSecs = value;
            }
        }
        public int CurrentExtensionSecs
        {
            get { return currentExtensionSecs; }
            set
            {
                currentExtensionSecs = value;
            }
        }
        public int TotalExtensionSecs
        {
            get { return totalExtensionSecs; }
            set
            {
                totalExtensionSecs = value;
            }
        }
        public int FreeTimeExtendedOnDuration
        {
            get { return freeTimeExtendedOnDuration; }
            set
            {
                freeTimeExtendedOnDuration = value;
            }
        }
        public int FreeTimeExtendedDuration
        {
            get { return freeTimeExtendedDuration; }
            set
            {
                freeTimeExtendedDuration = value;
            }
        }
        public string ExtensionTimeDisplay
        {
            get
            {
                return extensionTimeDisplay;
            }
            set
            {
                extensionTimeDisplay = value;
                OnPropertyChanged("ExtensionTimeDisplay");
            }
        }
        public bool IsExtensionTimeVisibile
        {
            get
            {
                return isExtensionTimeVisibile;
            }
            set
            {
                isExtensionTimeVisibile = value;
                OnPropertyChanged("IsExtensionTimeVisibile");
            }
        }
        public byte ExtensionPoppedUpNoOfTimes
        {
            get { return extensionPoppedUpNoOfTimes; }
            set
            {
                extensionPoppedUpNoOfTimes = value;
            }
        }
        public byte RedemptionPoppedUpNoOfTimes
        {
            get { return redemptionPoppedUpNoOfTimes; }
            set
            {
                redemptionPoppedUpNoOfTimes = value;
            }
        }
        public int ExtendDurationPopUpVisibleOnDuration
        {
            get { return extendDurationPopUpVisibleOnDuration; }
            set
            {
                extendDurationPopUpVisibleOnDuration = value;
            }
        }
        public int ClosingSessionOnDuration
        {
            get { return closingSessionOnDuration; }
            set
            {
                closingSessionOnDuration = value;
            }
        }
        public int ClosingSessionTries
        {
            get { return closingSessionTries; }
            set
            {
                closingSessionTries = value;
            }
        }
        public bool IsSessionCloseInitiatedForOnce
        {
            get { return isSessionCloseInitiatedForOnce; }
            set
            {
                isSessionCloseInitiatedForOnce = value;
            }
        }
        public bool ShouldCloseScreen
        {
            get { return shouldCloseScreen; }
            set
            {
                shouldCloseScreen = value;
            }
        }
        /// <summary>
        /// Starts as an empty string rather than null; the constructor fills it from the Contact or
        /// Initiator screen name, depending on the member's side.
        /// </summary>
        public string OtherPersonScreenName
        {
            get { return otherPersonScreenName; }
            set
            {
                otherPersonScreenName = value;
                OnPropertyChanged("OtherPersonScreenName");
            }
        }
        public string OtherPersonImageUrl
        {
            get { return otherPersonImageUrl; }
            set
            {
                otherPersonImageUrl = value;
                OnPropertyChanged("OtherPersonImageUrl");
            }
        }

        /// <summary>
        /// Set to true in the constructor, so the close icon shows from the start.
        /// </summary>
        public bool IsIconCloseVisible
        {
            get
            {
                return isIconCloseVisible;
            }
            set
            {
                isIconCloseVisible = value;
                OnPropertyChanged("IsIconCloseVisible");
            }
        }
    }
}

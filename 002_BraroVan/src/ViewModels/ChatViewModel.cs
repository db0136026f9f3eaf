using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraroVan.DataServices;
using BraroVan.Models;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// A chat session between a client (initiator) and an advisor (contact), ChatPage. The other
    /// party is told about session changes with "@sessd:" + the session object over the chat hub,
    /// as the phone session (CallViewModel) does.
    /// </summary>
    public class ChatViewModel : BaseViewModel
    {
        private readonly IDataService _DataService;
        private readonly IDataServiceSession _DataServiceSession;
        private readonly DateTime _startDate;
        private bool stopTimer;

        #region Properties
        SessionRequestObject sessionRequestObject;
        public SessionRequestObject SessionRequestObject
        {
            get { return sessionRequestObject; }
            set { sessionRequestObject = value; OnPropertyChanged(nameof(SessionRequestObject)); }
        }

        ObservableCollection<ChatMsg> chatMsgs;
        public ObservableCollection<ChatMsg> ChatMsgs
        {
            get { return chatMsgs; }
            set { chatMsgs = value; OnPropertyChanged(nameof(ChatMsgs)); }
        }

        string otherPersonScreenName;
        public string OtherPersonScreenName
        {
            get { return otherPersonScreenName; }
            set { otherPersonScreenName = value; OnPropertyChanged(nameof(OtherPersonScreenName)); }
        }

        string otherPersonImageUrl;
        public string OtherPersonImageUrl
        {
            get { return otherPersonImageUrl; }
            set { otherPersonImageUrl = value; OnPropertyChanged(nameof(OtherPersonImageUrl)); }
        }

        string inviteRequestStatusDisplay;
        public string InviteRequestStatusDisplay
        {
            get { return inviteRequestStatusDisplay; }
            set { inviteRequestStatusDisplay = value; OnPropertyChanged(nameof(InviteRequestStatusDisplay)); }
        }

        string sessionStatusDisplay;
        public string SessionStatusDisplay
        {
            get { return sessionStatusDisplay; }
            set { sessionStatusDisplay = value; OnPropertyChanged(nameof(SessionStatusDisplay)); }
        }

        string freeTimeDisplay;
        public string FreeTimeDisplay
        {
            get { return freeTimeDisplay; }
            set { freeTimeDisplay = value; OnPropertyChanged(nameof(FreeTimeDisplay)); }
        }

        string paidTimeDisplay;
        public string PaidTimeDisplay
        {
            get { return paidTimeDisplay; }
            set { paidTimeDisplay = value; OnPropertyChanged(nameof(PaidTimeDisplay)); }
        }

        string extensionTimeDisplay;
        public string ExtensionTimeDisplay
        {
            get { return extensionTimeDisplay; }
            set { extensionTimeDisplay = value; OnPropertyChanged(nameof(ExtensionTimeDisplay)); }
        }

        string totalSessionDurationDisplay;
        public string TotalSessionDurationDisplay
        {
            get { return totalSessionDurationDisplay; }
            set { totalSessionDurationDisplay = value; OnPropertyChanged(nameof(TotalSessionDurationDisplay)); }
        }

        bool isFreeDurationVisible;
        public bool IsFreeDurationVisible
        {
            get { return isFreeDurationVisible; }
            set { isFreeDurationVisible = value; OnPropertyChanged(nameof(IsFreeDurationVisible)); }
        }

        bool isPaidDurationVisible;
        public bool IsPaidDurationVisible
        {
            get { return isPaidDurationVisible; }
            set { isPaidDurationVisible = value; OnPropertyChanged(nameof(IsPaidDurationVisible)); }
        }

        bool isExtensionTimeVisibile;
        public bool IsExtensionTimeVisibile
        {
            get { return isExtensionTimeVisibile; }
            set { isExtensionTimeVisibile = value; OnPropertyChanged(nameof(IsExtensionTimeVisibile)); }
        }

        bool isTotalSessionDurationVisible;
        public bool IsTotalSessionDurationVisible
        {
            get { return isTotalSessionDurationVisible; }
            set { isTotalSessionDurationVisible = value; OnPropertyChanged(nameof(IsTotalSessionDurationVisible)); }
        }

        bool isExtendDurationPopUpVisibile;
        public bool IsExtendDurationPopUpVisibile
        {
            get { return isExtendDurationPopUpVisibile; }
            set { isExtendDurationPopUpVisibile = value; OnPropertyChanged(nameof(IsExtendDurationPopUpVisibile)); }
        }

        bool isEndingSession;
        public bool IsEndingSession
        {
            get { return isEndingSession; }
            set { isEndingSession = value; OnPropertyChanged(nameof(IsEndingSession)); }
        }

        bool isClosingSession;
        public bool IsClosingSession
        {
            get { return isClosingSession; }
            set { isClosingSession = value; OnPropertyChanged(nameof(IsClosingSession)); }
        }

        bool isSendingChatMessage;
        public bool IsSendingChatMessage
        {
            get { return isSendingChatMessage; }
            set { isSendingChatMessage = value; OnPropertyChanged(nameof(IsSendingChatMessage)); }
        }

        /// <summary>
        /// Set when the page is to close as soon as the session is closed.
        /// </summary>
        public bool ShouldCloseScreen { get; set; }

        /// <summary>
        /// Seconds since the chat screen opened.
        /// </summary>
        public int Duration { get; private set; }
        #endregion

        #region Constructor
        public ChatViewModel(INavigation navigation, SessionRequestObject sessionreqobj) : base(navigation)
        {
            Navigation = navigation;
            Title = "Chat";
            IsIconHamburgerVisible = false;
            IsHomeMenuVisible = false;
            _DataService = new DataService();
            _DataServiceSession = new DataServiceSession();
            SessionRequestObject = sessionreqobj;
            ChatMsgs = new ObservableCollection<ChatMsg>();

            if (SessionRequestObject.InitiatorUserId == App.member.Id)
            {
                OtherPersonImageUrl = SessionRequestObject.ContactImageUrl;
                OtherPersonScreenName = SessionRequestObject.ContactScreenName;
                InviteRequestStatusDisplay = "Connecting with " + SessionRequestObject.ContactScreenName + "...";
            }
            else
            {
                OtherPersonImageUrl = SessionRequestObject.InitiatorImageUrl;
                OtherPersonScreenName = SessionRequestObject.InitiatorScreenName;
                InviteRequestStatusDisplay = "You are chatting with " + SessionRequestObject.InitiatorScreenName;
            }
            SessionStatusDisplay = SessionRequestObject.PreDefinedFreeDuration > 0 ? "Free Duration" : "Connected";

            // The elapsed time is shown once a second until the page closes.
            _startDate = DateTime.Now;
            IsTotalSessionDurationVisible = true;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (stopTimer)
                    return false;
                Duration = (int)(DateTime.Now - _startDate).TotalSeconds;
                TotalSessionDurationDisplay = TimeSpan.FromSeconds(Duration).ToString(@"mm\:ss");
                return !SessionRequestObject.IsSessionClosed;
            });
        }
        #endregion

        #region Sending
        Command sendChatMessageCommand;
        public Command SendChatMessageCommand => sendChatMessageCommand ?? (sendChatMessageCommand = new Command<string>(async text => await SendChatMessage(text)));

        /// <summary>
        /// Stores the message on the server (which notifies the other party) and shows it.
        /// Returns false when nothing was sent (empty text, session ended, or an error).
        /// </summary>
        public async Task<bool> SendChatMessage(string text)
        {
            if (string.IsNullOrWhiteSpace(text) || SessionRequestObject.IsSessionEnded || IsSendingChatMessage)
                return false;

            IsSendingChatMessage = true;
            try
            {
                bool amInitiator = SessionRequestObject.InitiatorUserId == App.member.Id;
                ChatMsg msg = new ChatMsg
                {
                    Message = text.Trim(),
                    SessionId = SessionRequestObject.SessionId,
                    ObjectById = App.member.Id,
                    FromUserId = App.member.Id,
                    FromScreenName = App.member.ScreenName,
                    ToUserId = amInitiator ? SessionRequestObject.ContactUserId : SessionRequestObject.InitiatorUserId,
                    UniqueNumberOnClient = CurrentMillis.Millis.ToString(),
                };
                ChatMsgs.Add(msg);
                ChatMsg stored = await _DataService.AddChatMessage(msg, true);
                if (stored != null && !string.IsNullOrEmpty(stored.MessageId))
                {
                    msg.MessageId = stored.MessageId;
                    msg.ReceivedByServer = true;
                }
                return true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                return false;
            }
            finally
            {
                IsSendingChatMessage = false;
            }
        }

        /// <summary>
        /// A message of the other party (delivered by the chat hub).
        /// </summary>
        public void ReceiveChatMessage(ChatMsg msg)
        {
            if (msg == null || msg.SessionId != SessionRequestObject.SessionId)
                return;
            ChatMsgs.Add(msg);
        }
        #endregion

        #region Extension pop-up
        Command extendDurationCommand;
        /// <summary>
        /// The advisor gives free extra time: the server extends the session.
        /// </summary>
        public Command ExtendDurationCommand => extendDurationCommand ?? (extendDurationCommand = new Command(ExecuteExtendDurationCommand));

        async void ExecuteExtendDurationCommand()
        {
            IsExtendDurationPopUpVisibile = false;
            try
            {
                SessionRequestObject.ObjectById = App.member.Id;
                SessionRequestObject _resp = await _DataService.ExtendSession(SessionRequestObject);
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    IsExtensionTimeVisibile = true;
                    ExtensionTimeDisplay = "Free time extended";
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        Command doNotExtendDurationCommand;
        public Command DoNotExtendDurationCommand => doNotExtendDurationCommand ?? (doNotExtendDurationCommand = new Command(() => IsExtendDurationPopUpVisibile = false));
        #endregion

        #region End, close
        /// <summary>
        /// Ends the session on the server and tells the other party (SessiondEndedProcessed).
        /// </summary>
        public async void EndChat()
        {
            if (SessionRequestObject.IsSessionEnded || IsEndingSession)
                return;
            IsEndingSession = true;
            try
            {
                SessionRequestObject.ObjectById = App.member.Id;
                SessionRequestObject.EndSessionReqTimeDelay = "0";
                SessionRequestObject _resp = await _DataServiceSession.EndSession(SessionRequestObject);
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    SessionRequestObject.IsSessionEnded = true;
                    ShowSessionResult(_resp, "ended");
                    OnPropertyChanged(nameof(SessionRequestObject));

                    SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessiondEndedProcessed;
                    await SendDataToChatHub("@sessd:" + JsonConvert.SerializeObject(SessionRequestObject));
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsEndingSession = false;
            }
        }

        /// <summary>
        /// Closes the ended session on the server (final fees) and tells the other party
        /// (CloseSessionProcessed); then the page closes when ShouldCloseScreen is set.
        /// </summary>
        public async void CloseSession()
        {
            if (SessionRequestObject.IsSessionClosed || IsClosingSession)
                return;
            IsClosingSession = true;
            try
            {
                SessionRequestObject _sro = new SessionRequestObject();
                _sro.InitiatorUserId = SessionRequestObject.InitiatorUserId;
                _sro.ContactUserId = SessionRequestObject.ContactUserId;
                _sro.SessionId = SessionRequestObject.SessionId;
                _sro.ObjectById = App.member.Id;
                _sro.SessionCloseMode = SessionRequestObject.SessionCloseMode;

                SessionRequestObject _resp = await _DataService.CloseSession(_sro);
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    SessionRequestObject.IsSessionClosed = true;
                    ShowSessionResult(_resp, "closed");

                    _sro.SessionRequestObjectActionType = SessionRequestObjectActionType.CloseSessionProcessed;
                    _sro.SessionFeesINRFinal = SessionRequestObject.SessionFeesINRFinal;
                    _sro.SessionFeesUSDFinal = SessionRequestObject.SessionFeesUSDFinal;
                    await SendDataToChatHub("@sessd:" + JsonConvert.SerializeObject(_sro));
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsClosingSession = false;
                if (ShouldCloseScreen)
                {
                    ClosePage();
                }
            }
        }

        /// <summary>
        /// Stops the clock and the chat delegates; after a paid session the client goes to his
        /// billing statement and the advisor to his earnings; the chat pages are removed.
        /// </summary>
        public async void ClosePage()
        {
            stopTimer = true;
            try
            {
                SignalRCore.Current.ClearAllChatDelegatesOfTheEventHandler();
                var rootPage = Application.Current.MainPage as RootPage;
                if (rootPage == null)
                    return;
                if (SessionRequestObject.IsExpertHired)
                {
                    if (App.member.Id == SessionRequestObject.InitiatorUserId)
                    {
                        await rootPage.Detail.Navigation.PushAsync(new ClientBillingPage() { BindingContext = new ClientBillingViewModel(Navigation, false, null) { Navigation = Navigation } });
                    }
                    else if (App.member.Id == SessionRequestObject.ContactUserId)
                    {
                        await rootPage.Detail.Navigation.PushAsync(new ExpertEarningsPage() { BindingContext = new ExpertEarningsViewModel(Navigation, false, null) { Navigation = Navigation } });
                    }
                }
                await rootPage.RemoveChatPagesIfExist();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Takes the final fees from the server's answer and shows that the session ended / closed.
        /// </summary>
        private void ShowSessionResult(SessionRequestObject _resp, string endedOrClosed)
        {
            SessionRequestObject.SessionFeesINRFinal = _resp.SessionFeesINRFinal;
            SessionRequestObject.SessionFeesUSDFinal = _resp.SessionFeesUSDFinal;
            SessionStatusDisplay = (SessionRequestObject.IsExpertHired ? "Paid session " : "Session ") + endedOrClosed + ".";
            InviteRequestStatusDisplay = "Your Session with " + OtherPersonScreenName + " has " + endedOrClosed + ".";
        }

        private async Task SendDataToChatHub(string data)
        {
            try
            {
                ChatService cs = new ChatService();
                await cs.SendDataAsync(data);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion
    }
}

using System;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// A chat session between a client (initiator) and an advisor (contact), ChatPage. The session
    /// runs as the phone session does (CallViewModel: invite, free and paid time, hire, extension,
    /// end, close and billing); here come the typed messages and the strings of the chat hub, which
    /// carry the other party's session changes ("@sessd:" + the session object) and messages (the
    /// JSON of a ChatMsg).
    /// </summary>
    public class ChatViewModel : CallViewModel
    {
        private readonly IDataService _DataService;

        private bool isRatingShown;

        #region Constructor
        public ChatViewModel(INavigation navigation, SessionRequestObject sessionreqobj) : base(navigation, sessionreqobj)
        {
            Title = "Chat";
            IsIconHamburgerVisible = false;
            IsHomeMenuVisible = false;
            _DataService = new DataService();
            IsTotalSessionDurationVisible = true;

            SignalRCore.Current.ClearAllCallDelegatesOfTheEventHandler();
            SignalRCore.Current.ClearAllChatDelegatesOfTheEventHandler();
            SignalRCore.Current.OnChatDataReceived += data => Device.BeginInvokeOnMainThread(async () => await HandleDataReceived(data));
        }
        #endregion

        #region Receiving
        /// <summary>
        /// A string of the chat hub: a session change of this session goes to the handler of its
        /// action or answer, a message of this session is shown and its receipt reported.
        /// </summary>
        public async Task HandleDataReceived(string data)
        {
            try
            {
                if (data.StartsWith("@sessd:") || data.StartsWith("@invitereq:"))
                {
                    await HandleCallDataReceived(data);
                }
                else if (data.StartsWith("{"))
                {
                    ReceiveChatMessage(JsonConvert.DeserializeObject<ChatMsg>(data));
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// A message of the other party: shown once (a receipt of the user's own message only marks
        /// it), and its receipt reported to the server.
        /// </summary>
        public async void ReceiveChatMessage(ChatMsg msg)
        {
            if (msg == null || msg.SessionId != SessionRequestObject.SessionId)
                return;
            if (msg.FromUserId == App.member.Id)
            {
                foreach (ChatMsg mine in ChatMsgs)
                {
                    if (mine.MessageId == msg.MessageId)
                        mine.ReceivedByOtherUser = msg.ReceivedByOtherUser;
                }
                return;
            }
            foreach (ChatMsg shown in ChatMsgs)
            {
                if (shown.MessageId == msg.MessageId)
                    return;
            }
            ChatMsgs.Add(msg);
            try
            {
                await _DataService.UpdateChatMessageRecdStatus(msg);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion

        #region Sending
        Command sendChatMessageCommand;
        public Command SendChatMessageCommand => sendChatMessageCommand ?? (sendChatMessageCommand = new Command<string>(async text => await SendChatMessage(text)));

        /// <summary>
        /// Stores the message on the server (which hands it to the other party) and shows it.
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
                    UniqueNumberOnClient = generateUniqueNumber(),
                };
                ChatMsg stored = await _DataService.AddChatMessage(msg, true);
                if (stored == null || string.IsNullOrEmpty(stored.MessageId))
                    return false;
                msg.MessageId = stored.MessageId;
                msg.CreatedOn = stored.CreatedOn;
                msg.ReceivedByServer = true;
                ChatMsgs.Add(msg);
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
        #endregion

        #region Extension pop-up
        Command extendDurationCommand;
        /// <summary>
        /// The advisor gives free extra time: the server extends the session and the extension is
        /// counted from now.
        /// </summary>
        public Command ExtendDurationCommand => extendDurationCommand ?? (extendDurationCommand = new Command(ExecuteExtendDurationCommand));

        async void ExecuteExtendDurationCommand()
        {
            if (IsExtensionProcessing)
                return;
            IsExtensionProcessing = true;
            try
            {
                SessionRequestObject.ObjectById = App.member.Id;
                SessionRequestObject _resp = await _DataService.ExtendSession(SessionRequestObject);
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    IsExtendDurationPopUpVisibile = false;
                    if (FreeTimeExtendedOnDuration == 0)
                        FreeTimeExtendedOnDuration = Duration;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsExtensionProcessing = false;
            }
        }

        Command doNotExtendDurationCommand;
        /// <summary>
        /// The advisor gives no extra time: the session is closed.
        /// </summary>
        public Command DoNotExtendDurationCommand => doNotExtendDurationCommand ?? (doNotExtendDurationCommand = new Command(ExecuteDoNotExtendDurationCommand));

        void ExecuteDoNotExtendDurationCommand()
        {
            IsExtendDurationPopUpVisibile = false;
            if (!SessionRequestObject.SessionCloseMode.HasValue || SessionRequestObject.SessionCloseMode == SessionCloseMode.TimerMoving)
                SessionRequestObject.SessionCloseMode = SessionCloseMode.ExpertExtendNoConfirm;
            CloseSession();
        }
        #endregion

        #region Close
        /// <summary>
        /// Leaves the chat (once): the chat delegates and the clock stop; a client whose advisor joined
        /// rates the session first (the rating page then leads on to the billing statement); else
        /// the paid session leads to billing or earnings as in the phone session. The chat pages are
        /// removed.
        /// </summary>
        public override async void ClosePage()
        {
            if (stopTimer)
                return;
            SignalRCore.Current.ClearAllChatDelegatesOfTheEventHandler();
            stopTimer = true;
            var rootPage = Application.Current.MainPage as RootPage;
            if (rootPage == null)
                return;
            try
            {
                if (SessionRequestObject.InitiatorUserId == App.member.Id && SessionRequestObject.IsExpertJoined && !isRatingShown)
                {
                    isRatingShown = true;
                    await RedirectToRatingBarPage(RatingSessionType.Chat);
                }
                else
                {
                    base.ClosePage();
                }
                await rootPage.RemoveChatPagesIfExist();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion
    }
}

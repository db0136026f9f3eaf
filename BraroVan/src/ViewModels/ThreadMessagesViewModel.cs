/*
 * Drives one message thread between the signed-in member and one other person, found from a
 * mailbox message, an expert or a posted question. The constructor works out the other person and
 * the title, then runs LoadThreadMessagesCommand with None. If the thread's mailbox id is not
 * known yet, that load asks the server for it before fetching the newest page. ThreadMessages is
 * kept oldest-first: Old loads insert at the front and New loads append at the end. Sending,
 * loading and mailbox actions share CatalogMessage; the first sent message can create it, and that
 * makes the settings menu appear. Scrolling, clearing the offer price and closing the page are
 * passed to the page through events.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Enums;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// One mailbox thread (ThreadMessagesPage): read the messages, page back to older ones, reply
    /// (advisors may attach an offer price), and mark the thread read / unread / spam or delete it.
    /// Opened for an expert (message an advisor), a thread of the mailbox, or a posted question.
    /// </summary>
    public class ThreadMessagesViewModel : BaseViewModel
    {
        /// <summary>
        /// Page size sent to the server. It also decides whether older messages may remain: a page
        /// with fewer rows than this ends the Old loads.
        /// </summary>
        private const int PageSize = 20;
        private readonly IDataService _DataService;
        /// <summary>
        /// Starts true and is recomputed by every None and Old load. Once it is false, an Old
        /// request returns before contacting the server.
        /// </summary>
        private bool isMoreOldDataExist = true;

        #region Events
        /// <summary>"bottom": scroll to the newest message.</summary>
        public event Action<string> OnHandleScrollViewerScroll;
        /// <summary>A settings action was picked; the page confirms a delete and calls TakeActionOnMailBox.</summary>
        public event Action<MailBoxAction> OnMailBoxSettingsActionClick;
        /// <summary>The offer price entry is to be cleared after sending.</summary>
        public event Action OnMakeOfferPriceNull;
        /// <summary>The thread is gone (deleted or spam): the page closes.</summary>
        public event Action ClosePageEvent;
        #endregion

        #region Properties
        public Expert CatalogExpert { get; set; }
        public obPostRequest CatalogPostRequest { get; set; }

        /// <summary>
        /// The other person of the thread.
        /// </summary>
        public string OtherPersonUserId { get; set; }

        public Member CurrentMember { get; }

        /// <summary>
        /// UserType "2" or "expert" in any letter case counts as an advisor. A null member or a
        /// null UserType counts as not an advisor.
        /// </summary>
        public bool IsCurrentMemberExpert =>
            CurrentMember != null && CurrentMember.UserType != null
            && (CurrentMember.UserType == "2" || CurrentMember.UserType.ToLower() == "expert");

        MBMessage catalogMessage;
        /// <summary>
        /// The thread itself (MailBoxId, read status).
        /// </summary>
        public MBMessage CatalogMessage
        {
            get { return catalogMessage; }
            // Also raises IsSettingsButtonReqd, because that value is derived from
            // CatalogMessage.MailBoxId.
            set { catalogMessage = value; OnPropertyChanged(nameof(CatalogMessage)); OnPropertyChanged(nameof(IsSettingsButtonReqd)); }
        }

        MBMessage composeMessage;
        public MBMessage ComposeMessage
        {
            get { return composeMessage; }
            set { composeMessage = value; OnPropertyChanged(nameof(ComposeMessage)); }
        }

        ObservableCollection<MBMessage> threadMessages;
        public ObservableCollection<MBMessage> ThreadMessages
        {
            get { return threadMessages; }
            set { threadMessages = value; OnPropertyChanged(nameof(ThreadMessages)); }
        }

        /// <summary>
        /// The settings menu exists once the thread exists on the server.
        /// </summary>
        public bool IsSettingsButtonReqd => CatalogMessage != null && !string.IsNullOrEmpty(CatalogMessage.MailBoxId);

        bool isPopUpOpen;
        public bool IsPopUpOpen
        {
            get { return isPopUpOpen; }
            set { isPopUpOpen = value; OnPropertyChanged(nameof(IsPopUpOpen)); }
        }

        bool showOfferPriceTextBox;
        public bool ShowOfferPriceTextBox
        {
            get { return showOfferPriceTextBox; }
            set { showOfferPriceTextBox = value; OnPropertyChanged(nameof(ShowOfferPriceTextBox)); }
        }

        bool activateScrollChange;
        /// <summary>
        /// Older messages are fetched on scrolling to the top only after the first page is shown.
        /// </summary>
        public bool ActivateScrollChange
        {
            get { return activateScrollChange; }
            set { activateScrollChange = value; OnPropertyChanged(nameof(ActivateScrollChange)); }
        }

        bool isThreadMsgTopLoadingAnimationOn;
        public bool IsThreadMsgTopLoadingAnimationOn
        {
            get { return isThreadMsgTopLoadingAnimationOn; }
            set { isThreadMsgTopLoadingAnimationOn = value; OnPropertyChanged(nameof(IsThreadMsgTopLoadingAnimationOn)); }
        }

        bool isBusySendingMessage;
        public bool IsBusySendingMessage
        {
            get { return isBusySendingMessage; }
            set { isBusySendingMessage = value; OnPropertyChanged(nameof(IsBusySendingMessage)); }
        }
        #endregion

        #region Constructor
        public ThreadMessagesViewModel(INavigation navigation = null, Expert _expert = null, MBMessage _mbMessage = null, obPostRequest _postRequest = null, obTargetMemberDetails _targetMemberDetails = null)
            : base(navigation)
        {
            IsIconBackVisible = true;
            _DataService = new DataService();
            CurrentMember = App.member;
            CatalogExpert = _expert;
            CatalogPostRequest = _postRequest;
            CatalogTargetMemberDetails = _targetMemberDetails;
            ThreadMessages = new ObservableCollection<MBMessage>();
            ComposeMessage = new MBMessage();

            if (_mbMessage != null)
            {
                CatalogMessage = _mbMessage;
                // Whichever side of the thread is not the current member is the other person.
                // Example: initiator "A" and contact "B" give "B" when the member is "A", and "A"
                // when the member is "B". Any other member, or no member, gives the initiator.
                OtherPersonUserId = _mbMessage.InitiatorUserId == CurrentMember?.Id ? _mbMessage.ContactUserId : _mbMessage.InitiatorUserId;
                Title = _mbMessage.OtherPersonScreenName;
            }
            else if (_expert != null)
            {
                OtherPersonUserId = _expert.UserId;
                Title = _expert.ScreenName;
            }
            else if (_postRequest != null)
            {
                OtherPersonUserId = _postRequest.InitiatorUserId;
                Title = _postRequest.InitiatorScreenName;
            }
            // Covers a missing screen name, and the case where no expert, message or question was
            // passed.
            if (string.IsNullOrEmpty(Title))
                Title = "Messages";

            // ExecuteLoadThreadMessagesCommand is async void, so the constructor returns before
            // any messages arrive.
            LoadThreadMessagesCommand.Execute(LoadMBdataType.None);
        }
        #endregion

        #region LoadThreadMessagesCommand
        Command loadThreadMessagesCommand;
        /// <summary>
        /// None: find the thread (when opened for an expert or a question) and load the newest page;
        /// Old: the page before the oldest message shown; New: messages after the newest one.
        /// </summary>
        public Command LoadThreadMessagesCommand => loadThreadMessagesCommand ?? (loadThreadMessagesCommand = new Command<LoadMBdataType>(ExecuteLoadThreadMessagesCommand));

        async void ExecuteLoadThreadMessagesCommand(LoadMBdataType loadType)
        {
            // Drops a request made while another load is running, for example a scroll-to-top Old
            // request during the first None load.
            if (IsBusy)
                return;
            // Old needs a shown message to page back from (ThreadMessages[0] below), so an empty
            // list or an exhausted history stops here.
            if (loadType == LoadMBdataType.Old && (!isMoreOldDataExist || ThreadMessages.Count == 0))
                return;

            IsBusy = true;
            LoadThreadMessagesCommand.ChangeCanExecute();
            if (loadType == LoadMBdataType.Old)
                IsThreadMsgTopLoadingAnimationOn = true;
            bool scrollToBottom = false;
            try
            {
                // A thread opened for an expert or a question has no MailBoxId yet. A question
                // uses the request-specific lookup.
                if (CatalogMessage == null || string.IsNullOrEmpty(CatalogMessage.MailBoxId))
                {
                    MBInfoOth info = CatalogPostRequest != null
                        ? await _DataService.GetMailBoxIdForPR(ReturnTargetOrOwnMemberId(), OtherPersonUserId, CatalogPostRequest.PostRequestId)
                        : await _DataService.GetMailBoxId(ReturnTargetOrOwnMemberId(), OtherPersonUserId);
                    // A null, empty or "0" id means no thread exists yet. CatalogMessage then
                    // stays unset and nothing is fetched until a message is sent.
                    if (info != null && !string.IsNullOrEmpty(info.MailBoxId) && info.MailBoxId != "0")
                    {
                        CatalogMessage = new MBMessage { MailBoxId = info.MailBoxId, PostRequestId = CatalogPostRequest?.PostRequestId };
                    }
                }

                if (CatalogMessage != null && !string.IsNullOrEmpty(CatalogMessage.MailBoxId))
                {
                    // Old passes the oldest shown message id and New passes the newest one. None
                    // passes neither, so the server returns its latest page.
                    string smallMsgId = loadType == LoadMBdataType.Old ? ThreadMessages[0].MailBoxMsgId : "";
                    string largeMsgId = loadType == LoadMBdataType.New && ThreadMessages.Count > 0 ? ThreadMessages[ThreadMessages.Count - 1].MailBoxMsgId : "";
                    var messages = await _DataService.GetMailBoxThreadMessagesAsync(ReturnTargetOrOwnMemberId(), App.member.AccessToken, CatalogMessage.MailBoxId, PageSize.ToString(), smallMsgId, largeMsgId, OtherPersonUserId);
                    // A null reply becomes an empty list. Sorting by PostTime gives oldest-first,
                    // matching ThreadMessages.
                    var list = messages == null ? new System.Collections.Generic.List<MBMessage>() : messages.OrderBy(m => m.PostTime).ToList();

                    if (loadType == LoadMBdataType.Old)
                    {
                        // Inserting from last to first at index 0 keeps the order. Example: [m1,
                        // m2, m3] is inserted as m3, then m2, then m1, giving m1, m2, m3 before
                        // the existing messages.
                        for (int i = list.Count - 1; i >= 0; i--)
                            ThreadMessages.Insert(0, list[i]);
                        // Example: 20 rows returned means more may exist. 7 rows means the start
                        // of the thread was reached.
                        isMoreOldDataExist = list.Count >= PageSize;
                    }
                    else
                    {
                        if (loadType == LoadMBdataType.None)
                        {
                            // Reading the newest messages marks the thread read (the server does so too).
                            CatalogMessage.ReadStatusByMe1 = true;
                            // None replaces the whole list, so a reload never mixes in rows from
                            // an earlier view.
                            ThreadMessages.Clear();
                            isMoreOldDataExist = list.Count >= PageSize;
                        }
                        foreach (var message in list)
                        {
                            // Skips messages already shown, such as one appended by a send that a
                            // later New load returns again.
                            if (!ThreadMessages.Any(m => m.MailBoxMsgId == message.MailBoxMsgId))
                                ThreadMessages.Add(message);
                        }
                        // Set for both None and New, even when nothing new was added. It is never
                        // set when no thread exists.
                        scrollToBottom = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                IsThreadMsgTopLoadingAnimationOn = false;
                LoadThreadMessagesCommand.ChangeCanExecute();
                if (scrollToBottom)
                    OnHandleScrollViewerScroll?.Invoke("bottom");
                // Set after every load, successful or not, so scroll-to-top loading becomes active
                // only once the first load has ended.
                ActivateScrollChange = true;
            }
        }
        #endregion

        #region SendMessageCommand
        Command sendMessageCommand;
        public Command SendMessageCommand => sendMessageCommand ?? (sendMessageCommand = new Command(ExecuteSendMessageCommand));

        /// <summary>
        /// Sends the typed message (with the offer price when an advisor gave one) and appends it.
        /// </summary>
        async void ExecuteSendMessageCommand()
        {
            // Prevents a second send while the first one is still waiting for the server.
            if (IsBusySendingMessage)
                return;
            // A null compose message, or text of only whitespace, sends nothing and leaves the
            // entry as it is.
            string text = (ComposeMessage?.Message ?? "").Trim();
            if (text.Length == 0)
                return;

            IsBusySendingMessage = true;
            SendMessageCommand.ChangeCanExecute();
            try
            {
                // Before the thread exists, MailBoxId is null and the member is sent as initiator
                // with the other person as contact. An existing thread keeps its own initiator and
                // contact.
                MBMessage outgoing = new MBMessage
                {
                    UserId = ReturnTargetOrOwnMemberId(),
                    MailBoxId = CatalogMessage?.MailBoxId,
                    PostRequestId = CatalogPostRequest?.PostRequestId ?? CatalogMessage?.PostRequestId,
                    MsgByUserId = ReturnTargetOrOwnMemberId(),
                    InitiatorUserId = CatalogMessage?.InitiatorUserId ?? ReturnTargetOrOwnMemberId(),
                    ContactUserId = CatalogMessage?.ContactUserId ?? OtherPersonUserId,
                    Message = text,
                    OfferPrice = IsCurrentMemberExpert ? ComposeMessage.OfferPrice : null,
                    OfferPriceCurrency = CurrentMember?.PrimaryCurrency,
                    SiteId = App.SiteId,
                };

                MBMessage sent = await _DataService.AddMailBoxMessageNew(outgoing);
                // A send counts as done only when the reply carries a MailBoxId. Otherwise the
                // typed text and offer price stay in place so they can be retried.
                if (sent != null && !string.IsNullOrEmpty(sent.MailBoxId))
                {
                    // The first message of a new thread sets CatalogMessage. This enables the
                    // settings menu, and later loads use this id instead of looking the thread up.
                    if (CatalogMessage == null || string.IsNullOrEmpty(CatalogMessage.MailBoxId))
                        CatalogMessage = new MBMessage { MailBoxId = sent.MailBoxId, PostRequestId = outgoing.PostRequestId };
                    // Appended at the end as the newest message, so its MailBoxMsgId is the
                    // largeMsgId of the next New load.
                    ThreadMessages.Add(sent);
                    // A fresh MBMessage clears the bound text and offer price fields.
                    ComposeMessage = new MBMessage();
                    ShowOfferPriceTextBox = false;
                    OnMakeOfferPriceNull?.Invoke();
                    OnHandleScrollViewerScroll?.Invoke("bottom");
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusySendingMessage = false;
                SendMessageCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region Settings pop-up
        Command onShieldClickCommand;
        /// <summary>
        /// Tapping the shield behind the pop-up closes it.
        /// </summary>
        public Command OnShieldClickCommand => onShieldClickCommand ?? (onShieldClickCommand = new Command(() => IsPopUpOpen = false));

        Command onTakeActionOnMailBoxClickCommand;
        /// <summary>
        /// Only raises the event; the page decides what to do, and it calls TakeActionOnMailBox.
        /// </summary>
        public Command OnTakeActionOnMailBoxClickCommand => onTakeActionOnMailBoxClickCommand ?? (onTakeActionOnMailBoxClickCommand = new Command<MailBoxAction>(action => OnMailBoxSettingsActionClick?.Invoke(action)));

        /// <summary>
        /// Marks the thread read or unread, or deletes it / reports it as spam (then the page closes).
        /// </summary>
        public async Task TakeActionOnMailBox(MailBoxAction mbaction, string mailBoxId)
        {
            // Without a mailbox id there is no thread to act on.
            if (string.IsNullOrEmpty(mailBoxId))
                return;
            try
            {
                MBMessage obj = new MBMessage { UserId = ReturnTargetOrOwnMemberId(), MailBoxId = mailBoxId, MailBoxAction = mbaction };
                bool done = await _DataService.ActionMailBoxAsync(obj);
                // When the server reports failure, the local read state is left unchanged and the
                // page stays open.
                if (!done)
                    return;
                switch (mbaction)
                {
                    case MailBoxAction.Read:
                        CatalogMessage.ReadStatusByMe1 = true;
                        break;
                    case MailBoxAction.Unread:
                        CatalogMessage.ReadStatusByMe1 = false;
                        break;
                    // The thread no longer belongs in the mailbox view, so the page is asked to
                    // close.
                    case MailBoxAction.Delete:
                    case MailBoxAction.Spam:
                        ClosePageEvent?.Invoke();
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        #endregion

        /// <summary>
        /// A tapped message shows or hides its date line.
        /// </summary>
        public void ExecuteOnThreadMessageTapCommand(MBMessage mbmessage)
        {
            if (mbmessage == null)
                return;
            // The flag lives on the message item itself, so each message keeps its own state.
            mbmessage.IsDateVisible = !mbmessage.IsDateVisible;
        }
    }
}

/*
 * Shows one chat's transcript page by page, together with the other participant's name and
 * picture. The constructor fixes the chat id and the paging start, then runs the details command.
 * That command fetches the session, works out which side is the other person and, from its finally
 * block, starts the first transcript load. Each load asks for RowsToBeDone messages from offset
 * RowsDone, appends them and advances RowsDone, and an empty page records that no older data
 * remains. Both commands share IsBusy, and ActivateScrollChange is held false during a load and
 * switched back on shortly after it ends.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using BraroVan.Views;
using BraroVan.Services;
using BraroVan.Enums;
using BraroVan.Statics;
using BraroVan.Helpers;

namespace BraroVan.ViewModels
{
    public class ChatTranscriptViewModel : BaseViewModel
    {
        ObservableCollection<ChatMsg> chatmsgs;
        public delegate void GoToLastItem();
        public event GoToLastItem GoToLastItemEvent;
        public delegate void GoToSpecificItem(int itemindex);
        public event GoToSpecificItem GoToSpecificItemEvent;
        /// <summary>
        /// RowsToBeDone is the page size, and RowsDone counts the messages already appended, which
        /// serves as the next offset.
        /// </summary>
        int rowsToBeDone;
        int rowsDone;
        long chatId;
        string otherPersonScreenName;
        string otherPersonImageUrl;
        BillingAccount billingAccount;
        /// <summary>
        /// Starts true and becomes false once a page comes back empty, after which Old loads stop
        /// before fetching.
        /// </summary>
        bool isMoreOldDataExist;
        bool isScrolledToLastItemOnce;
        bool activateScrollChange;
        Member targetMember;

        public string Name { get { return "Chat Screen"; } }
        public ObservableCollection<ChatMsg> ChatMsgs { get => chatmsgs; set { chatmsgs = value; OnPropertyChanged("ChatMsgs"); } }
        public int RowsToBeDone { get => rowsToBeDone; set { rowsToBeDone = value; OnPropertyChanged("RowsToBeDone"); } }
        public int RowsDone { get => rowsDone; set { rowsDone = value; OnPropertyChanged("RowsDone"); } }
        public long ChatId { get => chatId; set { chatId = value; OnPropertyChanged("ChatId"); } }
        public string OtherPersonScreenName { get => otherPersonScreenName; set { otherPersonScreenName = value; OnPropertyChanged("OtherPersonScreenName"); } }
        public string OtherPersonImageUrl { get => otherPersonImageUrl; set { otherPersonImageUrl = value; OnPropertyChanged("OtherPersonImageUrl"); } }
        public BillingAccount BillingAccount { get => billingAccount; set { billingAccount = value; OnPropertyChanged("BillingAccount"); } }

        public bool IsMoreOldDataExist { get => isMoreOldDataExist; set { isMoreOldDataExist = value; OnPropertyChanged("IsMoreOldDataExist"); } }
        public bool IsScrolledToLastItemOnce { get => isScrolledToLastItemOnce; set { isScrolledToLastItemOnce = value; OnPropertyChanged("IsScrolledToLastItemOnce"); } }
        public bool ActivateScrollChange { get => activateScrollChange; set { activateScrollChange = value; OnPropertyChanged("ActivateScrollChange"); } }
        public Member TargetMember { get => targetMember; set { targetMember = value; } }
        readonly IDataService _DataService;
        public ChatTranscriptViewModel(INavigation navigation, long _chatId, BillingAccount _billingAccount, Member _targetMember) : base(navigation, null)
        {
            Navigation = navigation;
            Title = "Chat Transcript";
            // TargetMember is set only in the admin app. Otherwise it stays null, and both
            // commands fall back to the signed-in member's id.
            if (AppObject.IsAppForAdmin)
            {
                if (_targetMember == null)
                {
                    TargetMember = null;
                }
                else
                {
                    TargetMember = _targetMember;
                }
            }
            RowsToBeDone = 15;
            RowsDone = 0;
            IsMoreOldDataExist = true;
            this.ChatId = _chatId;
            if (_billingAccount != null)
            {
                this.BillingAccount = _billingAccount;
                // When a billing account is given, its RefId replaces the chat id passed in.
                this.ChatId = Convert.ToInt64(_billingAccount.RefId);
            }
            ChatMsgs = new ObservableCollection<ChatMsg>();
            _DataService = new DataService();
            // Details are fetched first so that OtherPersonImageUrl is known when incoming
            // messages are tagged.
            ChatDetailsForTranscriptCommand.Execute(null);
        }

        #region LoadChatTranscriptCommand

        Command loadChatTranscriptCommand;
        public Command LoadChatTranscriptCommand
        {
            get
            {
                return loadChatTranscriptCommand
                    ?? (loadChatTranscriptCommand = new Command<LoadMBdataType>(ExecuteLoadChatTranscriptCommand));
            }
        }

        async void ExecuteLoadChatTranscriptCommand(LoadMBdataType datatype)
        {
            // Cleared before the guards, so an early return there leaves it false, because the
            // timer in finally is never reached.
            ActivateScrollChange = false;
            if (datatype == LoadMBdataType.Old)
            {
                if (!IsMoreOldDataExist)
                {
                    return;
                }
            }
            if (IsBusy)
                return;

            IsBusy = true;
            LoadChatTranscriptCommand.ChangeCanExecute();

            try
            {
                string _UserId;
                if (TargetMember == null)
                {
                    _UserId = AppObject.member.Id;
                }
                else
                {
                    _UserId = TargetMember.Id;
                }
                // For example, after a first page of 15, RowsDone is 15, so the next call asks for
                // 15 rows at offset 15. If 7 come back, RowsDone becomes 22.
                var chatmsgs = new ObservableCollection<ChatMsg>(await _DataService.GetChatTranscript(_UserId, Convert.ToString(this.ChatId), Convert.ToString(RowsToBeDone), Convert.ToString(RowsDone)));
                if (chatmsgs != null)
                {
                    // An empty page returns from inside try, so finally still clears IsBusy and
                    // starts the scroll timer.
                    if (chatmsgs.Count == 0)
                    {
                        IsMoreOldDataExist = false;
                        return;
                    }
                }
                switch (datatype)
                {
                    case LoadMBdataType.New:
                    case LoadMBdataType.None:
                        foreach (var item in chatmsgs)
                        {
                            // Messages not sent by the signed-in member get the other person's
                            // image, and RowsDone grows by one for each appended message.
                            if (item.FromUserId != AppObject.member.Id)
                            {
                                item.OtherPersonImgURLSmall = this.OtherPersonImageUrl;
                            }
                            ChatMsgs.Add(item);
                            RowsDone = RowsDone + 1;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                string ercs = exception.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadChatTranscriptCommand.ChangeCanExecute();

                // A None load, as started by the details command, marks the list as scrolled to
                // its last item.
                if (datatype == LoadMBdataType.None)
                {
                    IsScrolledToLastItemOnce = true;
                }

                // Returning false makes the timer fire once, so ActivateScrollChange turns true
                // 200 ms after the load ends.
                Device.StartTimer(TimeSpan.FromMilliseconds(200), () =>
                {
                    ActivateScrollChange = true;
                    return false;
                });
                
            }
        }
        #endregion

        #region ChatDetailsForTranscriptCommand

        Command chatDetailsForTranscriptCommand;
        public Command ChatDetailsForTranscriptCommand
        {
            get
            {
                return chatDetailsForTranscriptCommand
                    ?? (chatDetailsForTranscriptCommand = new Command(ExecuteChatDetailsForTranscriptCommand));
            }
        }

        async void ExecuteChatDetailsForTranscriptCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ChatDetailsForTranscriptCommand.ChangeCanExecute();
            // Starts as an empty object, which is what the finally block compares against when the
            // fetch throws.
            SessionRequestObject sro = new SessionRequestObject();
            string _UserId = TargetMember == null ? AppObject.member.Id : TargetMember.Id;

            try
            {
                sro = await _DataService.GetChatSessionDetailsForTranscript(_UserId, Convert.ToString(ChatId));
            }
            catch (Exception exception)
            {
                string ercs = exception.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ChatDetailsForTranscriptCommand.ChangeCanExecute();

                if (BillingAccount != null)
                {
                    // If the user started the session, the other person is the contact, so the
                    // name comes from EScreenName and the picture from the contact image. If the
                    // user is the contact, the initiator's side is used. With no billing account,
                    // or when neither id matches, the name and image stay unset.
                    if (_UserId == sro.InitiatorUserId)
                    {
                        OtherPersonScreenName = this.BillingAccount.EScreenName;
                        this.OtherPersonImageUrl = sro.ContactImageUrl;                        
                    }
                    else if (_UserId == sro.ContactUserId)
                    {
                        OtherPersonScreenName = BillingAccount.CScreenName;
                        this.OtherPersonImageUrl = sro.InitiatorImageUrl;                        
                    }
                }
                                
                // Chained here, after IsBusy is cleared, because the load returns at once while
                // IsBusy is true. It runs whether or not the details fetch succeeded.
                LoadChatTranscriptCommand.Execute(LoadMBdataType.None);
                
            }
        }
        #endregion
    }
}

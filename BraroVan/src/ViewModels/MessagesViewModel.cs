/*
 * Shows mailbox threads as a list that is filled a page at a time and refreshed from the top. The
 * constructor picks the scope (the whole mailbox, or only the threads tied to CatalogPostRequest)
 * and starts the first load through LoadMBsByRecentMsgsCommand. The same command then appends
 * older pages or pulls in newer threads, and IsBusy lets only one load run at a time. MBMessages
 * is the shared list: loads remove, insert and append thread rows keyed by MailBoxId, and
 * NoDataExists is recomputed after each load. Tapping a row pushes a thread page that receives the
 * same question and target member.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BraroVan.Enums;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// The mailbox (MessagesPage): one row per thread, most recent first. Opened for all threads,
    /// or for the replies to one posted question.
    /// </summary>
    public class MessagesViewModel : BaseViewModel
    {
        /// <summary>
        /// Rows asked for per request; a reply shorter than this marks the end of older data.
        /// </summary>
        private const byte PageSize = 20;
        private readonly IDataServiceMailBox _DataServiceMailBox;
        /// <summary>
        /// Starts true so the first Old load may run; each completed None or Old load resets it
        /// from the size of the page just received, and New loads leave it alone.
        /// </summary>
        private bool isMoreOldDataExist = true;

        /// <summary>
        /// The question whose reply threads are shown; null for the whole mailbox.
        /// </summary>
        public obPostRequest CatalogPostRequest { get; set; }

        ObservableCollection<MBMessage> mbMessages;
        public ObservableCollection<MBMessage> MBMessages
        {
            get { return mbMessages; }
            set { mbMessages = value; OnPropertyChanged(nameof(MBMessages)); }
        }

        string inboxHeading = "Inbox";
        public string InboxHeading
        {
            get { return inboxHeading; }
            set { inboxHeading = value; OnPropertyChanged(nameof(InboxHeading)); }
        }

        bool noDataExists;
        public bool NoDataExists
        {
            get { return noDataExists; }
            set { noDataExists = value; OnPropertyChanged(nameof(NoDataExists)); }
        }

        bool isLoadingNewData;
        public bool IsLoadingNewData
        {
            get { return isLoadingNewData; }
            set { isLoadingNewData = value; OnPropertyChanged(nameof(IsLoadingNewData)); }
        }

        public MessagesViewModel(INavigation navigation = null, obPostRequest _postRequest = null, obTargetMemberDetails _targetMemberDetails = null) : base(navigation)
        {
            Title = "Messages";
            IsIconBackVisible = true;
            CatalogPostRequest = _postRequest;
            CatalogTargetMemberDetails = _targetMemberDetails;
            if (_postRequest != null)
            {
                InboxHeading = "Replies to your question";
            }
            _DataServiceMailBox = new DataServiceMailBox();
            MBMessages = new ObservableCollection<MBMessage>();
            // Runs inside the constructor, but the handler is async void, so the constructor
            // returns before the server answers and the list fills later.
            LoadMBsByRecentMsgsCommand.Execute(LoadMBdataType.None);
        }

        Command loadMBsByRecentMsgsCommand;
        /// <summary>
        /// None loads the first page, Old the next older page (list end reached), New the threads
        /// with messages newer than the top one (pull to refresh).
        /// </summary>
        public Command LoadMBsByRecentMsgsCommand => loadMBsByRecentMsgsCommand ?? (loadMBsByRecentMsgsCommand = new Command<LoadMBdataType>(ExecuteLoadMBsByRecentMsgsCommand));

        async void ExecuteLoadMBsByRecentMsgsCommand(LoadMBdataType loadType)
        {
            if (IsBusy)
                return;
            // An Old load needs a non-empty list to page past; without one, or once a short page
            // has been seen, the end-of-list request is ignored.
            if (loadType == LoadMBdataType.Old && (!isMoreOldDataExist || MBMessages.Count == 0))
                return;

            IsBusy = true;
            LoadMBsByRecentMsgsCommand.ChangeCanExecute();
            if (loadType == LoadMBdataType.New)
                IsLoadingNewData = true;
            try
            {
                // For New, the highest message id already listed marks where to start; ids are
                // held as strings and parsed as Int64, so ids "41" and "7" give 41. Other loads
                // send 0.
                long latestMsgId = loadType == LoadMBdataType.New && MBMessages.Count > 0 ? MBMessages.Max(m => Convert.ToInt64(m.MailBoxMsgId)) : 0;
                // Old skips the rows already held: with 40 rows shown, the server is asked for the
                // 20 rows after the first 40.
                int rowsDone = loadType == LoadMBdataType.Old ? MBMessages.Count : 0;

                // An empty string is sent as the question id when the whole mailbox is shown; the
                // boolean asks for messages newer than latestMsgId.
                var threads = await _DataServiceMailBox.ReadMailBoxesByRecentMsgs(ReturnTargetOrOwnMemberId(), "", CatalogPostRequest?.PostRequestId ?? "", PageSize, rowsDone, loadType == LoadMBdataType.New, latestMsgId, AppObject.IsAppForAdmin, App.member.UserGuid);
                var list = threads == null ? new System.Collections.Generic.List<MBMessage>() : threads.ToList();

                if (loadType == LoadMBdataType.New)
                {
                    // A thread with a newer message moves to the top.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        // Any copy of the same thread already listed is dropped first, so each
                        // thread appears once.
                        var existing = MBMessages.FirstOrDefault(m => m.MailBoxId == list[i].MailBoxId);
                        if (existing != null)
                            MBMessages.Remove(existing);
                        MBMessages.Insert(0, list[i]);
                    }
                }
                else
                {
                    // None replaces the list, while Old appends; both skip threads whose MailBoxId
                    // is already listed.
                    if (loadType == LoadMBdataType.None)
                        MBMessages.Clear();
                    foreach (var thread in list)
                    {
                        if (!MBMessages.Any(m => m.MailBoxId == thread.MailBoxId))
                            MBMessages.Add(thread);
                    }
                    // A full page of 20 means more may exist; a reply of 13 rows stops further Old
                    // loads.
                    isMoreOldDataExist = list.Count >= PageSize;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                IsLoadingNewData = false;
                LoadMBsByRecentMsgsCommand.ChangeCanExecute();
                // Recomputed after every attempt, including a failed one, so the empty state
                // matches what is on screen.
                NoDataExists = MBMessages.Count == 0;
            }
        }

        Command refreshMBMessagesCommand;
        /// <summary>
        /// Pull to refresh asks only for newer threads and never reloads the first page.
        /// </summary>
        public Command RefreshMBMessagesCommand => refreshMBMessagesCommand ?? (refreshMBMessagesCommand = new Command(() => LoadMBsByRecentMsgsCommand.Execute(LoadMBdataType.New)));

        /// <summary>
        /// Opens the tapped thread.
        /// </summary>
        public async void ExecuteOnMailBoxSelectedCommand(MBMessage mbMessage)
        {
            if (mbMessage == null)
                return;
            // The thread view gets the tapped thread plus the question and target member this
            // mailbox was opened with.
            await PushAsync(new ThreadMessagesPage
            {
                BindingContext = new ThreadMessagesViewModel(Navigation, null, mbMessage, CatalogPostRequest, CatalogTargetMemberDetails) { Navigation = Navigation }
            });
        }
    }
}

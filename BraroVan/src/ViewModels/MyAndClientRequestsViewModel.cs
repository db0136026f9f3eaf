/*
 * Lists posted questions in two tabs that share one collection, PostedRequests, loaded from the
 * server page by page. The tab flags decide which server call a load uses: the client tab reads
 * active questions of one subcategory, and the own tab reads the member's questions. An OnLoad
 * clears the list and restarts paging, a More load appends using the current count as the offset,
 * and isMoreDataExist stops More once a page comes back short. Rows lead on to a reply thread or
 * to the replies mailbox, and each push is refused while a load runs.
 */
using System;
using System.Collections.ObjectModel;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// "Questions" (MyAndClientRequestsPage): the member's own questions, and for advisors the
    /// open questions of clients. Both tabs page through the server 20 rows at a time.
    /// </summary>
    public class MyAndClientRequestsViewModel : BaseViewModel
    {
        /// <summary>
        /// Rows per request, and the threshold that decides whether another page may exist.
        /// </summary>
        private const int PageSize = 20;
        private readonly IDataService _DataService;
        /// <summary>
        /// Reset to true by every OnLoad and recomputed after each page that loads without error.
        /// </summary>
        private bool isMoreDataExist = true;

        ObservableCollection<obPostRequest> postedRequests;
        public ObservableCollection<obPostRequest> PostedRequests
        {
            get { return postedRequests; }
            set { postedRequests = value; OnPropertyChanged(nameof(PostedRequests)); }
        }

        bool isMyQuestionsTabSelected;
        public bool IsMyQuestionsTabSelected
        {
            get { return isMyQuestionsTabSelected; }
            set { isMyQuestionsTabSelected = value; OnPropertyChanged(nameof(IsMyQuestionsTabSelected)); }
        }

        bool isClientQuestionsTabSelected;
        public bool IsClientQuestionsTabSelected
        {
            get { return isClientQuestionsTabSelected; }
            set { isClientQuestionsTabSelected = value; OnPropertyChanged(nameof(IsClientQuestionsTabSelected)); }
        }

        bool isTabHeaderVisible;
        public bool IsTabHeaderVisible
        {
            get { return isTabHeaderVisible; }
            set { isTabHeaderVisible = value; OnPropertyChanged(nameof(IsTabHeaderVisible)); }
        }

        bool isPostedRequestsCountZero;
        public bool IsPostedRequestsCountZero
        {
            get { return isPostedRequestsCountZero; }
            set { isPostedRequestsCountZero = value; OnPropertyChanged(nameof(IsPostedRequestsCountZero)); }
        }

        bool isLoadingDataOnLoad;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set { isLoadingDataOnLoad = value; OnPropertyChanged(nameof(IsLoadingDataOnLoad)); }
        }

        bool isLoadingMoreData;
        public bool IsLoadingMoreData
        {
            get { return isLoadingMoreData; }
            set { isLoadingMoreData = value; OnPropertyChanged(nameof(IsLoadingMoreData)); }
        }

        /// <summary>
        /// HideQuestionsByClientTab: only "My Questions" is shown (a client, or right after asking).
        /// </summary>
        public MyAndClientRequestsViewModel(bool HideQuestionsByClientTab) : base()
        {
            Title = "Questions";
            _DataService = new DataService();
            PostedRequests = new ObservableCollection<obPostRequest>();
            // The tab header shows only when the client tab is allowed; the own tab starts
            // selected either way.
            IsTabHeaderVisible = !HideQuestionsByClientTab;
            IsMyQuestionsTabSelected = true;
            IsClientQuestionsTabSelected = false;
            // Fires from the constructor; the async void handler sets the loading flag before its
            // first await, so the page opens showing the load in progress.
            LoadPostedRequestsCommand.Execute(LoadDataTypeLocal.OnLoad);
        }

        Command loadPostedRequestsCommand;
        public Command LoadPostedRequestsCommand => loadPostedRequestsCommand ?? (loadPostedRequestsCommand = new Command<LoadDataTypeLocal>(ExecuteLoadPostedRequestsCommand));

        /// <summary>
        /// OnLoad starts the selected tab afresh; More appends the next page while the last page
        /// was full.
        /// </summary>
        async void ExecuteLoadPostedRequestsCommand(LoadDataTypeLocal loadDataType)
        {
            if (IsBusy)
                return;
            // More stops once a short page has been seen; OnLoad is never blocked here.
            if (loadDataType == LoadDataTypeLocal.More && !isMoreDataExist)
                return;

            IsBusy = true;
            LoadPostedRequestsCommand.ChangeCanExecute();
            // Clearing before the request makes the count 0, so the offsets below start at row 0.
            if (loadDataType == LoadDataTypeLocal.OnLoad)
            {
                isMoreDataExist = true;
                PostedRequests.Clear();
                IsLoadingDataOnLoad = true;
            }
            if (loadDataType == LoadDataTypeLocal.More)
                IsLoadingMoreData = true;
            try
            {
                System.Collections.Generic.IEnumerable<obPostRequest> requests;
                // Each tab has its own call with its own parameter types: the client call takes
                // the page size as a byte and the offset as an int, and the own call takes both as
                // strings.
                if (IsClientQuestionsTabSelected)
                {
                    // Subcategory "10006" is the same value PostRequestViewModel sets on new
                    // questions.
                    requests = await _DataService.ReadActivePostedRequests(App.member.Id, "10006", "", (byte)PageSize, PostedRequests.Count);
                }
                else
                {
                    // The offset is the number of rows already listed, so it is 20 after one full
                    // page.
                    requests = await _DataService.ReadMyPostedRequests(App.member.Id, false, PageSize.ToString(), PostedRequests.Count.ToString());
                }

                int count = 0;
                if (requests != null)
                {
                    foreach (var request in requests)
                    {
                        PostedRequests.Add(request);
                        count++;
                    }
                }
                // A null reply or 19 rows leaves this false, so only a page of 20 or more allows
                // another More; if the call throws, the previous value stays.
                isMoreDataExist = count >= PageSize;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadPostedRequestsCommand.ChangeCanExecute();
                IsLoadingDataOnLoad = false;
                IsLoadingMoreData = false;
                // Evaluated after every load, including one that threw, so the empty message
                // matches the list.
                IsPostedRequestsCountZero = PostedRequests.Count == 0;
            }
        }

        Command sendReplyCommand;
        /// <summary>
        /// An advisor answers a client's question in the question's mailbox thread.
        /// </summary>
        public Command SendReplyCommand => sendReplyCommand ?? (sendReplyCommand = new Command<obPostRequest>(ExecuteSendReplyCommand));

        async void ExecuteSendReplyCommand(obPostRequest request)
        {
            if (request == null || IsBusy)
                return;
            // Opens a new thread view for the question itself, with no existing mailbox row and no
            // target member.
            await PushAsync(new ThreadMessagesPage { BindingContext = new ThreadMessagesViewModel(Navigation, null, null, request, null) { Navigation = Navigation } });
        }

        Command viewRepliesCommand;
        /// <summary>
        /// The member sees the advisors' replies to his question: one mailbox thread per advisor.
        /// </summary>
        public Command ViewRepliesCommand => viewRepliesCommand ?? (viewRepliesCommand = new Command<obPostRequest>(ExecuteViewRepliesCommand));

        async void ExecuteViewRepliesCommand(obPostRequest request)
        {
            if (request == null || IsBusy)
                return;
            // Reuses the mailbox page scoped to this question, which lists the reply threads.
            await PushAsync(new MessagesPage { BindingContext = new MessagesViewModel(Navigation, request, null) { Navigation = Navigation } });
        }
    }
}

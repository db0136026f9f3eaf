/*
 * Loads the member's own questions into MyPostedRequests, using the list's current count as the
 * server offset, and opens the replies mailbox for a tapped question. The first load runs from the
 * constructor. The list is never cleared, so each further run of the load command appends the rows
 * that follow. IsBusy blocks overlapping loads and selections.
 */
using System;
using System.Collections.ObjectModel;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// The member's own open questions (MyPostedRequestsPage).
    /// </summary>
    public class MyPostedRequestsViewModel : BaseViewModel
    {
        /// <summary>
        /// Rows asked for per call; the value is sent to the server as a string.
        /// </summary>
        private const int PageSize = 20;
        private readonly IDataService _DataService;

        ObservableCollection<obPostRequest> myPostedRequests;
        public ObservableCollection<obPostRequest> MyPostedRequests
        {
            get { return myPostedRequests; }
            set { myPostedRequests = value; OnPropertyChanged(nameof(MyPostedRequests)); }
        }

        public MyPostedRequestsViewModel(INavigation navigation = null) : base(navigation)
        {
            Title = "My Questions";
            MyPostedRequests = new ObservableCollection<obPostRequest>();
            _DataService = new DataService();
            // Started without awaiting; the list fills when the server answers.
            LoadMyPostedRequestsCommand.Execute(null);
        }

        Command loadMyPostedRequestsCommand;
        public Command LoadMyPostedRequestsCommand => loadMyPostedRequestsCommand ?? (loadMyPostedRequestsCommand = new Command(ExecuteLoadMyPostedRequestsCommand));

        async void ExecuteLoadMyPostedRequestsCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            LoadMyPostedRequestsCommand.ChangeCanExecute();
            try
            {
                // Each call continues after the rows already held, so with 20 held it asks from
                // offset 20.
                var requests = await _DataService.ReadMyPostedRequests(App.member.Id, false, PageSize.ToString(), MyPostedRequests.Count.ToString());
                if (requests != null)
                {
                    foreach (var request in requests)
                    {
                        MyPostedRequests.Add(request);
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
                LoadMyPostedRequestsCommand.ChangeCanExecute();
            }
        }

        Command onRequestSelectedCommand;
        /// <summary>
        /// A tapped question opens its replies (the mailbox thread of the question).
        /// </summary>
        public Command OnRequestSelectedCommand => onRequestSelectedCommand ?? (onRequestSelectedCommand = new Command<obPostRequest>(ExecuteOnRequestSelectedCommand));

        async void ExecuteOnRequestSelectedCommand(obPostRequest request)
        {
            if (request == null || IsBusy)
                return;
            // The same replies view the questions page uses: the mailbox limited to this question.
            await PushAsync(new Pages.MessagesPage { BindingContext = new MessagesViewModel(Navigation, request, null) { Navigation = Navigation } });
        }
    }
}

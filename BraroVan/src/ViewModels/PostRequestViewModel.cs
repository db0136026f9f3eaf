/*
 * Collects the text of a new question, checks its length, posts it and then opens the question
 * list with only the member's own tab. Message enforces the upper bound as text is typed.
 * SendMessageCommand trims the text and checks the lower bound before building the request from
 * the signed-in member and the app state. Only a success status clears the box and triggers the
 * navigation, which runs after IsBusy is released.
 */
using System;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Ask a question to the advisors (PostRequestPage): the same rules as the home page's question
    /// box, 30 to 500 characters, then the question list opens.
    /// </summary>
    public class PostRequestViewModel : BaseViewModel
    {
        private const int MinMessageLength = 30;
        /// <summary>
        /// Checked on the raw text in the setter, while the minimum is checked on trimmed text, so
        /// the 500 limit counts leading and trailing spaces.
        /// </summary>
        private const int MaxMessageLength = 500;
        private readonly IDataService _DataService;

        string message = "";
        /// <summary>
        /// Input longer than 500 characters is refused: the previous text stays.
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                if (value != null && value.Length > MaxMessageLength)
                {
                    // The change is raised without storing the value, so a bound editor reads back
                    // the previous text.
                    OnPropertyChanged(nameof(Message));
                    return;
                }
                message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        string errorMessage = "";
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }

        public PostRequestViewModel(INavigation navigation = null) : base(navigation)
        {
            Title = "Ask a Question";
            _DataService = new DataService();
        }

        Command sendMessageCommand;
        public Command SendMessageCommand => sendMessageCommand ?? (sendMessageCommand = new Command(ExecuteSendMessageCommand));

        async void ExecuteSendMessageCommand()
        {
            if (IsBusy)
                return;

            // Trimmed first, so text of 35 characters made of 10 spaces and 25 letters fails the
            // 30-character minimum.
            string text = (Message ?? "").Trim();
            if (text.Length == 0)
            {
                ErrorMessage = "Please type your question.";
                return;
            }
            if (text.Length < MinMessageLength)
            {
                ErrorMessage = "Message should have minimum 30 characters.";
                return;
            }
            ErrorMessage = "";

            IsBusy = true;
            SendMessageCommand.ChangeCanExecute();
            // Set only on a success status, and read after finally so the navigation happens with
            // IsBusy already cleared.
            bool isPosted = false;
            try
            {
                obPostRequest obPostRequest = new obPostRequest();
                obPostRequest.InitiatorUserId = App.member.Id;
                obPostRequest.UserId = App.member.Id;
                obPostRequest.SiteId = App.SiteId;
                // This is the subcategory the client-questions tab reads.
                obPostRequest.SubCategoryId = "10006";//Advisor
                obPostRequest.Message = text;
                obPostRequest.MessengerId = AppObject.MessengerId;

                obPostRequest result = await _DataService.AddPostRequest(obPostRequest);
                if (result != null && result.ReturnStatus == ReturnStatus.Success)
                {
                    // Clearing goes through the setter and raises the change, which empties the
                    // editor.
                    Message = "";
                    isPosted = true;
                }
                else
                {
                    ErrorMessage = "Not able to post your question. Please try again.";
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                ErrorMessage = "Not able to post your question. Please try again.";
            }
            finally
            {
                IsBusy = false;
                SendMessageCommand.ChangeCanExecute();
            }

            if (isPosted)
            {
                // Passing true hides the client tab, so the list opens on the member's own
                // questions, including the one just posted.
                await PushAsync(new MyAndClientRequestsPage { BindingContext = new MyAndClientRequestsViewModel(true) { Navigation = Navigation } });
            }
        }
    }
}

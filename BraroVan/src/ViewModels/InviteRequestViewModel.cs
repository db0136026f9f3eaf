/*
 * Drives the page shown when a session invitation arrives: it turns the incoming
 * SessionRequestObject into display text, acknowledges receipt over the chat connection, and rings
 * until the user answers. The constructor fills the display properties, marks the request open,
 * sends it as JSON behind the "@sessd:" prefix through SendCommandSignalR, and starts the ringing
 * loop. The accept, decline and no-response commands each set the stopPlayingSound flag that ends
 * the loop, write the response into the shared request object, send it, and then navigate. Accept
 * pushes a chat page, and the other two pop the current page. Navigation goes through the
 * application's main page, which these paths cast to MasterDetailPage and RootPage.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Pages.Chat;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class InviteRequestViewModel : BaseViewModel
    {
		public string Name => "Invite Request";

        SessionRequestObject sessionRequestObject;
        public SessionRequestObject SessionRequestObject
        {
            get { return sessionRequestObject; }
            set { sessionRequestObject = value; OnPropertyChanged("SessionRequestObject"); }
        }
        public BraroVan.classes.EventAggregator eventAggregator;

        string sessionChargesDisplay;
        public string SessionChargesDisplay
        {
            get { return sessionChargesDisplay; }
            set { sessionChargesDisplay = value; OnPropertyChanged("SessionChargesDisplay"); }
        }

        string sessionChargeTypeDisplay;
        public string SessionChargeTypeDisplay
        {
            get { return sessionChargeTypeDisplay; }
            set { sessionChargeTypeDisplay = value; OnPropertyChanged("SessionChargeTypeDisplay"); }
        }

        bool isPreDefinedDurationApplicable;
        public bool IsPreDefinedDurationApplicable
        {
            get { return isPreDefinedDurationApplicable; }
            set { isPreDefinedDurationApplicable = value; OnPropertyChanged("IsPreDefinedDurationApplicable"); }
        }

        string requestTypeDisplay;
        public string RequestTypeDisplay
        {
            get { return requestTypeDisplay; }
            set { requestTypeDisplay = value; OnPropertyChanged("RequestTypeDisplay"); }
        }

        /// <summary>
        /// Read by the ringing loop at the start of each round; once true, the remaining rounds
        /// neither play nor wait.
        /// </summary>
        bool stopPlayingSound;
        readonly IAudio _soundService;
        public InviteRequestViewModel(INavigation navigation, SessionRequestObject sessionreqobj) : base(navigation)
        {
            Navigation = navigation;
            // Assigned to the field directly, so no SessionRequestObject change notification is
            // raised during construction.
            sessionRequestObject = sessionreqobj;
            // Maps the charge type to the text shown beside the charge; any other type leaves
            // SessionChargeTypeDisplay null.
            if (sessionRequestObject.SessionChargeType == SessionChargeType.PerMinute)
            {
                SessionChargeTypeDisplay = "per minute";
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PerSession)
            {
                SessionChargeTypeDisplay = "per session";
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PerQuestion_1)
            {
                SessionChargeTypeDisplay = "for 1 question";
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PerQuestion_3)
            {
                SessionChargeTypeDisplay = "for 3 questions";
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PerQuestion_5)
            {
                SessionChargeTypeDisplay = "for 5 questions";
            }

            IsPreDefinedDurationApplicable = false;
            
            // Only per-session charging has a predefined duration to show.
            if (sessionRequestObject.SessionChargeType == SessionChargeType.PerSession)
            {
                IsPreDefinedDurationApplicable = true;
            }

            // A mode other than Chat or Phone leaves RequestTypeDisplay null and Title at its base
            // value.
            if (SessionRequestObject.SessionCommMode == SessionCommMode.Chat)
            {
                RequestTypeDisplay = "Chat";
                Title = "New Chat Request";
            }
            else if (SessionRequestObject.SessionCommMode == SessionCommMode.Phone)
            {
                RequestTypeDisplay = "Phone";
                Title = "New Phone Request";
            }
            sessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.Open;
            sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.ReceivingInvitationFromClient;
            // SendCommandSignalR runs an async void handler, so this send is started but not
            // awaited before the constructor continues.
            SendCommandSignalR.Execute("@sessd:" + Newtonsoft.Json.JsonConvert.SerializeObject(sessionRequestObject));
            _soundService = DependencyService.Get<IAudio>();
            // The Title argument is ignored by the command's lambda; executing it only starts the
            // ringing loop.
            PlaySoundCommandOnXamarin.Execute(Title);
        }

        #region -- Public events

        public event Action StopPlayingSound;
        #endregion

        private Command playSoundCommandOnXamarin;
        public Command PlaySoundCommandOnXamarin
        {
            get => playSoundCommandOnXamarin ??
                   (playSoundCommandOnXamarin = new Command(async () => await ExecutePlaySoundCommandOnXamarin()));
        }

        /// <summary>
        /// Rings at most 10 times. Each round plays "ringin.wav" and then waits 3000 ms, so an
        /// unanswered invite rings for at least about 30 seconds. The flag is checked only before
        /// each round, so a stop request waits for the current clip and its delay to finish.
        /// </summary>
        async Task ExecutePlaySoundCommandOnXamarin()
        {
            for (int i = 0; i < 10; i++)
            {
                if (!stopPlayingSound)
                {
                    await _soundService.PlayWavFile("ringin.wav");
                    await Task.Delay(3000);
                }
            }
        }

        /// <summary>
        /// Called from outside this class when the session ends or closes. It silences the ringing
        /// and pops whichever page is on top of the detail navigation stack.
        /// </summary>
        public async void CloseInviteRequestPageOnReceivingEndOrCloseSession()
        {
            stopPlayingSound = true;
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
        }

        #region -- AcceptRequestCommand --
        Command acceptRequestCommand;
        public Command AcceptRequestCommand => acceptRequestCommand ?? (acceptRequestCommand = new Command<string>(ExecuteAcceptRequestCommand));

        async void ExecuteAcceptRequestCommand(string data)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            AcceptRequestCommand.ChangeCanExecute();
           
            // The flag is set before the try, so ringing stops even if the acceptance fails.
            stopPlayingSound = true;
            try
            {
                SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Accept;
                // The response and action type are written into the same object the constructor
                // sent, and it is sent again; the new ChatViewModel below receives that same
                // object.
                SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.HandShakeConfirmingFromConsultantToClient;
                SendCommandSignalR.Execute("@sessd:" + Newtonsoft.Json.JsonConvert.SerializeObject(SessionRequestObject));
                ((RootPage)Application.Current.MainPage).RemoveChatPagesIfExist();
                // Existing chat pages were removed just before this push, so only the new ChatPage
                // for this request is on the detail stack. The main page must be both a RootPage
                // and a MasterDetailPage for these casts.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ChatPage
                {
                    BindingContext = new ChatViewModel(Navigation, SessionRequestObject) { Navigation = Navigation }
                });
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, and the finally block still removes the invite
                // request pages.
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // Runs on success and on failure, so after an accept attempt the invite page is
                // taken off the stack through RootPage either way.
                IsBusy = false;
                AcceptRequestCommand.ChangeCanExecute();
                ((RootPage)Application.Current.MainPage).RemoveInviteRequestPagesIfExist();
            }
        }
        #endregion

        #region -- DeclineRequestCommand --
        Command declineRequestCommand;
        public Command DeclineRequestCommand => declineRequestCommand ?? (declineRequestCommand = new Command<string>(ExecuteDeclineRequestCommand));

        async void ExecuteDeclineRequestCommand(string data)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            DeclineRequestCommand.ChangeCanExecute();
            
            stopPlayingSound = true;
            try
            {
                // Marks the shared request as rejected before it is sent back.
                SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Reject;
                SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.NoHandShakeFromConsultantToClient_ClientDeclinedTheRequest;
                SendCommandSignalR.Execute("@sessd:" + Newtonsoft.Json.JsonConvert.SerializeObject(SessionRequestObject));

                // Pops the top detail page; errors from sending or popping are swallowed by the
                // catch below.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                DeclineRequestCommand.ChangeCanExecute();
                ((RootPage)Application.Current.MainPage).RemoveInviteRequestPagesIfExist();
            }
        }
        #endregion

        #region -- NoResponseRequestCommand --
        Command noResponseRequestCommand;
        public Command NoResponseRequestCommand => noResponseRequestCommand ?? (noResponseRequestCommand = new Command<string>(ExecuteNoResponseRequestCommand));

        async void ExecuteNoResponseRequestCommand(string data)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            NoResponseRequestCommand.ChangeCanExecute();
           
            stopPlayingSound = true;
            try
            {
                // Unlike accept and decline, this leaves SessionRequestObjectActionType as the
                // constructor set it and sends with the "@invitereq:" prefix instead of "@sessd:".
                SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.No_Response;
                SendCommandSignalR.Execute("@invitereq:" + Newtonsoft.Json.JsonConvert.SerializeObject(SessionRequestObject));
                // The finally block here does not call RemoveInviteRequestPagesIfExist, so this
                // pop is the only step that removes the page.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                DeclineRequestCommand.ChangeCanExecute();
            }
        }
        #endregion
        /// <summary>
        /// Walks the navigation stack of this view model's Navigation and removes each ChatPage,
        /// clearing the chat handlers on SignalRCore.Current once per page removed.
        /// </summary>
        async void RemoveChatViewModelIfExists()
        {
            foreach (var page in this.Navigation.NavigationStack)
            {
                var hasBindingContext = page as ChatPage;
                if (hasBindingContext != null)
                {
                    Navigation.RemovePage(hasBindingContext);
                    SignalRCore.Current.ClearAllChatDelegatesOfTheEventHandler();
                    
                }
            }
        }
        #region -- SendCommandSignalR --
        Command sendCommandSignalR;
        public Command SendCommandSignalR => sendCommandSignalR ?? (sendCommandSignalR = new Command<string>(ExecuteSendCommandSignalR));

        /// <summary>
        /// A new ChatService is created for every send. Because the handler is async void, callers
        /// of Execute continue without waiting for the send or for its error alert.
        /// </summary>
        async void ExecuteSendCommandSignalR(string data)
        {
            SendCommandSignalR.ChangeCanExecute();
            try
            {
                ChatService chatService = new ChatService();
                await chatService.SendDataAsync(data);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            SendCommandSignalR.ChangeCanExecute();
        }
        #endregion

        /// <summary>
        /// Only raises StopPlayingSound for subscribers; the ringing loop in this class is stopped
        /// by the stopPlayingSound field, which this method leaves unchanged.
        /// </summary>
        public void StopSound()
        {
            StopPlayingSound?.Invoke();
        }

    }
}

/*
 * Moves a session request to the chat or call page once billing and connection checks pass, or to
 * the add-funds page when the balance is short. The constructor starts
 * SyncClientAccountForAllTypesCommand. Its finally block starts GetClientCurrentBalanceCommand,
 * whose finally block either redirects to add funds or, if SignalR is connected, calls
 * ProceedToChatPageIfAllSet. These steps share IsBusy, and each clears it before starting the
 * next, because every entry point returns at once while it is set. A phone request with no phone
 * number goes to ConfirmPhoneNoPage instead and skips the chain.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.Pages.Chat;
using System.Collections.ObjectModel;
using BraroVan.Statics;

namespace BraroVan.ViewModels
{
    public class SessionProviderViewModel : BaseViewModel
    {
        #region Constructor
        public SessionProviderViewModel(INavigation navigation, SessionRequestObject sessionRequestObject)
            : base(navigation)
        {
            // Throws only when neither the argument nor the base class supplied a Navigation. An
            // existing Navigation is kept, and the argument fills it only when it is missing.
            if (navigation == null && Navigation == null)
            {
                throw new ArgumentNullException(
                    "navigation", "An instance of INavigation must be passed to the LeadDetailViewModel constructor.");
            }

            if (Navigation == null)
            {
                Navigation = navigation;
            }

            Title = "Processing...";

            SessionRequestObject = sessionRequestObject;
            memberId = App.member.Id;

            // Phone mode needs a phone number, so a null InitiatorPhone or an empty PhoneNo sends
            // the user to confirm one. Messaging requests never take this path.
            bool CheckPhoneNo = false;

            if (SessionRequestObject.SessionCommMode == SessionCommMode.Phone)
            {
                if(SessionRequestObject.InitiatorPhone == null)
                {
                    CheckPhoneNo = true;
                }
                else if(SessionRequestObject.InitiatorPhone.PhoneNo == "")
                {
                    CheckPhoneNo = true;
                }
            }

            if (CheckPhoneNo)
            {
                // The redirect runs on the UI thread after a 50 ms timer, so navigation happens
                // after this constructor has returned. Returning false makes the timer fire only
                // once.
                Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                {
                    RedirectToSelectPhoneNoPage();
                    return false;
                });

                // Returns before _DataService is created and before the sync starts, so none of
                // the billing steps run on this path.
                return;
            }


            _DataService = new DataService();

            try
            {
                // Starts the chain. The handler is async void, so its errors are reported inside
                // it rather than reaching this catch.
                SyncClientAccountForAllTypesCommand.Execute(memberId);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion Constructor

        #region Properties
        public string Name => "Trying to Connect";

        private readonly DataService _DataService;

        private SessionRequestObject sessionRequestObject;

        public SessionRequestObject SessionRequestObject
        {
            get { return sessionRequestObject; }
            set { sessionRequestObject = value; }
        }


        /// <summary>
        /// Balance read by the balance command and used by the validity check. It stays 0 until the
        /// balance call succeeds.
        /// </summary>
        private decimal clientBalanceINR;

        private string memberId;

        private BillingAccountInfo billingAccountInfo;


        private bool isSignalRClientConnected;

        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set
            {
                isSignalRClientConnected = value;
                OnPropertyChanged("IsSignalRClientConnected");
            }
        }


        private bool isRetryButtonVisible;

        public bool IsRetryButtonVisible
        {
            get { return isRetryButtonVisible; }
            set
            {
                isRetryButtonVisible = value;
                OnPropertyChanged("IsRetryButtonVisible");
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// A Fixed session needs at least twice the fee; any other charge type needs at least the
        /// fee. Example: with a fee of 100 and a balance of 150, Fixed fails (150 &lt; 200) while
        /// any other type passes (150 &gt;= 100). A balance exactly at the limit passes in both
        /// cases.
        /// </summary>
        private bool IsSessionInputDataValidToRedirectToChat()
        {
            bool isValueValid = true;

            if (sessionRequestObject.SessionChargeType == SessionChargeType.Fixed)
            {
                if (clientBalanceINR < (sessionRequestObject.SessionFeesINR * 2))
                {
                    isValueValid = false;
                }
            }
            else
            {
                if (clientBalanceINR < sessionRequestObject.SessionFeesINR)
                {
                    isValueValid = false;
                }
            }

            return isValueValid;
        }


        #endregion Methods

        #region Commands

        private Command syncClientAccountForAllTypesCommand;

        // SyncClientAccountForAllTypes command Properties and Methods
        public Command SyncClientAccountForAllTypesCommand
        {
            // Lazily created and reused like the other commands, so ChangeCanExecute always
            // targets the same instance.
            get { return syncClientAccountForAllTypesCommand ?? (syncClientAccountForAllTypesCommand = new Command(ExecuteSyncClientAccountForAllTypesCommand)); }
        }

        private async void ExecuteSyncClientAccountForAllTypesCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            bool blnSyncResult = false;

            SyncClientAccountForAllTypesCommand.ChangeCanExecute();

            try
            {
                BillingAccount ba = new BillingAccount();

                // A member id that is not a valid Int64 throws here and is shown as an error
                // alert. The chain then stops, because blnSyncResult stays false.
                ba.UserId = System.Convert.ToInt64(App.member.Id);

                blnSyncResult = await _DataService.SyncClientAccountForAllTypes(ba);
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // IsBusy must be false before the balance command runs, or that command's IsBusy
                // guard would drop the call.
                IsBusy = false;

                SyncClientAccountForAllTypesCommand.ChangeCanExecute();

                if (blnSyncResult)
                {
                    // Only a true sync result moves on; a false result ends the flow with no
                    // message.
                    GetClientCurrentBalanceCommand.Execute(App.member.Id);
                }
            }
        }




        private Command getClientCurrentBalanceCommand;

        // GetClientCurrentBalance command Properties and Methods
        public Command GetClientCurrentBalanceCommand
        {
            get { return getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Command(ExecuteGetClientCurrentBalanceCommand)); }
        }

        private async void ExecuteGetClientCurrentBalanceCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            bool blnGetClientBalanceResult = false;
            bool AddFundsCase = false;
            bool RedirectToChatPageCase = false;

            GetClientCurrentBalanceCommand.ChangeCanExecute();

            try
            {
                billingAccountInfo = await _DataService.GetCurrentBalance(memberId, FetchBillingInfo.BillingAccount);

                // The balance is kept in three places: this field for the check below, the request
                // object as the balance at session start, and the app-wide App.appObject.
                clientBalanceINR = billingAccountInfo.ClientBalanceINR;

                SessionRequestObject.ClientBalanceINRAtSessionStart = Convert.ToDecimal(billingAccountInfo.ClientBalanceINR);
                App.appObject.ClientBalanceINR = clientBalanceINR;

                blnGetClientBalanceResult = true;

                // With too little balance, only the Fixed and FixedFromContactScript charge types
                // lead to the add-funds page. Other charge types set neither flag, and the flow
                // stops without navigating.
                if (!IsSessionInputDataValidToRedirectToChat())
                {
                    if(SessionRequestObject.SessionChargeType == SessionChargeType.Fixed)
                    {
                        AddFundsCase = true;
                    }
                    else if(SessionRequestObject.SessionChargeType == SessionChargeType.FixedFromContactScript)
                    {
                        AddFundsCase = true;
                    }
                }
                else
                {
                    RedirectToChatPageCase = true;
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;

                GetClientCurrentBalanceCommand.ChangeCanExecute();

                // Each of these three branches opens the add-funds page, so a short balance for
                // Fixed or FixedFromContactScript lands there whatever the mode or the balance.
                if(blnGetClientBalanceResult && AddFundsCase)
                {
                    if (App.appObject.ClientBalanceINR == 0 && SessionRequestObject.SessionCommMode == SessionCommMode.Messaging && SessionRequestObject.SessionChargeType == SessionChargeType.Fixed)
                    {
                        RedirectToAddFundsPage();
                    }
                    else if (App.appObject.ClientBalanceINR > 0 && SessionRequestObject.SessionCommMode == SessionCommMode.Messaging && SessionRequestObject.SessionChargeType == SessionChargeType.Fixed)
                    {
                        RedirectToAddFundsPage();
                    }
                    else
                    {
                        RedirectToAddFundsPage();
                    }
                }
                else if(blnGetClientBalanceResult && RedirectToChatPageCase)
                {
                    // A sufficient balance still needs a live SignalR connection. Without one, the
                    // retry button is shown and a connection check is started without being
                    // awaited.
                    bool blnSignalRConnectedResult = await ReturnIsSignalRConnected();

                    if (blnSignalRConnectedResult)
                    {
                        // IsBusy was cleared above, so the IsBusy guard in
                        // ProceedToChatPageIfAllSet lets this call through.
                        ProceedToChatPageIfAllSet();
                    }
                    else
                    {
                        IsRetryButtonVisible = true;

                        TryToConnectToSignalRIfNotConnected();
                    }
                }
            }
        }


        private Command retryToProceedToChatCommand;

        // RetryToProceedToChat command Properties and Methods
        public Command RetryToProceedToChatCommand
        {
            get { return retryToProceedToChatCommand ?? (retryToProceedToChatCommand = new Command(ExecuteRetryToProceedToChatCommand)); }
        }

        /// <summary>
        /// Does not check IsBusy, so a retry runs even while another step is busy. It hides the
        /// button, then repeats the SignalR check and, if connected, the proceed step; when not
        /// connected it shows the button again.
        /// </summary>
        private async void ExecuteRetryToProceedToChatCommand()
        {
            IsBusy = true;

            RetryToProceedToChatCommand.ChangeCanExecute();

            try
            {
                IsRetryButtonVisible = false;
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;

                RetryToProceedToChatCommand.ChangeCanExecute();

                bool blnSignalRConnectedResult = await ReturnIsSignalRConnected();

                if (blnSignalRConnectedResult)
                {
                    ProceedToChatPageIfAllSet();
                }
                else
                {
                    IsRetryButtonVisible = true;

                    TryToConnectToSignalRIfNotConnected();
                }
            }
        }


        /// <summary>
        /// Hands off to SignalRCore only when App.IsConnected is true. Otherwise nothing happens,
        /// and the retry button is the only way forward.
        /// </summary>
        private async Task TryToConnectToSignalRIfNotConnected()
        {
            if (App.IsConnected)
            {
                SignalRCore.Current.CheckSignalRConnectionStatusOneStep("", "Timer");
            }
        }

        /// <summary>
        /// Mirrors SignalRCore.Current.IsConnected into IsSignalRClientConnected for binding and
        /// returns the same value. Any exception while reading counts as disconnected.
        /// </summary>
        private async Task<bool> ReturnIsSignalRConnected()
        {
            bool blnReturnValue = false;

            try
            {
                if (!SignalRCore.Current.IsConnected)
                {
                    IsSignalRClientConnected = false;
                }
                else
                {
                    IsSignalRClientConnected = true;

                }
            }
            catch (Exception ex)
            {
                IsSignalRClientConnected = false;

            }

            if ((IsSignalRClientConnected))
            {
                blnReturnValue = true;
            }

            return blnReturnValue;
        }






        private Command addChatSessionCommand;

        // AddChatSession command Properties and Methods
        public Command AddChatSessionCommand
        {
            get { return addChatSessionCommand ?? (addChatSessionCommand = new Command(ExecuteAddChatSessionCommand)); }
        }

        /// <summary>
        /// Adds the session and opens the chat page when the service returns a positive numeric
        /// SessionId. Any failure, including a non-numeric id, is swallowed without a message.
        /// </summary>
        private async void ExecuteAddChatSessionCommand()
        {
            IsBusy = true;

            AddChatSessionCommand.ChangeCanExecute();

            try
            {
                SessionRequestObject srReturnObject = new SessionRequestObject();

                srReturnObject = await _DataService.AddChatSession(sessionRequestObject);

                if ((srReturnObject.SessionId != "") && (Convert.ToInt64(srReturnObject.SessionId) > 0))
                {
                    sessionRequestObject.SessionId = srReturnObject.SessionId;

                    RedirectToChatPage();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;

                AddChatSessionCommand.ChangeCanExecute();
            }

        }

        #endregion Commands

        #region Helpers

        /// <summary>
        /// Final step before navigation, run in this order: fetch the allowed free duration, add
        /// the session to get its id, mark the initiator as in session, then take the
        /// invite-request lock for the contact. Any null or unsuccessful reply returns without
        /// navigating or showing anything. Only an exception shows the alert and the retry button.
        /// The finally block clears IsBusy on every path.
        /// </summary>
        private async void ProceedToChatPageIfAllSet()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                SessionRequestObject sroOut = new SessionRequestObject();

                sroOut = await _DataService.GetFreeDurationAllowedForUser(sessionRequestObject);

                if (!(sroOut != null && sroOut.ReturnStatus == ReturnStatus.Successful))
                {
                    return;
                }
                else
                {
                    // The free duration is copied onto the shared request object so that the page
                    // opened below receives it.
                    SessionRequestObject.PreDefinedFreeDuration = sroOut.PreDefinedFreeDuration;
                }


                bool isChatSessionAddedInDB = false;

                SessionRequestObject srReturnObject = new SessionRequestObject();

                srReturnObject = await _DataService.AddChatSession(sessionRequestObject);

                // A null SessionId passes the first test, but Convert.ToInt64(null) gives 0, so it
                // fails the second. A non-numeric id throws FormatException and ends in the catch.
                if ((srReturnObject.SessionId != "") && (Convert.ToInt64(srReturnObject.SessionId) > 0))
                {
                    sessionRequestObject.SessionId = srReturnObject.SessionId;

                    isChatSessionAddedInDB = true;
                }

                if (!isChatSessionAddedInDB)
                {
                    return;
                }


                #region Mark all are in session and invitation request also locked

                // One request carries both updates: the initiator's in-session flag and the
                // contact's temporary invite lock. It is keyed by both user ids and the new
                // session id.
                SessionRequestObject sroInput1 = new SessionRequestObject();

                sroInput1.InitiatorUserId = SessionRequestObject.InitiatorUserId;

                sroInput1.ContactUserId = SessionRequestObject.ContactUserId;

                sroInput1.SessionId = SessionRequestObject.SessionId;

                sroInput1.InitiatorInSessionStatus = true;

                sroInput1.ContactUserInviteReqTempLock = true;

                var update_UserInSessionStatus = await _DataService.UpdateUserInSessionStatus(sroInput1);

                if (update_UserInSessionStatus == null)
                {
                    return;
                }
                else if (update_UserInSessionStatus.ReturnStatus != ReturnStatus.Successful)
                {
                    return;
                }


                var update_UserInviteRequestTempLock = await _DataService.UpdateUserInviteRequestTempLock(sroInput1);

                if (update_UserInviteRequestTempLock == null)
                {
                    return;
                }
                else if (update_UserInviteRequestTempLock.ReturnStatus != ReturnStatus.Successful)
                {
                    return;
                }

                #endregion Mark all are in session and invitation request also locked

                // The comm mode picks the page. For Phone, App.CallToExpertInOneStep chooses
                // CallV1Page over CallPage. Any other mode navigates nowhere.
                if (sessionRequestObject.SessionCommMode == SessionCommMode.Messaging)
                {
                    RedirectToChatPage();
                }
                else if (sessionRequestObject.SessionCommMode == SessionCommMode.Phone)
                {
                    if (App.CallToExpertInOneStep)
                    {
                        RedirectToCallV1Page();
                    }
                    else
                    {
                        RedirectToCallPage();
                    }
                }
            }
            catch (Exception ex)
            {
                string str = ex.Message.ToString();

                IsRetryButtonVisible = true;

                await Application.Current.MainPage.DisplayAlert("Error", str, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The redirect helpers cast MainPage to MasterDetailPage, and this one also casts it to
        /// RootPage, so a main page of another type throws InvalidCastException. The new page's
        /// view model gets this Navigation and the same SessionRequestObject. Afterwards RootPage
        /// is asked to remove the session provider pages.
        /// </summary>
        private async void RedirectToChatPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ChatPage
            {
                BindingContext = new ChatViewModel(Navigation, SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((RootPage)Application.Current.MainPage).RemoveSessionProviderPagesIfExist();
        }

        private async void RedirectToSelectPhoneNoPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.Call.ConfirmPhoneNoPage
            {
                BindingContext = new ConfirmPhoneNoViewModel(Navigation, SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((RootPage)Application.Current.MainPage).RemoveSessionProviderPagesIfExist();
        }

        private async void RedirectToCallPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.Call.CallPage
            {
                BindingContext = new CallViewModel(Navigation, SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((RootPage)Application.Current.MainPage).RemoveSessionProviderPagesIfExist();
        }

        private async void RedirectToCallV1Page()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.Call.CallV1Page
            {
                BindingContext = new CallV1ViewModel(Navigation, SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((RootPage)Application.Current.MainPage).RemoveSessionProviderPagesIfExist();
        }

        /// <summary>
        /// After the push, the page at Count - 2 is the one that was on top before it, and that
        /// page is removed. Example: the stack [Home, Provider] becomes [Home, Provider, AddFunds].
        /// Count is 3, so index 1 removes Provider, leaving [Home, AddFunds].
        /// </summary>
        private async void RedirectToAddFundsPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.AddFundsPage
            {
                BindingContext = new AddFundsViewModel(Navigation, SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 2]);
        }

        /// <summary>
        /// Same push-then-remove pattern as the add-funds redirect. Here the view model is built
        /// from the request object alone.
        /// </summary>
        private async void RedirectToIsFreeSessionAllowedPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.IsFreeSessionAllowedPage
            {
                BindingContext = new IsFreeSessionAllowedViewModel(SessionRequestObject)
                {
                    Navigation = Navigation
                }
            });

            ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 2]);
        }

        #endregion Helpers

        #region Unused Functions
        #region For Future COde - Currently not used



        private Command readContactUserNosCommand;

        // ReadContactUserNos command Properties and Methods
        public Command ReadContactUserNosCommand
        {
            get { return readContactUserNosCommand ?? (readContactUserNosCommand = new Command(ExecuteReadContactUserNosCommand)); }
        }

        private async void ExecuteReadContactUserNosCommand()
        {
            IsBusy = true;

            ReadContactUserNosCommand.ChangeCanExecute();

            try
            {
                // The lookup is keyed by the contact user's id, not the signed-in member's.
                Member member = new Member();
                member.Id = SessionRequestObject.ContactUserId;

                var userPhoneNos = new ObservableCollection<PhoneOb>(await _DataService.ReadUserPhoneNos(member));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;

                ReadContactUserNosCommand.ChangeCanExecute();
            }
        }


        #endregion For Future COde - Currently not used
        #endregion Unused Functions
    }
}

/*
 * Works out whether a session request can start and steers navigation to match. OnViewModelLoad
 * turns on the min-price-range option and runs ReadSessionWithMinPriceRangeAllowedCommand. That
 * command asks the data service whether the initiator may start and derives a minimum wallet
 * balance and duration from the contact's rate. It then either redirects to the add-funds page or,
 * once a balance check passes, hands off to ProceedToChatPageIfAllSet. That method creates the
 * session, updates in-session status and then the invite lock, and opens the chat or call page.
 * All commands share IsBusy as a single-run guard, so follow-up calls are made from finally blocks
 * after it is cleared.
 */
using Plugin.DeviceInfo;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.ViewModels.Base;
using BraroVan.Services;
using BraroVan.Models;
using BraroVan.Views;
using BraroVan.Pages;
using BraroVan.Helpers;
using BraroVan.classes;
using Xamarin.Essentials;
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.Controls;
using BraroVan.Enums;


using BraroVan.Pages.Chat;
using BraroVan.Pages.Call;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// View model for the screen titled "Processing.." while a request is checked; the
    /// SessionRequestObject passed at construction is read and updated by each step and handed to
    /// the next page's view model.
    /// </summary>
    public class IsFreeSessionAllowedViewModel : BaseViewModel
    {
        public string Name => "Trying to Connect";

        /// <summary>
        /// Created fresh in each constructor; every server call below goes through this instance.
        /// </summary>
        private readonly DataService _DataService;
        /// <summary>
        /// Backing field used directly in ProceedToChatPageIfAllSet and through the property
        /// elsewhere; both refer to the same object, so the SessionId written there reaches the
        /// pages opened afterward.
        /// </summary>
        SessionRequestObject sessionRequestObject;
        public SessionRequestObject SessionRequestObject
        {
            get { return sessionRequestObject; }
            set { sessionRequestObject = value; }
        }


        decimal clientBalanceINR;
        string memberId;
        BillingAccountInfo billingAccountInfo;

        bool isSignalRClientConnected;
        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set { isSignalRClientConnected = value; OnPropertyChanged("IsSignalRClientConnected"); }
        }

        MainViewIconVisibility mainViewIconVisibility;
        public MainViewIconVisibility MainViewIconVisibility
        {
            get { return mainViewIconVisibility; }
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        bool isFreeSessionWoFundsAllowed;
        public bool IsFreeSessionWoFundsAllowed
        {
            get { return isFreeSessionWoFundsAllowed; }
            set { isFreeSessionWoFundsAllowed = value; OnPropertyChanged("IsFreeSessionWoFundsAllowed"); }
        }

        bool isFreeSessionWoFundsAllowedWithThisExpert;
        public bool IsFreeSessionWoFundsAllowedWithThisExpert
        {
            get { return isFreeSessionWoFundsAllowedWithThisExpert; }
            set { isFreeSessionWoFundsAllowedWithThisExpert = value; OnPropertyChanged("IsFreeSessionWoFundsAllowedWithThisExpert"); }
        }


        bool isFreeSessionWoFundsOptionOn;
        public bool IsFreeSessionWoFundsOptionOn
        {
            get { return isFreeSessionWoFundsOptionOn; }
            set { isFreeSessionWoFundsOptionOn = value; OnPropertyChanged("IsFreeSessionWoFundsOptionOn"); }
        }


        bool isFreeSessionWMinPriceRangeOptionOn;
        public bool IsFreeSessionWMinPriceRangeOptionOn
        {
            get { return isFreeSessionWMinPriceRangeOptionOn; }
            set { isFreeSessionWMinPriceRangeOptionOn = value; OnPropertyChanged("IsFreeSessionWMinPriceRangeOptionOn"); }
        }

        bool isFreeSessWMinPriceRangeOptionOK;
        public bool IsFreeSessWMinPriceRangeOptionOK
        {
            get { return isFreeSessWMinPriceRangeOptionOK; }
            set { isFreeSessWMinPriceRangeOptionOK = value; OnPropertyChanged("IsFreeSessWMinPriceRangeOptionOK"); }
        }


        bool isFreeSessionWRefundableTokenMoneyOptionOn;
        public bool IsFreeSessionWRefundableTokenMoneyOptionOn
        {
            get { return isFreeSessionWRefundableTokenMoneyOptionOn; }
            set { isFreeSessionWRefundableTokenMoneyOptionOn = value; OnPropertyChanged("IsFreeSessionWRefundableTokenMoneyOptionOn"); }
        }

        bool isFreeSessionWPreauthorizationOptionOn;
        public bool IsFreeSessionWPreauthorizationOptionOn
        {
            get { return isFreeSessionWPreauthorizationOptionOn; }
            set { isFreeSessionWPreauthorizationOptionOn = value; OnPropertyChanged("IsFreeSessionWPreauthorizationOptionOn"); }
        }

        /// <summary>
        /// Set by the min-price-range command from the contact's rate and the server's price range,
        /// and reused as the price of the cart item built by the shopping-cart code.
        /// </summary>
        decimal minWalletBalanceINR;
        public decimal MinWalletBalanceINR
        {
            get { return minWalletBalanceINR; }
            set
            {
                minWalletBalanceINR = value; OnPropertyChanged("MinWalletBalanceINR");
            }
        }

        decimal minWalletBalanceUSD;
        public decimal MinWalletBalanceUSD
        {
            get { return minWalletBalanceUSD; }
            set
            {
                minWalletBalanceUSD = value;
                OnPropertyChanged("MinWalletBalanceUSD");
            }
        }


        short minDurationMinutes;
        public short MinDurationMinutes
        {
            get { return minDurationMinutes; }
            set
            {
                minDurationMinutes = value;
                OnPropertyChanged("MinDurationMinutes");
            }
        }


        /// <summary>
        /// Filled from the server only when an existing balance is accepted for the min-price-range
        /// option; ProceedToChatPageIfAllSet copies it into PreDefinedFreeDuration, turning
        /// negatives into zero.
        /// </summary>
        short freeSecondsLeftWThisExpert;
        public short FreeSecondsLeftWThisExpert
        {
            get { return freeSecondsLeftWThisExpert; }
            set
            {
                freeSecondsLeftWThisExpert = value;
                OnPropertyChanged("FreeSecondsLeftWThisExpert");
            }
        }
       
        
        EventAggregator eventAggregator;
        /// <summary>
        /// Stores the aggregator and icon state, then starts loading at once, so server requests
        /// begin while the view model is still being built.
        /// </summary>
        public IsFreeSessionAllowedViewModel(EventAggregator eventAggregator, MainViewIconVisibility mvm, SessionRequestObject _sessionRequestObject)
            : base()
        {
            this.eventAggregator = eventAggregator;
            MainViewIconVisibility = mvm;
            _DataService = new DataService();
            OnViewModelLoad(_sessionRequestObject);
        }

        /// <summary>
        /// Runs the same load as the other constructor but assigns neither eventAggregator nor
        /// MainViewIconVisibility.
        /// </summary>
        public IsFreeSessionAllowedViewModel(SessionRequestObject _sessionRequestObject)
            : base()
        {
            _DataService = new DataService();
            OnViewModelLoad(_sessionRequestObject);
        }

        /// <summary>
        /// Sets the option flags and picks the check to run. The min-price-range flag is set true
        /// just before it is tested, so the ReadFreeSessionWoFundsAllowed branch is not reached
        /// from here. A non-zero ClientBalanceINR makes the command send that balance and later
        /// choose between starting the session and adding funds. A zero balance only computes the
        /// minimums.
        /// </summary>
        public void OnViewModelLoad(SessionRequestObject _sessionRequestObject)
        {
            this.Title = "Processing..";

            // Stored before the checks start because each command reads it.
            SessionRequestObject = _sessionRequestObject;

            IsFreeSessionWMinPriceRangeOptionOn = true;
            IsFreeSessionWoFundsOptionOn = false;
            IsFreeSessionWRefundableTokenMoneyOptionOn = false;
            IsFreeSessionWPreauthorizationOptionOn = true;

            if (IsFreeSessionWMinPriceRangeOptionOn)
            {
                bool CheckIfExistingClientBalanceForMinPriceRangeOption = false;
                if (App.appObject.ClientBalanceINR == 0)
                {
                    ReadSessionWithMinPriceRangeAllowed(CheckIfExistingClientBalanceForMinPriceRangeOption);
                }
                else
                {
                    CheckIfExistingClientBalanceForMinPriceRangeOption = true;
                    ReadSessionWithMinPriceRangeAllowed(CheckIfExistingClientBalanceForMinPriceRangeOption);
                }
            }
            else if (IsFreeSessionWoFundsOptionOn)
            {
                ReadFreeSessionWoFundsAllowed();
            }
        }

        /// <summary>
        /// Runs the command through Execute; its async void handler returns to this caller at its
        /// first await, so the load does not wait for the server reply.
        /// </summary>
        async Task ReadSessionWithMinPriceRangeAllowed(bool CheckIfExistingClientBalanceForMinPriceRangeOption)
        {
            ReadSessionWithMinPriceRangeAllowedCommand.Execute(CheckIfExistingClientBalanceForMinPriceRangeOption);
        }

        async Task ReadFreeSessionWoFundsAllowed()
        {
            ReadFreeSessionWoFundsAllowedCommand.Execute(null);
        }
        
        #region ReadFreeSessionWoFundsAllowedCommand
        Command readFreeSessionWoFundsAllowedCommand;
        /// <summary>
        /// Created lazily on first access and then reused, so the ChangeCanExecute calls act on the
        /// same instance bound to the view.
        /// </summary>
        public Command ReadFreeSessionWoFundsAllowedCommand => readFreeSessionWoFundsAllowedCommand ??
           (readFreeSessionWoFundsAllowedCommand = new Command(ExecuteReadFreeSessionWoFundsAllowedCommand));

        /// <summary>
        /// Asks the server whether the request qualifies, stores both flags from FreeSessionWoFunds
        /// and redirects to add funds unless both are true; when both are true it stays on this
        /// page. The title change sits in finally and depends only on IsFreeSessionWoFundsAllowed.
        /// </summary>
        async void ExecuteReadFreeSessionWoFundsAllowedCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // Raises CanExecuteChanged so bound controls re-query; the Command has no predicate,
            // so it stays executable and the IsBusy check above is what blocks re-entry.
            ReadFreeSessionWoFundsAllowedCommand.ChangeCanExecute();

            try
            {
                SessionRequestObject _sessionRequestObject = await _DataService.ReadFreeSessionWoFundsAllowed(SessionRequestObject);
                // A null reply leaves the flags as they were and causes no navigation.
                if (_sessionRequestObject != null)
                {
                    IsFreeSessionWoFundsAllowed = _sessionRequestObject.FreeSessionWoFunds.IsFreeSessionWoFundsAllowed;
                    IsFreeSessionWoFundsAllowedWithThisExpert = _sessionRequestObject.FreeSessionWoFunds.IsFreeSessionWoFundsAllowedWithThisExpert;
                    if (IsFreeSessionWoFundsAllowed && IsFreeSessionWoFundsAllowedWithThisExpert)
                    { 
                    }
                    else
                    {
                        RedirectToAddFundsPage();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
                ReadFreeSessionWoFundsAllowedCommand.ChangeCanExecute();

                if (IsFreeSessionWoFundsAllowed)
                {
                    this.Title = "Trial Chat Session";
                }
            }
        }
        #endregion ReadFreeSessionWoFundsAllowedCommand
        
        #region InitiateFreeChatWoFundsCommand
        Command initiateFreeChatWoFundsCommand;
        public Command InitiateFreeChatWoFundsCommand => initiateFreeChatWoFundsCommand ??
           (initiateFreeChatWoFundsCommand = new Command(ExecuteInitiateFreeChatWoFundsCommand));

        /// <summary>
        /// Does no work of its own. It clears IsBusy before calling ProceedToChatPageIfAllSet,
        /// which would otherwise return at once on its own IsBusy check.
        /// </summary>
        async void ExecuteInitiateFreeChatWoFundsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            InitiateFreeChatWoFundsCommand.ChangeCanExecute();
            try
            {

            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
                InitiateFreeChatWoFundsCommand.ChangeCanExecute();

                ProceedToChatPageIfAllSet();
            }
        }
        #endregion InitiateFreeChatWoFundsCommand


        #region InitiateAddFundsCommand
        Command initiateAddFundsCommand;
        public Command InitiateAddFundsCommand => initiateAddFundsCommand ??
           (initiateAddFundsCommand = new Command(ExecuteInitiateAddFundsCommand));

        /// <summary>
        /// Goes straight to the add-funds page once the busy guard is released in finally.
        /// </summary>
        async void ExecuteInitiateAddFundsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            InitiateAddFundsCommand.ChangeCanExecute();
            try
            {

            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
                InitiateAddFundsCommand.ChangeCanExecute();

                RedirectToAddFundsPage();
            }
        }
        /// <summary>
        /// Pushes the add-funds page onto the detail stack, then removes the entry just below it,
        /// which was on top before the push. For a stack Home, Expert, This, pushing AddFunds gives
        /// a count of four, and index 4 - 2 = 2 removes This, so going back skips this screen. The
        /// removal runs after the awaited push, so the count includes the new page.
        /// </summary>
        async void RedirectToAddFundsPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new AddFundsPage()
            {
                BindingContext = new AddFundsViewModel(this.Navigation, SessionRequestObject)
                {
                    Navigation = this.Navigation
                }
            }
            );
            ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 2]);

        }

        #endregion InitiateAddFundsCommand



        /// <summary>
        /// Creates the session on the server and opens the chat or call page. The session counts as
        /// created only when the returned SessionId is non-empty and parses to a positive number.
        /// Convert.ToInt64 throws on a non-numeric id, and that or any other exception shows the
        /// error alert. The status update and the invite lock must each return Success before the
        /// next step runs; any other result ends here with no page change.
        /// </summary>
        async void ProceedToChatPageIfAllSet()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {   

                // This is very important. 
                // This defines whether to deduce Message Cost / "per-minute" Session Rates or not
                if (FreeSecondsLeftWThisExpert >= 0)
                {
                    // Example: 90 seconds left gives a free duration of 90; -5 takes the else
                    // branch and becomes 0, so a negative count is never sent.
                    SessionRequestObject.PreDefinedFreeDuration = Convert.ToInt32(FreeSecondsLeftWThisExpert);
                }
                else
                {
                    SessionRequestObject.PreDefinedFreeDuration = 0;
                }


                bool isChatSessionAddedInDB = false;
                var ChatSessionAddedResponse = new SessionRequestObject();
                ChatSessionAddedResponse = await _DataService.AddChatSession(sessionRequestObject);
                if (ChatSessionAddedResponse.SessionId != "" && Convert.ToInt64(ChatSessionAddedResponse.SessionId) > 0)
                {
                    sessionRequestObject.SessionId = ChatSessionAddedResponse.SessionId;

                    isChatSessionAddedInDB = true;
                }

                if (isChatSessionAddedInDB)
                {
                    // A fresh object is sent to both update calls instead of the full request. It
                    // carries only the two user ids, the new SessionId and the two flags.
                    var reqObject = new SessionRequestObject();
                    reqObject.InitiatorUserId = SessionRequestObject.InitiatorUserId;
                    reqObject.ContactUserId = SessionRequestObject.ContactUserId;
                    reqObject.SessionId = SessionRequestObject.SessionId;
                    reqObject.InitiatorInSessionStatus = true;
                    reqObject.ContactUserInviteReqTempLock = true;

                    GenObj objGenObj = new GenObj();

                    // In-session status is updated first; the invite lock is attempted only after
                    // that call succeeds.
                    objGenObj = await _DataService.UpdateUserInSessionStatus(reqObject);
                    if (objGenObj != null && objGenObj.ReturnStatus == ReturnStatus.Success)
                    {
                        GenObj objGenObjLock2 = new GenObj();

                        objGenObjLock2 = await _DataService.UpdateUserInviteRequestTempLock(reqObject);
                        if (objGenObjLock2 != null && objGenObjLock2.ReturnStatus == ReturnStatus.Success)
                        {
                            // Modes other than Chat and AudioCall pass every check but open no
                            // page.
                            if (sessionRequestObject.SessionCommMode == SessionCommMode.Chat)
                            {
                                RedirectToChatPage();
                            }
                            else if (sessionRequestObject.SessionCommMode == SessionCommMode.AudioCall)
                            {
                                RedirectToCallPage();
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                string strErrorMsgDetail = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to start the session. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// Uses the same push-then-remove steps as RedirectToAddFundsPage, so the chat page takes
        /// this screen's place in the back stack.
        /// </summary>
        async void RedirectToChatPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new BraroVan.Pages.Chat.ChatPage()
            {
                BindingContext = new ChatViewModel(this.Navigation, SessionRequestObject)
                {
                    Navigation = this.Navigation
                }
            }
            );
            ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 2]);

        }

        /// <summary>
        /// After the push, cleanup of earlier pages is left to
        /// RootPage.RemoveSessionProviderPagesIfExist instead of removing the entry at Count - 2;
        /// the cast needs MainPage to be a RootPage as well as a MasterDetailPage.
        /// </summary>
        async void RedirectToCallPage()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new CallPage()
            {
                BindingContext = new CallViewModel(this.Navigation, SessionRequestObject)
                {
                    Navigation = this.Navigation
                }
            }
            );
            ((RootPage)Application.Current.MainPage).RemoveSessionProviderPagesIfExist();

        }


        #region ReadSessionWithMinPriceRangeAllowedCommand
        Command readSessionWithMinPriceRangeAllowedCommand;
        /// <summary>
        /// Built as Command&lt;bool&gt;, so the bool given to Execute reaches the handler as the
        /// check flag.
        /// </summary>
        public Command ReadSessionWithMinPriceRangeAllowedCommand => readSessionWithMinPriceRangeAllowedCommand ??
           (readSessionWithMinPriceRangeAllowedCommand = new Command<bool>(ExecuteReadSessionWithMinPriceRangeAllowedCommand));

        /// <summary>
        /// Asks the server whether a min-price-range session is allowed and derives
        /// MinDurationMinutes and the minimum wallet balance in both currencies, treating the
        /// contact's rate as a price per minute. With the check flag set, the server's answer about
        /// the existing balance decides between starting the session and going to add funds.
        /// Without it, only IsFreeSessWMinPriceRangeOptionOK is set and there is no navigation. A
        /// refusal always goes to add funds.
        /// </summary>
        async void ExecuteReadSessionWithMinPriceRangeAllowedCommand(bool CheckIfExistingClientBalanceForMinPriceRangeOption)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            ReadSessionWithMinPriceRangeAllowedCommand.ChangeCanExecute();

            // Set only on the accepted-balance path and read in finally, so
            // ProceedToChatPageIfAllSet runs after IsBusy is cleared.
            bool IsReqdToProceedToChatPage = false;

            try
            {
                var newPayObject = new obSessionAllowed();
                // If the id does not parse, UserId keeps its initial value. When UserId is 0,
                // including an id of "0", the method returns, and finally still clears IsBusy
                // without navigating.
                if (long.TryParse(SessionRequestObject.InitiatorUserId, out long uid))
                {
                    newPayObject.UserId = Convert.ToInt64(SessionRequestObject.InitiatorUserId);
                }

                if (newPayObject.UserId == 0)
                {
                    return;
                }

                // The balance is sent only when it is non-zero, as decided in OnViewModelLoad, so
                // the reply's IsExistingBalanceForMinPriceRangeOption is acted on below only in
                // that case.
                if (CheckIfExistingClientBalanceForMinPriceRangeOption)
                {
                    newPayObject.ClientExistingBalance = App.appObject.ClientBalanceINR;
                    // Future Provision
                    newPayObject.SessionOfferType = SessionOfferType.Unknown;
                }



                obSessionAllowed objBillingObject = await _DataService.ReadSessionWithMinPriceRangeAllowed(newPayObject);
                if (objBillingObject.IsSessionWMinPriceRangeAllowed)
                {
                    decimal DisplayExpertRate = SessionRequestObject.SessionFeesINR;
                    decimal DisplayExpertRateUSD = SessionRequestObject.SessionFeesUSD;

                    // A rate above MinPriceRangeToINR needs one minute at the rate. Below
                    // MinPriceRangeFromINR, the duration is rounded up to whole minutes that reach
                    // the lower bound. With a rate of 30 and a bound of 100, 100 % 30 = 10, so
                    // truncate(3.33) + 1 = 4 minutes and a balance of 120. A rate of 25 divides
                    // exactly, giving 4 minutes and a balance of 100. A rate between the bounds
                    // needs one minute. A rate equal to the lower bound matches no branch and
                    // keeps the earlier values.
                    if (SessionRequestObject.ContactPrimaryCurrency == "INR")
                    {
                        if (DisplayExpertRate > objBillingObject.MinPriceRangeToINR)
                        {
                            MinWalletBalanceINR = DisplayExpertRate;
                            MinDurationMinutes = 1;
                        }
                        else
                        {
                            if (DisplayExpertRate < objBillingObject.MinPriceRangeFromINR)
                            {
                                if (objBillingObject.MinPriceRangeFromINR % DisplayExpertRate > 0)
                                {
                                    MinDurationMinutes = Convert.ToInt16(Math.Truncate(objBillingObject.MinPriceRangeFromINR / DisplayExpertRate));
                                    MinDurationMinutes += 1;
                                    // Calculate Min Wallet Balance to initiate a chat
                                    MinWalletBalanceINR = DisplayExpertRate * MinDurationMinutes;
                                }
                                else
                                {
                                    // The quotient is exact on this branch, so Convert.ToInt16 has
                                    // nothing to round.
                                    MinDurationMinutes = Convert.ToInt16(objBillingObject.MinPriceRangeFromINR / DisplayExpertRate);
                                    MinWalletBalanceINR = objBillingObject.MinPriceRangeFromINR;
                                }
                            }
                            else if (DisplayExpertRate > objBillingObject.MinPriceRangeFromINR)
                            {
                                MinWalletBalanceINR = DisplayExpertRate;
                                MinDurationMinutes = 1;
                            }
                        }

                        // The USD figure is derived from the INR minimum using the session's
                        // exchange rate and App.appObject.DollarLoad; the USD block below does the
                        // reverse with the app-wide exchange rate.
                        ExpertFunctions exp = new ExpertFunctions();
                        MinWalletBalanceUSD = exp.ReturnExpertDisplayPriceUSD(MinWalletBalanceINR,
                            SessionRequestObject.ExchangeRateUSDToINRSingle, App.appObject.DollarLoad, "INR");

                    }

                    // Applies the same rules in USD against the USD bounds. A currency other than
                    // INR or USD runs neither block and leaves both minimums as they were.
                    if (SessionRequestObject.ContactPrimaryCurrency == "USD")
                    {
                        if (DisplayExpertRateUSD > objBillingObject.MinPriceRangeToUSD)
                        {
                            MinWalletBalanceUSD = DisplayExpertRateUSD;
                            MinDurationMinutes = 1;
                        }
                        else
                        {
                            if (DisplayExpertRateUSD < objBillingObject.MinPriceRangeFromUSD)
                            {
                                if (objBillingObject.MinPriceRangeFromUSD % DisplayExpertRateUSD > 0)
                                {
                                    MinDurationMinutes = Convert.ToInt16(Math.Truncate(objBillingObject.MinPriceRangeFromUSD / DisplayExpertRateUSD));
                                    MinDurationMinutes += 1;
                                    // Calculate Min Wallet Balance to initiate a chat
                                    MinWalletBalanceUSD = DisplayExpertRateUSD * MinDurationMinutes;
                                }
                                else
                                {
                                    MinDurationMinutes = Convert.ToInt16(objBillingObject.MinPriceRangeFromUSD / DisplayExpertRateUSD);
                                    MinWalletBalanceUSD = objBillingObject.MinPriceRangeFromUSD;
                                }
                            }
                            else if (DisplayExpertRateUSD > objBillingObject.MinPriceRangeFromUSD)
                            {
                                MinWalletBalanceUSD = DisplayExpertRateUSD;
                                MinDurationMinutes = 1;
                            }
                        }

                        ExpertFunctions exp = new ExpertFunctions();
                        MinWalletBalanceINR = exp.ReturnExpertDisplayPriceINR(MinWalletBalanceUSD, App.appObject.ExchangeRateUSDToINRSingle, App.appObject.DollarLoad, "USD");
                    }

                    // With the check flag set, an accepted existing balance stores the free
                    // seconds and leaves the session start to finally; otherwise the user is sent
                    // to add funds.
                    if (CheckIfExistingClientBalanceForMinPriceRangeOption)
                    {
                        if (objBillingObject.IsExistingBalanceForMinPriceRangeOption)
                        {
                            FreeSecondsLeftWThisExpert = objBillingObject.FreeSecondsLeftWThisExpert;

                            IsReqdToProceedToChatPage = true;
                        }
                        else
                        {
                            RedirectToAddFundsPage();
                        }
                    }
                    else
                    {
                        // With no balance to check, the minimums stay in the bound properties and
                        // this flag is raised; there is no page change.
                        IsFreeSessWMinPriceRangeOptionOK = true;
                    }
                }
                else
                {
                    RedirectToAddFundsPage();
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
                ReadSessionWithMinPriceRangeAllowedCommand.ChangeCanExecute();
                if (IsReqdToProceedToChatPage)
                {
                    ProceedToChatPageIfAllSet();
                }
            }
        }
        #endregion ReadSessionWithMinPriceRangeAllowedCommand




        #region AddShoppingCartItemCommand
        Command addShoppingCartItemCommand;
        public Command AddShoppingCartItemCommand => addShoppingCartItemCommand ??
           (addShoppingCartItemCommand = new Command(ExecuteAddShoppingCartItemCommand));

        /// <summary>
        /// Adds one cart item priced at the current minimum wallet balance. When the server returns
        /// a non-empty Id, it opens the pay-mode page with the totals. Price, offer price and total
        /// all equal the minimum because the quantity is 1. WorkingCurrency follows
        /// ContactPrimaryCurrency and falls back to Unknown for any other value.
        /// </summary>
        async void ExecuteAddShoppingCartItemCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            AddShoppingCartItemCommand.ChangeCanExecute();

            try
            {
                obShoppingCart newShoppingCart = new obShoppingCart();

                newShoppingCart.UserId = App.member.Id;
                newShoppingCart.ItemId = "1";
                newShoppingCart.ItemIdType = ShoppingCartItemIdType.Unknown;

                newShoppingCart.RefId = SessionRequestObject.RefId;
                newShoppingCart.RefIdType = SessionRequestObject.RefIdType;

                // (Session) Service Packages will have weight of 0
                newShoppingCart.Weight = 0;
                newShoppingCart.Quantity = 1;
                newShoppingCart.ExchangeRateUSDToINRSingle = App.appObject.ExchangeRateUSDToINRSingle;
                newShoppingCart.PriceINR = MinWalletBalanceINR;
                newShoppingCart.PriceUSD = MinWalletBalanceUSD;
                newShoppingCart.OfferPriceINR = MinWalletBalanceINR;
                newShoppingCart.OfferPriceUSD = MinWalletBalanceUSD;
                newShoppingCart.TotalPriceINR = MinWalletBalanceINR * 1;
                newShoppingCart.TotalPriceUSD = MinWalletBalanceUSD * 1;
                if (SessionRequestObject.ContactPrimaryCurrency == "INR")
                {
                    newShoppingCart.WorkingCurrency = Models.Currency.INR;
                }
                else if (SessionRequestObject.ContactPrimaryCurrency == "USD")
                {
                    newShoppingCart.WorkingCurrency = Models.Currency.USD;
                }
                else
                {
                    newShoppingCart.WorkingCurrency = Models.Currency.Unknown;
                }

                newShoppingCart.SessionOfferType = SessionOfferType.Unknown;

                obShoppingCart obShoppingCart = await _DataService.AddCartItem(newShoppingCart);

                // A null reply, a null Id and an empty Id all leave the user on this page.
                if (obShoppingCart != null && obShoppingCart.Id != null && obShoppingCart.Id != "")
                {
                    RedirectToPayModePage(obShoppingCart, newShoppingCart.TotalPriceINR, newShoppingCart.TotalPriceUSD);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
                AddShoppingCartItemCommand.ChangeCanExecute();
            }
        }



        /// <summary>
        /// Navigates only when Statics.AppObject.UseNewPayModePage is true and otherwise does
        /// nothing. Unlike the other redirects, it leaves this page in the back stack.
        /// </summary>
        async void RedirectToPayModePage(obShoppingCart sc, decimal FundsTobeProcessedINR, decimal FundsTobeProcessedUSD)
        {
            
                if (Statics.AppObject.UseNewPayModePage == true)
                {
                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new BraroVan.Pages.Billing.PayModeV1Page()
                    {
                        BindingContext = new PayModeV1ViewModel(sc, null, null, FundsTobeProcessedINR, FundsTobeProcessedUSD, "")
                        {
                            Navigation = this.Navigation
                        }
                    }
                    );
                }
        }

        /// <summary>
        /// Builds the same priced item as the cart command, without setting WorkingCurrency or
        /// SessionOfferType, and returns the data service's reply; any exception is rethrown to the
        /// caller.
        /// </summary>
        private async Task<obShoppingCart> CreateShoppingCartInDB()
        {
            try
            {
                obShoppingCart tempShoppingCartItem = new obShoppingCart();

                var newShoppingCart = new clsShoppingCart();

                tempShoppingCartItem.UserId = App.member.Id;
                tempShoppingCartItem.ItemId = "1";
                tempShoppingCartItem.ItemIdType = ShoppingCartItemIdType.Unknown;

                tempShoppingCartItem.RefId = SessionRequestObject.RefId;
                tempShoppingCartItem.RefIdType = SessionRequestObject.RefIdType;

                // (Session) Service Packages will have weight of 0
                tempShoppingCartItem.Weight = 0;
                tempShoppingCartItem.Quantity = 1;
                tempShoppingCartItem.ExchangeRateUSDToINRSingle = App.appObject.ExchangeRateUSDToINRSingle;
                tempShoppingCartItem.PriceINR = MinWalletBalanceINR;
                tempShoppingCartItem.PriceUSD = MinWalletBalanceUSD;
                tempShoppingCartItem.OfferPriceINR = MinWalletBalanceINR;
                tempShoppingCartItem.OfferPriceUSD = MinWalletBalanceUSD;
                tempShoppingCartItem.TotalPriceINR = MinWalletBalanceINR * 1;
                tempShoppingCartItem.TotalPriceUSD = MinWalletBalanceUSD * 1;



                return await _DataService.AddCartItem(tempShoppingCartItem);

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }


        #endregion AddShoppingCartItemCommand

    }
}

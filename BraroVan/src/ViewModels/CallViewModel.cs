/*
 * Runs one phone session screen for either party, deciding the role by comparing App.member.Id
 * with the session's initiator (the client) and contact (the expert). A one-second Device timer
 * bumps Duration and calls DoThisOnTimerMove. That method derives free, paid and total seconds
 * from Duration minus the tick on which the expert joined or was hired, then runs the hire, end,
 * extension-popup and close checks in a fixed order. Hub strings arriving through SignalRCore
 * become SessionRequestObject updates that set the shared IsExpertJoined, IsExpertHired,
 * IsSessionEnded and IsSessionClosed flags those checks read. Ending flows from EndChat to
 * CloseSession, which bills, and then to ClosePage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using BraroVan.Services;
using BraroVan.Helpers;
using Xamarin.Essentials;
using Newtonsoft.Json;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using BraroVan.DataServices;
using BraroVan.Statics;
using BraroVan.Enums;
using BraroVan.Pages.CustomControl;
using BraroVan.Pages.Billing;
using System.Security.Cryptography;
using Xamarin.Forms.Xaml;
using Plugin.DeviceInfo;

namespace BraroVan.ViewModels
{
    public class CallViewModel : BaseViewModel
    {
        #region declarations
        /// <summary>
        /// Signature for a handler that scrolls the chat list to its last item; raised through
        /// GoToLastItemEvent.
        /// </summary>
        public delegate void GoToLastItem();
        /// <summary>
        /// Signature for a handler that enables or disables the message box, optionally clearing
        /// its text.
        /// </summary>
        public delegate void EnableTextBoxMessage(bool doenable, bool clearmessage);
        public string Name { get => "Chat Screen"; }
        /// <summary>
        /// Cap on how many extension popups the expert may be shown. Together with
        /// ExtensionAllowedInSecs it also bounds the total extension: with 2 steps of 300 seconds
        /// the extension closes at 600 seconds.
        /// </summary>
        private byte extensionAllowedNoOfTimes = 2;
        /// <summary>
        /// Length of one extension step in seconds. The constructor overwrites this default with 50
        /// or 300, depending on which web API endpoint the app targets.
        /// </summary>
        private int extensionAllowedInSecs = 180;
        public ChatMsg newChatMsg;
        private string otherPersonScreenName = "";
        private string otherPersonImageUrl = "";
        /// <summary>
        /// The session state shared by every handler and tick check. It is serialized whole into
        /// most outgoing hub messages, so any flag or action type set on it travels to the other
        /// party with the next send.
        /// </summary>
        private SessionRequestObject sessionRequestObject;

        private ObservableCollection<ChatMsg> chatmsgs;
        private BraroVan.classes.EventAggregator eventAggregator;
        private string inviteRequestStatusDisplay;
        private string sessionStatusDisplay;

        /// <summary>
        /// Wall-clock time of the last counted tick; a new second is counted only when more than
        /// one second has passed since this moment.
        /// </summary>
        DateTime _startDate;
        /// <summary>
        /// Number of seconds counted so far; it is copied into Duration on each counted tick.
        /// </summary>
        int _secondDuration;
        private int duration;
        private string freeTimeDisplay;
        private string paidTimeDisplay;
        private string totalSessionDurationDisplay;

        private bool isTotalSessionDurationVisible;
        private bool isFreeDurationVisible;
        private bool isPaidDurationVisible;
        private bool freeTimeDisplayVisible;
        private bool paidTimeDisplayVisible;

        /// <summary>
        /// Kept in the object but read by none of the methods shown here.
        /// </summary>
        private bool inviteRequestNotReceivedConcluded;
        private int expertEnteredOnDuration;
        private bool isSendingChatMessage;

        /// <summary>
        /// Holds the tick on which hiring was sent and the tick on which the hire was confirmed; a
        /// value of 0 in either field means "not yet".
        /// </summary>
        public LocalHiringObject localHiringObject;
        /// <summary>
        /// Holds the tick on which the paid-time end request was sent, used as a retry latch by
        /// EndChatAsTimerMoves.
        /// </summary>
        public LocalEndingObject localEndingObject;

        private int sessionEndedOnDuration;

        /// <summary>
        /// Seconds of free time used, clamped to PreDefinedFreeDuration on each tick.
        /// </summary>
        private int freeDuration;
        /// <summary>
        /// Seconds of paid time since the hire was confirmed; compared against PaidDurationAllowed
        /// to end the session.
        /// </summary>
        public int paidDuration;
        public int totalSessionDuration;
        /// <summary>
        /// Paid seconds the client's balance covers. A value of 0 turns off the automatic paid-time
        /// end and, for sessions paid after the free time, lets the expert's extension popup
        /// appear.
        /// </summary>
        public int paidDurationAllowed;

        private bool isEndChatByTimeElapsed;
        private bool isEndChatByOtherUser;
        private bool isEndChatByButtonClick;
        private bool isChatEnded;

        private bool isExtendDurationPopUpVisibile;
        private bool isRedeemPopUpVisible;

        private bool isExtensionProcessing;
        private bool isDoNotExtendProcessing;
        private bool isRedeemFreeDurationProcessing;
        private bool isDoNotRedeemFreeDurationProcessing;
        private bool isEndingSession;
        private bool isClosingSession;

        /// <summary>
        /// Extension counters exposed as properties. None of the methods shown here read or change
        /// them.
        /// </summary>
        public int initiatedExtensionSecs;
        public int currentExtensionSecs;
        public int totalExtensionSecs;

        /// <summary>
        /// Tick on which a free-time extension started. A value of 0 means no extension is running;
        /// the paid-time counter advances only while this is 0.
        /// </summary>
        public int freeTimeExtendedOnDuration;
        /// <summary>
        /// Seconds elapsed in the running free-time extension, recomputed each tick from
        /// FreeTimeExtendedOnDuration.
        /// </summary>
        public int freeTimeExtendedDuration;
        private string extensionTimeDisplay;
        private bool isExtensionTimeVisibile;

        private byte endSessionClicksNo;
        /// <summary>
        /// How many extension popups have been shown so far. It is compared with
        /// ExtensionAllowedNoOfTimes to stop further popups, and it is used to space them one step
        /// apart.
        /// </summary>
        private byte extensionPoppedUpNoOfTimes;
        private byte redemptionPoppedUpNoOfTimes;

        /// <summary>
        /// Tick on which the current extension popup opened; the popup times out 30 ticks later.
        /// </summary>
        private int extendDurationPopUpVisibleOnDuration;
        private int closingSessionOnDuration;
        /// <summary>
        /// Incremented on each CloseSession attempt that gets past the in-flight guard.
        /// </summary>
        private int closingSessionTries;

        /// <summary>
        /// Once true, every tick calls CloseSession again until the session is marked closed, so a
        /// failed close is retried.
        /// </summary>
        private bool isSessionCloseInitiatedForOnce;

        /// <summary>
        /// When true, a finished close, whether done locally or reported by the other party,
        /// navigates away through ClosePage.
        /// </summary>
        private bool shouldCloseScreen;

        private bool isInviteRequestRespCompleted;

        /// <summary>
        /// Last value returned by generateUniqueNumber, used to keep its results strictly
        /// increasing.
        /// </summary>
        public long uniqueNumberprevious = 0;

        private readonly IDataService _DataService;
        private readonly IDataServiceSession _DataServiceSession;

        private bool isInviteRequestAccepted;
        private bool isPhoneCallInitiated;
        private string phoneCallToExpertStatusDisplay;
        private string phoneCallToClientStatusDisplay;
        private readonly IAudio _soundService;

        /// <summary>
        /// Set when the screen is closing; the timer callback then returns false, which makes
        /// Device.StartTimer stop repeating.
        /// </summary>
        protected bool stopTimer;

        private bool isIconCloseVisible;

        #endregion

        #region events
        /// <summary>
        /// Raised by the view to scroll the chat list; none of the methods shown here raise it.
        /// </summary>
        public event GoToLastItem GoToLastItemEvent;
        public event EnableTextBoxMessage EnableTextBoxMessageEvent;
        /// <summary>
        /// Notifies the view of a click on the top bar's close button; none of the methods shown
        /// here raise it.
        /// </summary>
        public event Action OnTopPageBarCloseButtonClicked;
        #endregion

        #region constructor
        /// <summary>
        /// Sets up the session for the current member's role, starts the invite for the client,
        /// subscribes to hub call data and starts the one-second timer. The timer is started last,
        /// so the first tick already sees a fully prepared SessionRequestObject.
        /// </summary>
        public CallViewModel(INavigation navigation, SessionRequestObject sessionreqobj) : base(navigation)
        {
            this.Navigation = navigation;

            this.Title = "Phone Call";
            IsIconCloseVisible = true;

            // Both data services are created directly here rather than injected, so every instance
            // talks to the same concrete service classes.
            _DataService = new DataService();
            _DataServiceSession = new DataServiceSession();
            //for testing
            if (Statics.AppObject._UseWebApiUrl == UseWebApiUrl.Local || Statics.AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
            {
                // Against local endpoints each extension step is 50 seconds, otherwise 300. With
                // two steps, the extension ends after 100 or 600 extended seconds.
                this.ExtensionAllowedInSecs = 50;
            }
            else
            {
                this.ExtensionAllowedInSecs = 300;
            }
            _soundService = DependencyService.Get<IAudio>();
            this.SessionRequestObject = sessionreqobj;

            // The initiator is the client and computes its paid allowance from its balance.
            // Everyone else copies the allowance that the client's side already wrote into the
            // session object.
            if (sessionRequestObject.InitiatorUserId == App.member.Id)
            {
                SetPaidDurationAllowed();
            }
            else
            {
                SetPaidDurationAllowedForExpert();
                // Opening this screen on the expert side means the expert has joined, so the
                // free-time branch of DoThisOnTimerMove can run from the first tick.
                this.SessionRequestObject.IsExpertJoined = true;
            }

            this.localHiringObject = new LocalHiringObject();
            // Zero marks "not hired yet". HandleExpertHired fills this in only while it is still
            // 0, so the first hire confirmation wins.
            this.localHiringObject.ExpertHiredOnDuration = 0;

            this.localEndingObject = new LocalEndingObject();
            // Zero means the expert has not joined on this device. The total-duration display and
            // the free-time offset both depend on it becoming positive.
            this.ExpertEnteredOnDuration = 0;

            this.ChatMsgs = new ObservableCollection<ChatMsg>();

            if (sessionRequestObject.InitiatorUserId == App.member.Id)
            {
                var displaymsg = "Connecting with Expert...";
                HandleInviteRequestStatusDisplay(displaymsg);
                // The invite goes out through the session data service. Its Task is not awaited,
                // and any failure is swallowed inside, so a lost invite only shows up as the
                // 70-tick "not online" message.
                SendInviteRequestN();
                this.ExpertEnteredOnDuration = 0;
                OtherPersonImageUrl = this.SessionRequestObject.ContactImageUrl;
                OtherPersonScreenName = this.SessionRequestObject.ContactScreenName;
            }
            else if (this.SessionRequestObject.ContactUserId == App.member.Id)
            {
                InviteRequestStatusDisplay = "";
                // On the expert's side the offset is 1, so free time counts from the first tick
                // and the ExpertEnteredOnDuration > 0 test for the total display holds; for
                // example, at Duration 31 the free time is 30.
                this.ExpertEnteredOnDuration = 1;
                InviteRequestStatusDisplay = "You are chatting with " + this.SessionRequestObject.InitiatorScreenName;
                OtherPersonImageUrl = this.SessionRequestObject.InitiatorImageUrl;
                OtherPersonScreenName = this.SessionRequestObject.InitiatorScreenName;
            }

            this.FreeDuration = 0;
            this.PaidDuration = 0;

            // Negative predefined free time is treated as none, so the clamp and comparisons in
            // the tick checks never work with a value below 0.
            if (this.SessionRequestObject.PreDefinedFreeDuration <= 0)
            {
                this.SessionRequestObject.PreDefinedFreeDuration = 0;
            }

            // Baseline for the tick counter. The first second is counted only after more than one
            // second has passed from here.
            _startDate = DateTime.Now;
            _secondDuration = 0;

            // Only the expert's screen starts in "Free Duration"; the client's screen switches to
            // it when the acceptance arrives in HandleInviteRequestResponseAccepted.
            if (this.SessionRequestObject.ContactUserId == App.member.Id)
            {
                if (this.SessionRequestObject.PreDefinedFreeDuration > 0)
                {
                    SessionStatusDisplay = "Free Duration";
                }
                else
                {
                    SessionStatusDisplay = "Connected";
                }
            }
            else
            {
                SessionStatusDisplay = "Connected";
            }

            IsTotalSessionDurationVisible = false;

            // Clears the call handlers left on the shared SignalRCore instance, so only this
            // screen's handler receives call data. Each message is then handled on the main
            // thread, because the handlers change bound properties.
            SignalRCore.Current.ClearAllCallDelegatesOfTheEventHandler();
            SignalRCore.Current.OnCallDataReceived += data => Device.BeginInvokeOnMainThread(async () => await HandleCallDataReceived(data));

            // Device timer that fires about once a second. Returning false once stopTimer is set
            // ends the repetition, and the next tick after closing is the last.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (stopTimer)
                {
                    return false;
                }
                timerCallbackNew();
                return true;
            });
        }

        #endregion

        #region command
        Command onCloseButtonClickCommand;
        /// <summary>
        /// Created lazily and cached, so the view always binds to the same Command instance.
        /// </summary>
        public Command OnCloseButtonClickCommand
        {
            get
            {
                return onCloseButtonClickCommand ??
                    (onCloseButtonClickCommand = new Xamarin.Forms.Command<object>(ExecuteOnCloseButtonClickCommand));
            }
        }

        /// <summary>
        /// The top-bar close button runs the same end-and-navigate path as the close-session
        /// command.
        /// </summary>
        async void ExecuteOnCloseButtonClickCommand(object parameter)
        {
            ClosePhoneSessionCommand.Execute(null);
        }

        Command closePhoneSessionCommand;
        public Command ClosePhoneSessionCommand
        {
            get
            {
                return closePhoneSessionCommand ??
                    (closePhoneSessionCommand = new Xamarin.Forms.Command<object>(ExecuteClosePhoneSessionCommand));
            }
        }

        /// <summary>
        /// Ends the phone session on the server, asks whether a rating is needed, and then always
        /// leaves the call screen. The timer is stopped first, so no tick check can start an end or
        /// close while this runs.
        /// </summary>
        async void ExecuteClosePhoneSessionCommand(object parameter)
        {
            Boolean IsRatingRequired = false;
            stopTimer = true;

            try
            {
                IsBusy = true;

                Boolean iscalldone = true;
                // Marks the object as an end notice sent by the current member before it goes to
                // the server.
                this.SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessiondEndedProcessed;
                SessionRequestObject.ObjectById = App.member.Id;

                if (iscalldone == false)
                {
                    SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.SessionRequestObject));
                }
                // Ends the phone session on the server first; the rating check runs only after
                // that call returns without throwing.
                await _DataService.EndPhoneSession(this.SessionRequestObject, iscalldone);


                IsRatingRequired = await _DataService.IsRatingReqdOnPhoneEnd(this.SessionRequestObject);
            }
            catch (Exception ex)
            {
                // Any failure in either service call ends up here. IsRatingRequired then stays
                // false, so the finally block takes the billing or page-removal path.
                var msg = ex.Message.ToString();

            }
            finally
            {
                // Runs whether or not the server calls worked: it unsubscribes from hub data,
                // keeps the timer stopped, and then shows the rating page, the client billing page
                // (when the invite had been accepted) or nothing, removing the call pages in the
                // last two cases.
                IsBusy = false;
                SignalRCore.Current.ClearAllCallDelegatesOfTheEventHandler();
                stopTimer = true;
                if (IsRatingRequired == true)
                {
                    await RedirectToRatingBarPage();
                }
                else
                {
                    if (this.SessionRequestObject.SessionRequestResponse == SessionRequestResponseStatus.Accepted)
                    {
                        await (Xamarin.Forms.Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ClientBillingPage() { BindingContext = new ClientBillingViewModel(Navigation, false, null) { Navigation = Navigation } });
                        (Xamarin.Forms.Application.Current.MainPage as RootPage).RemoveCallPagesIfExist();
                    }
                    else
                    {
                        (Xamarin.Forms.Application.Current.MainPage as RootPage).RemoveCallPagesIfExist();

                    }
                }
            }
        }

        /// <summary>
        /// Builds a rating request from the session ids, with the client as UserId and the expert
        /// as ExpertUserId, and shows RatingBarPage modally. This view model is passed along to the
        /// rating view model.
        /// </summary>
        protected async Task RedirectToRatingBarPage(RatingSessionType ratingSessionType = RatingSessionType.Phone)
        {
            obRating  _rpo = new obRating();

            // The session id serves as both the rating reference and the session id, with RefType
            // set to Session.
            _rpo.RefId = Convert.ToInt64(this.SessionRequestObject.SessionId);
            _rpo.RefType = RatingRefType.Session;
            _rpo.SessionId = Convert.ToInt64(this.SessionRequestObject.SessionId);
            _rpo.RatingSessionType = ratingSessionType;
            _rpo.UserId = Convert.ToInt64(this.SessionRequestObject.InitiatorUserId);
            _rpo.ExpertUserId = Convert.ToInt64(this.SessionRequestObject.ContactUserId);
            _rpo.SiteId = App.SiteId;
            _rpo.ContactScreenName = this.SessionRequestObject.ContactScreenName;
            _rpo.ContactImageUrl = this.SessionRequestObject.ContactImageUrl;



            await (Xamarin.Forms.Application.Current.MainPage as RootPage).Detail.Navigation.PushModalAsync(new CRMNavigationPage(new RatingBarPage() { BindingContext = new RatingBarViewModel(_rpo, this) { Navigation = Navigation } }));


        }


        #endregion

        #region methods event handlers

        /// <summary>
        /// Computes how many paid seconds the client's balance at session start covers, and stores
        /// the result on the session object for the expert's side. Zero balance or zero fee gives
        /// 0.
        /// </summary>
        void SetPaidDurationAllowed()
        {
            if (this.SessionRequestObject.ClientBalanceINRAtSessionStart > 0)
            {
                if (this.SessionRequestObject.SessionFeesINR > 0)
                {
                    if (this.SessionRequestObject.SessionChargeType == SessionChargeType.Per_Minute)
                    {
                        // Per-minute charging: whole minutes affordable times 60. For example, a
                        // balance of 500 at a fee of 100 gives 5 minutes, which is 300 seconds.
                        this.PaidDurationAllowed = Convert.ToInt32(this.SessionRequestObject.ClientBalanceINRAtSessionStart / this.SessionRequestObject.SessionFeesINR) * 60;
                    }
                    else
                    {
                        // Fixed charging: the whole predefined paid duration is allowed only if
                        // the balance covers one fee. A balance of 99 against a fee of 100 gives
                        // 0.
                        if (this.SessionRequestObject.ClientBalanceINRAtSessionStart >= this.SessionRequestObject.SessionFeesINR)
                        {
                            this.PaidDurationAllowed = this.SessionRequestObject.PreDefinedPaidDuration;
                        }
                        else
                        {
                            this.PaidDurationAllowed = 0;
                        }
                    }
                }
                else
                {
                    this.PaidDurationAllowed = 0;
                }
            }
            else
            {
                this.PaidDurationAllowed = 0;
            }

            // Written back so the value is serialized with later hub messages; the expert's side
            // reads it in SetPaidDurationAllowedForExpert.
            this.SessionRequestObject.PaidDurationAllowed = this.PaidDurationAllowed;
        }

        void SetPaidDurationAllowedForExpert()
        {
            // The expert does not compute from a balance; it trusts the allowance carried in the
            // session object it was opened with.
            this.PaidDurationAllowed = this.SessionRequestObject.PaidDurationAllowed;
        }

        /// <summary>
        /// Same counting as timerCallbackNew, but it hands the tick work to a thread-pool task
        /// instead of running it on the timer's thread.
        /// </summary>
        void timerCallback(object state)
        {
            DateTime now = DateTime.Now;
            if (now > _startDate + TimeSpan.FromSeconds(1))
            {
                _secondDuration++;
                _startDate = now;

                Duration = _secondDuration;
                Task.Run(() => DoThisOnTimerMove(Duration));
            }

        }

        /// <summary>
        /// Counts a second only when more than a full second has passed since the last counted
        /// tick, so early timer firings are dropped. For example, ticks at 1.002 s and 1.998 s
        /// count only the first; the next count happens at about 3.0 s, which makes Duration lag
        /// wall time by one.
        /// </summary>
        async void timerCallbackNew()
        {
            DateTime now = DateTime.Now;
            if (now > _startDate + TimeSpan.FromSeconds(1))
            {
                _secondDuration++;
                _startDate = now;

                Duration = _secondDuration;
                // DoThisOnTimerMove contains no await, so this call finishes all the tick work
                // before returning, even though its Task is not awaited.
                DoThisOnTimerMove(Duration);
            }

        }


        /// <summary>
        /// To perform some operations while the timer moves
        /// </summary>
        async Task DoThisOnTimerMove(int induration)
        {
            //TO HANDLE INVITE REQUEST NOT RESPONDED
            if (Convert.ToInt32(induration) >= 70 && this.SessionRequestObject.InitiatorUserId == App.member.Id)
            {
                // Client side only. From tick 70 on, with still no response to the invite, the
                // offline message is rewritten on each tick and the response is marked completed.
                if (this.SessionRequestObject.SessionRequestResponse == null || this.SessionRequestObject.SessionRequestResponse == SessionRequestResponseStatus.None)
                {
                    this.IsInviteRequestRespCompleted = true;
                    InviteRequestStatusDisplay = "Expert does not seem to be online.";
                }

            }


            //timer is moving and it indicates that both client and expert are in chat screen
            if (this.SessionRequestObject.IsExpertJoined)
            {
                // Before the hire, free time is the ticks since the expert entered, capped at the
                // predefined free time. With entry at 5 and 60 free seconds, tick 40 gives 35 and
                // tick 100 gives 60. Once ended or closed, the value is no longer recomputed.
                if (!this.SessionRequestObject.IsExpertHired)
                {
                    if (!this.SessionRequestObject.IsSessionEnded && this.SessionRequestObject.IsSessionClosed == false)
                    {
                        FreeDuration = induration - this.ExpertEnteredOnDuration;

                    }

                    if (FreeDuration > this.SessionRequestObject.PreDefinedFreeDuration)
                    {
                        FreeDuration = this.SessionRequestObject.PreDefinedFreeDuration;
                    }

                    FreeTimeDisplay = ReturnTimeDisplay(freeDuration);

                    if (!IsFreeDurationVisible)
                    { IsFreeDurationVisible = true; }

                    if (IsPaidDurationVisible)
                    { IsPaidDurationVisible = false; }

                }
                else if (this.SessionRequestObject.IsExpertHired && this.FreeTimeExtendedOnDuration == 0)
                {
                    if (!this.SessionRequestObject.IsSessionEnded && this.SessionRequestObject.IsSessionClosed == false)
                    {
                        PaidDuration = induration - this.localHiringObject.ExpertHiredOnDuration;
                    }
                    PaidTimeDisplay = ReturnTimeDisplay(PaidDuration);

                    if (!IsPaidDurationVisible)
                    { IsPaidDurationVisible = true; }

                    if (IsFreeDurationVisible)
                    { IsFreeDurationVisible = false; }

                }
            }

            //timer must always show the total time taken in session
            if (this.ExpertEnteredOnDuration > 0 && !this.SessionRequestObject.IsSessionClosed)
            {
                // Total time is measured from the expert's entry and stops advancing once the
                // session is closed, so the display freezes at the closing value.
                TotalSessionDuration = induration - this.ExpertEnteredOnDuration;
                TotalSessionDurationDisplay = ReturnTimeDisplay(TotalSessionDuration);
            }

            // The checks run in this order on every tick, all reading the durations just computed.
            // A close started by an earlier check on the same tick is retried by the last one on
            // the following ticks.
            HireExpertAsTimerMoves(induration);
            EndChatAsTimerMoves(induration);
            PopUpExtendDurationAsTimerMoves(induration);
            ManageExtendDurationPopUpVisibility(induration);
            ManageFreeTimeExtensionAsTimerMoves(induration);
            ManageCloseSessionAsTimerMoves(induration);

        }

        /// <summary>
        /// While a free-time extension runs, this counts its seconds, shows the extension timer
        /// instead of the free and paid timers, and closes the session when the extension is used
        /// up.
        /// </summary>
        void ManageFreeTimeExtensionAsTimerMoves(int induration)
        {
            if (this.FreeTimeExtendedOnDuration > 0 && !this.SessionRequestObject.IsSessionClosed)
            {
                this.FreeTimeExtendedDuration = induration - this.FreeTimeExtendedOnDuration;

                ExtensionTimeDisplay = ReturnTimeDisplay(this.FreeTimeExtendedDuration);

                if (!IsExtensionTimeVisibile)
                { IsExtensionTimeVisibile = true; }

                if (PaidTimeDisplayVisible)
                { PaidTimeDisplayVisible = false; }

                if (FreeTimeDisplayVisible)
                { FreeTimeDisplayVisible = false; }


                //close the chat here if total extended seconds are done
                if (ExtensionPoppedUpNoOfTimes == 2 && this.FreeTimeExtendedDuration >= (this.ExtensionAllowedInSecs * this.ExtensionAllowedNoOfTimes))
                {
                    CloseSession();
                }
            }


        }

        /// <summary>
        /// The expert is offered to give free time (at most ExtensionAllowedNoOfTimes times) when the
        /// free duration is over and the client will not hire: the session is not paid after the free
        /// duration, or the client's balance allows no paid time. A next offer comes when the extension
        /// given before has run out.
        /// </summary>
        void PopUpExtendDurationAsTimerMoves(int induration)
        {
            // Only the expert sees the popup, and only while it has joined, the client has not
            // hired, and the session is neither ended nor closed. Further conditions: no popup
            // open, no extension being processed, fewer popups than allowed, no paid time
            // following the free time, and all the free time used.
            if (this.SessionRequestObject.ContactUserId != App.member.Id || !this.SessionRequestObject.IsExpertJoined
                || this.SessionRequestObject.IsExpertHired || this.SessionRequestObject.IsSessionEnded || this.SessionRequestObject.IsSessionClosed
                || IsExtendDurationPopUpVisibile || this.IsExtensionProcessing || this.ExtensionPoppedUpNoOfTimes >= this.ExtensionAllowedNoOfTimes
                || (this.SessionRequestObject.SessionPaidType == SessionPaidType.Paid_StartsAfterFreeDurationIsOver && this.PaidDurationAllowed > 0)
                || (induration - this.ExpertEnteredOnDuration) < this.SessionRequestObject.PreDefinedFreeDuration)
            {
                return;
            }
            // The first popup appears as soon as the guard passes; each later one waits until the
            // extension has run one step per popup already shown. With 300-second steps, the
            // second popup appears once FreeTimeExtendedDuration reaches 300.
            if (this.ExtensionPoppedUpNoOfTimes == 0 || this.FreeTimeExtendedDuration >= this.ExtensionAllowedInSecs * this.ExtensionPoppedUpNoOfTimes)
            {
                this.ExtensionPoppedUpNoOfTimes++;
                // Records when the popup opened, so ManageExtendDurationPopUpVisibility can time
                // it out.
                this.ExtendDurationPopUpVisibleOnDuration = induration;
                IsExtendDurationPopUpVisibile = true;
            }
        }

        /// <summary>
        /// Times out an open extension popup. After more than 30 ticks with no extension being
        /// processed, it hides the popup and closes the session. For example, a popup opened at
        /// tick 120 closes the session at tick 151.
        /// </summary>
        void ManageExtendDurationPopUpVisibility(int induration)
        {
            if (IsExtendDurationPopUpVisibile && this.ExtendDurationPopUpVisibleOnDuration > 0
                && !this.IsExtensionProcessing
                && ((induration - this.ExtendDurationPopUpVisibleOnDuration) > 30))
            {
                IsExtendDurationPopUpVisibile = false;
                // A close mode already chosen by another path is kept; only an unset mode or
                // TimerMoving is replaced with the popup-timeout mode.
                if (!this.SessionRequestObject.SessionCloseMode.HasValue || this.SessionRequestObject.SessionCloseMode == SessionCloseMode.TimerMoving)
                {
                    this.SessionRequestObject.SessionCloseMode = SessionCloseMode.DoNotExtendDurationPopupTimedOut;
                }
                CloseSession();
            }

        }

        /// <summary>
        /// Retries a close on every tick after the first CloseSession call until the session is
        /// marked closed. CloseSession returns early while a request is in flight, so at most one
        /// server call runs at a time.
        /// </summary>
        void ManageCloseSessionAsTimerMoves(int induration)
        {
            if (this.SessionRequestObject.IsSessionClosed)
            {
                return;
            }

            if (this.IsSessionCloseInitiatedForOnce)
            {
                CloseSession();
            }
        }

        /// <summary>
        /// On the client's side, for sessions that become paid after the free time, this sends the
        /// hire one tick after the free time runs out. With entry at tick 5 and 60 free seconds,
        /// the first attempt is at tick 66.
        /// </summary>
        void HireExpertAsTimerMoves(int induration)
        {
            if ((this.SessionRequestObject.InitiatorUserId == App.member.Id && this.SessionRequestObject.IsExpertJoined && !this.SessionRequestObject.IsExpertHired
                && !this.SessionRequestObject.IsSessionEnded && !this.SessionRequestObject.IsSessionClosed
                && (this.SessionRequestObject.SessionPaidType == SessionPaidType.Paid_StartsAfterFreeDurationIsOver)
                && ((induration - this.ExpertEnteredOnDuration) >= (this.SessionRequestObject.PreDefinedFreeDuration + 1))))
            {
                // Retry latch: the send tick is recorded and the send is made once. After
                // RetryHiringAfterSeconds the latch clears, so the next tick resends, until a
                // SessionExpertHired message sets IsExpertHired.
                if (this.localHiringObject.ExpertHiringInitiatedOnDuration == 0)
                {
                    this.localHiringObject.ExpertHiringInitiatedOnDuration = induration;
                    HireExpert();
                }
                else if (induration - this.localHiringObject.ExpertHiringInitiatedOnDuration > this.localHiringObject.RetryHiringAfterSeconds)
                {
                    this.localHiringObject.ExpertHiringInitiatedOnDuration = 0;
                }
            }
        }

        /// <summary>
        /// Either party ends the paid session once the paid seconds reach the allowance. With an
        /// allowance of 300 and a hire at tick 66, the end is sent at tick 366. An allowance of 0
        /// skips this check entirely.
        /// </summary>
        void EndChatAsTimerMoves(int induration)
        {
            if (this.SessionRequestObject.InitiatorUserId == App.member.Id || this.SessionRequestObject.ContactUserId == App.member.Id)
            {
                if (this.SessionRequestObject.IsExpertJoined && !this.SessionRequestObject.IsSessionEnded
                     && this.PaidDurationAllowed > 0
                     && this.SessionRequestObject.IsExpertHired && this.PaidDuration >= this.PaidDurationAllowed)
                {
                    // Same latch pattern as hiring: one EndChat call per window, and after
                    // RetrySessionEndAfterSec the latch clears so a failed end is tried again.
                    if (this.localEndingObject.SessionEndInitiatedOnDuration == 0)
                    {
                        this.localEndingObject.SessionEndInitiatedOnDuration = induration;
                        this.SessionRequestObject.SessionEndMode = SessionEndMode.PaidDurationExceeded;
                        EndChat();
                    }
                    else if (this.localEndingObject.SessionEndInitiatedOnDuration > 0 && (induration - this.localEndingObject.SessionEndInitiatedOnDuration) >= this.localEndingObject.RetrySessionEndAfterSec)
                    {
                        this.localEndingObject.SessionEndInitiatedOnDuration = 0;
                    }
                }
            }
        }
        #endregion

        #region main methods

        /// <summary>
        /// Tells the other party over the hub that the expert is hired, by sending the whole
        /// session object with the SessionExpertHired action type.
        /// </summary>
        async void HireExpert()
        {
            try
            {
                this.sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessionExpertHired;
                SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.sessionRequestObject));
            }
            catch (Exception ex)
            {
                // Send failures are caught inside ExecuteSendDataCommand, so only a failure before
                // the send, such as during serialization, lands here. Clearing the latch makes the
                // next tick try again at once.
                this.localHiringObject.ExpertHiringInitiatedOnDuration = 0;
            }

        }

        /// <summary>
        /// Sends the session object with the action type SessionExpertAccountStatusUpdated; the
        /// action type stays set on the shared object afterwards.
        /// </summary>
        async void UpdateExpertAccountCredit()
        {
            try
            {
                this.sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessionExpertAccountStatusUpdated;
                SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.sessionRequestObject));
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Sends the session object with the action type SessionExpertMISUpdated, following the
        /// same send pattern as HireExpert.
        /// </summary>
        async void UpdateSessionExpertMISUpdated()
        {
            try
            {
                this.sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessionExpertMISUpdated;
                SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.sessionRequestObject));
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Sends the session object with the action type CalculateExpertEarningsForSession,
        /// following the same send pattern as HireExpert.
        /// </summary>
        async void CalculateExpertEarnings()
        {
            try
            {
                this.sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.CalculateExpertEarningsForSession;
                SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.sessionRequestObject));
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Ends the session on the server, updates the status texts and notifies the other party.
        /// Calls are ignored once the session is ended or while another end request is running.
        /// </summary>
        public async void EndChat()
        {
            if (SessionRequestObject.IsSessionEnded)
            {
                return;
            }
            if (this.IsEndingSession)
            {
                return;
            }
            this.IsEndingSession = true;

            try
            {

                SessionRequestObject _sro = new SessionRequestObject();

                // The new instance is replaced at once, so _sro refers to the shared
                // SessionRequestObject and each assignment below changes it directly.
                _sro = this.SessionRequestObject;

                _sro.ObjectById = App.member.Id;

                _sro.EndSessionReqTimeDelay = "0";

                //if for any reason paid duration is less than predefined paid duration while settig the properties
                if (this.PaidDuration >= this.PaidDurationAllowed)
                {
                    // Paid time is never reported above the allowance. For example, an allowance
                    // of 300 with 302 counted seconds reports 300.
                    _sro.PaidDuration = this.PaidDurationAllowed;
                }
                else
                {
                    _sro.PaidDuration = this.PaidDuration;
                }

                //if free duration is less than predefined free duration
                if (this.FreeDuration >= SessionRequestObject.PreDefinedFreeDuration)
                {
                    _sro.FreeDuration = this.SessionRequestObject.PreDefinedFreeDuration;
                }
                else
                {
                    _sro.FreeDuration = this.FreeDuration;
                }
                _sro.FreeDuration = this.FreeDuration;

                _sro.SessionEndMode = this.SessionRequestObject.SessionEndMode;
                // Marks the object as a completed chat session for the server's processing queue.
                _sro.QueueType = SessionQueueType.ChatSessionCompleted;

                this.SessionRequestObject = _sro;

                // The server reply carries the final fees. Only a reply with ReturnStatus.Passed
                // marks the session as ended; otherwise IsSessionEnded stays false and the tick
                // latch can retry.
                SessionRequestObject _resp = await _DataServiceSession.EndSession(this.SessionRequestObject);

                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {

                    SessionRequestObject.IsSessionEnded = true;

                    SessionRequestObject.SessionFeesINRFinal = _resp.SessionFeesINRFinal;
                    SessionRequestObject.SessionFeesUSDFinal = _resp.SessionFeesUSDFinal;

                    if (SessionRequestObject.IsExpertHired)
                    {
                        HandleSessionStatusDisplay("Paid Session Ended.");
                    }
                    else if (!SessionRequestObject.IsExpertHired)
                    {
                        HandleSessionStatusDisplay("Session ended.");
                    }

                    if (SessionRequestObject.ContactUserId == App.member.Id)
                    {
                        HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.InitiatorScreenName + " has ended.");
                    }
                    else if (SessionRequestObject.InitiatorUserId == App.member.Id)
                    {
                        HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.ContactScreenName + " has ended.");

                    }
                }

                // Notifies the other party with the processed end notice. Its HandleSessionEnded
                // marks the session ended there and copies the final fees from this message.
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    //inform the other user
                    SessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.SessiondEndedProcessed;
                    SessionRequestObject.ObjectById = App.member.Id;
                    SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(this.SessionRequestObject));

                }
            }
            catch (Exception ex)
            {
                IsEndingSession = false;
                var msg = ex.Message.ToString();
            }
            finally
            {
                // Runs even when the server call failed: it clears the in-flight flag. If the end
                // came from the popup and no other close mode was chosen, it goes on to close the
                // session.
                IsEndingSession = false;
                if (SessionRequestObject.SessionEndMode == SessionEndMode.InitiatedFromPopup
                    && (SessionRequestObject.SessionCloseMode == SessionCloseMode.TimerMoving || !SessionRequestObject.SessionCloseMode.HasValue))
                {
                    SessionRequestObject.SessionCloseMode = SessionCloseMode.ClosedFromPopupAfterSessionEndWasCalled;
                    CloseSession();
                }
            }

        }

        /// <summary>
        /// Closes the session on the server, notifies the other party and posts billing for the
        /// party on this device. Later calls are ignored once the session is closed and while
        /// another close request is running.
        /// </summary>
        public async void CloseSession()
        {
            if (SessionRequestObject.IsSessionClosed)
            {
                return;
            }

            // Set before the in-flight check, so even a call that returns early puts the per-tick
            // retry in ManageCloseSessionAsTimerMoves in place.
            if (!this.IsSessionCloseInitiatedForOnce)
            {
                this.IsSessionCloseInitiatedForOnce = true;
            }
            if (this.IsClosingSession)
            {
                return;
            }

            this.ClosingSessionTries = this.ClosingSessionTries + 1;
            this.IsClosingSession = true;

            try
            {

                // A fresh minimal object carries only the ids, the sender and the close mode, so
                // neither the server request nor the later hub notice carries the rest of the
                // session state.
                SessionRequestObject _sro = new SessionRequestObject();

                _sro.InitiatorUserId = this.SessionRequestObject.InitiatorUserId;
                _sro.ContactUserId = this.SessionRequestObject.ContactUserId;
                _sro.SessionId = this.SessionRequestObject.SessionId;
                _sro.ObjectById = App.member.Id;
                _sro.SessionCloseMode = this.SessionRequestObject.SessionCloseMode;

                // Only a reply with ReturnStatus.Passed marks the session closed and takes over
                // its final fees; on any other reply the flags stay unchanged and the tick retries
                // the close.
                SessionRequestObject _resp = await _DataService.CloseSession(_sro);

                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {
                    SessionRequestObject.IsSessionClosed = true;

                    SessionRequestObject.SessionFeesINRFinal = _resp.SessionFeesINRFinal;
                    SessionRequestObject.SessionFeesUSDFinal = _resp.SessionFeesUSDFinal;

                    if (SessionRequestObject.IsExpertHired)
                    {
                        HandleSessionStatusDisplay("Paid Session Closed.");
                    }
                    else if (!SessionRequestObject.IsExpertHired)
                    {
                        HandleSessionStatusDisplay("Session Closed.");
                    }

                    if (SessionRequestObject.ContactUserId == App.member.Id)
                    {
                        HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.InitiatorScreenName + " has closed.");
                    }
                    else if (SessionRequestObject.InitiatorUserId == App.member.Id)
                    {
                        HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.ContactScreenName + " has closed.");

                    }
                }

                // Notifies the other party with the close notice and the final fees; its
                // HandleCloseSessionProcessed then marks both ended and closed.
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {

                    //inform the other user
                    _sro.SessionRequestObjectActionType = SessionRequestObjectActionType.CloseSessionProcessed;
                    _sro.ObjectById = App.member.Id;
                    _sro.SessionFeesINRFinal = SessionRequestObject.SessionFeesINRFinal;
                    _sro.SessionFeesUSDFinal = SessionRequestObject.SessionFeesUSDFinal;
                    SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(_sro));

                }

                // Billing happens only for a hired session and only for the account of the party
                // on this device. It runs after IsSessionClosed is set, so the per-tick close
                // retry does not repeat it.
                if (_resp != null && _resp.ReturnStatus == ReturnStatus.Passed)
                {

                    if (SessionRequestObject.IsExpertHired)
                    {
                        if (App.member.Id == SessionRequestObject.InitiatorUserId)
                        {

                            // The client's account is debited by the final fees of this session,
                            // with the session as reference. The session's client account status
                            // is then updated, and only if the debit succeeded.
                            BillingAccount _obj = new BillingAccount();
                            _obj.UserId = Convert.ToInt64(SessionRequestObject.InitiatorUserId);

                            _obj.DebitINR = SessionRequestObject.SessionFeesINRFinal;
                            _obj.DebitUSD = SessionRequestObject.SessionFeesUSDFinal;

                            _obj.DebitTypeId = DebitType.BySessions;
                            _obj.RefId = SessionRequestObject.SessionId;
                            _obj.RefTypeId = BillingRefType.Session;                            

                            IDataService DataService = new DataService();
                            BillingAccount _bao = await DataService.InsertClientAccountDebit(_obj);
                            if (_bao.ReturnStatus == ReturnStatus.Passed)
                            {
                                SessionRequestObject _so = await DataService.UpdateSessionClientAccountStatus(this.SessionRequestObject);
                                var _status = _so.ReturnStatus;
                            }
                        }
                    }

                    if (SessionRequestObject.IsExpertHired)
                    {
                        if (App.member.Id == SessionRequestObject.ContactUserId)
                        {

                            IDataService DataService = new DataService();

                            //first calculate expert earnings
                            SessionRequestObject _sro1 = new SessionRequestObject();
                            _sro1.SessionId = SessionRequestObject.SessionId;
                            _sro1.SessionCommMode = SessionRequestObject.SessionCommMode;

                            SessionRequestObject _so1 = new SessionRequestObject();
                            _so1 = await DataService.CalculateExpertEarningsForSession(_sro1);

                            if (_so1.ReturnStatus == ReturnStatus.Passed)
                            {
                                //then update expert account 
                                this.SessionRequestObject.ExpertEarningsINR = _so1.ExpertEarningsINR;
                                this.SessionRequestObject.ExpertEarningsUSD = _so1.ExpertEarningsUSD;
                                // The expert's account is credited with the computed earnings. The
                                // session's expert account status is updated only if the credit
                                // succeeded.
                                BillingAccount _obj = new BillingAccount();
                                _obj.UserId = Convert.ToInt64(SessionRequestObject.ContactUserId);
                                _obj.CreditINR = SessionRequestObject.ExpertEarningsINR;
                                _obj.CreditUSD = SessionRequestObject.ExpertEarningsUSD;

                                _obj.CreditTypeId = CreditType.BySessions;
                                _obj.RefId = SessionRequestObject.SessionId;
                                _obj.RefTypeId = BillingRefType.Session;

                                BillingAccount _bao = await DataService.InsertExpertAccountCredit(_obj);
                                if (_bao.ReturnStatus == ReturnStatus.Passed)
                                {
                                    SessionRequestObject _so = await DataService.UpdateSessionExpertAccountStatus(this.SessionRequestObject);
                                    var _status = _so.ReturnStatus;
                                }

                            }

                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // A failure anywhere above clears the end latch and the in-flight flag, so the
                // next tick can call CloseSession again.
                localEndingObject.SessionEndInitiatedOnDuration = 0;
                IsClosingSession = false;
            }
            finally
            {
                // Runs even when the close failed: when ShouldCloseScreen is set, the screen is
                // left through ClosePage.
                IsClosingSession = false;
                if (ShouldCloseScreen)
                {
                    ClosePage();
                }
            }
        }

        /// <summary>
        /// Leaves the call screen. Hub handlers are cleared and the timer stopped before any
        /// navigation; after a hired session the client is taken to billing and the expert to
        /// earnings, and then the call pages are removed.
        /// </summary>
        public virtual async void ClosePage()
        {
            SignalRCore.Current.ClearAllCallDelegatesOfTheEventHandler();
            stopTimer = true;
            if (this.SessionRequestObject.IsExpertHired)
            {
                if (App.member.Id == SessionRequestObject.InitiatorUserId)
                {
                    await (Xamarin.Forms.Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ClientBillingPage() { BindingContext = new ClientBillingViewModel(Navigation, false, null) { Navigation = Navigation } });
                }
            }
            if (this.SessionRequestObject.IsExpertHired)
            {
                if (App.member.Id == SessionRequestObject.ContactUserId)
                {
                    await (Xamarin.Forms.Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ExpertEarningsPage() { BindingContext = new ExpertEarningsViewModel(Navigation, false, null) { Navigation = Navigation } });
                }
            }

            (Xamarin.Forms.Application.Current.MainPage as RootPage).RemoveCallPagesIfExist();
        }

        #endregion
        /// <summary>
        /// Plays the incoming-message sound through the IAudio dependency service on a separate
        /// task and awaits it. The soundFinished flag is local to each call.
        /// </summary>
        public async void PlayMessageRecdSound()
        {
            //msg received sound
            Boolean soundFinished = true;
            if (soundFinished == true)
            {
                soundFinished = false;
                await Task.Factory.StartNew(() => { _soundService.PlayWavFile("ringin.wav"); soundFinished = true; });

            }
        }
        /// <summary>
        /// Hub variant of the invite, which sends the session object with the action type
        /// ForInvite.
        /// </summary>
        private void SendInviteRequest()
        {
            sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.ForInvite;

            SendDataCommand.Execute("@sessd:" + JsonConvert.SerializeObject(sessionRequestObject));
        }

        /// <summary>
        /// Invite sent through the session data service, with the initiator as sender. Exceptions
        /// are swallowed, so the caller learns of a failure only through the missing response.
        /// </summary>
        private async Task SendInviteRequestN()
        {
            try
            {
                SessionRequestObject.ObjectById = SessionRequestObject.InitiatorUserId;
                sessionRequestObject.SessionRequestObjectActionType = SessionRequestObjectActionType.ForInvite;

                await _DataServiceSession.SendSessionInviteRequest(SessionRequestObject);
            }
            catch (Exception ex)
            {
            }


        }

        /// <summary>
        /// Formats seconds as mm:ss, or as hh:mm:ss once a full hour is reached. For example, 59
        /// gives "00:59" and 3725 gives s=5, m=62%60=2, h=3600/3600=1, shown as "01:02:05". Hours
        /// are taken modulo 60.
        /// </summary>
        private string ReturnTimeDisplay(long inTimeInSeconds)
        {
            string timedisplay = null;

            long s = 0;
            long m = 0;
            long h = 0;
            s = inTimeInSeconds % 60;
            m = (inTimeInSeconds - s) / 60 % 60;
            h = (inTimeInSeconds - (s + m * 60)) / 3600 % 60;
            if (h >= 1)
            {
                timedisplay = string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
            }
            else
            {
                timedisplay = string.Format("{0:00}:{1:00}", m, s);
            }
            return timedisplay;
        }

        #region properties event handlers

        private void HandleSessionStatusDisplay(string displaymsg)
        {
            SessionStatusDisplay = displaymsg;
        }

        private void HandleInviteRequestStatusDisplay(string displaymsg)
        {
            InviteRequestStatusDisplay = displaymsg;
        }

        #endregion
        #region handlers for receiving
        /// <summary>
        /// A string of the hub: a change of this session ("@sessd:" + the session object from the
        /// other party or the server) goes to the handler of its answer or action.
        /// </summary>
        protected async Task HandleCallDataReceived(string data)
        {
            try
            {
                // Both prefixes carry a session object as JSON after the first colon. For example,
                // "@sessd:{...}" is parsed from position 7 on. Messages for any other session id
                // are ignored.
                if (data.StartsWith("@sessd:") || data.StartsWith("@invitereq:"))
                {
                    SessionRequestObject obj = JsonConvert.DeserializeObject<SessionRequestObject>(data.Substring(data.IndexOf(':') + 1));
                    if (obj != null && obj.SessionId == SessionRequestObject.SessionId)
                    {
                        await HandleSessionData(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                // Malformed JSON or a failing handler is swallowed here, so one bad message does
                // not stop later ones from being handled.
                ex.Message.ToString();
            }
        }

        /// <summary>
        /// Dispatches one message for this session. The response status is checked before the
        /// action type, so a decline, reject or no-response is handled whatever action type the
        /// message carries. Action types not listed are ignored.
        /// </summary>
        protected async Task HandleSessionData(SessionRequestObject obj)
        {
            bool amInitiator = SessionRequestObject.InitiatorUserId == App.member.Id;
            if (obj.SessionRequestResponse == SessionRequestResponseStatus.Declined || obj.SessionRequestResponse == SessionRequestResponseStatus.Reject)
            {
                await HandleInviteRequestResponseDeclined(obj);
                return;
            }
            if (obj.SessionRequestResponse == SessionRequestResponseStatus.No_Response || obj.SessionRequestResponse == SessionRequestResponseStatus.NoResponse)
            {
                await HandleInviteRequestResponseNoResponseProcessed(obj);
                return;
            }
            switch (obj.SessionRequestObjectActionType)
            {
                case SessionRequestObjectActionType.InviteRequestRecieveNotify:
                case SessionRequestObjectActionType.ReceivingInvitationFromClient:
                    // Only the client reacts to the expert's receipt of the invite, and only
                    // before the expert has joined.
                    if (amInitiator && !SessionRequestObject.IsExpertJoined)
                        await HandleInviteRequestReceivedByExpert(obj);
                    break;
                case SessionRequestObjectActionType.HandShakeConfirmingFromConsultantToClient:
                    if (amInitiator)
                        await HandleInviteRequestResponseAccepted(obj);
                    break;
                case SessionRequestObjectActionType.IndicateRequestResponseToContact:
                    // An indication of the response counts only when it says the request was
                    // accepted; other responses of this action type are ignored.
                    if (amInitiator && obj.SessionRequestResponse == SessionRequestResponseStatus.SessionRequestAccepted)
                        await HandleInviteRequestResponseAccepted(obj);
                    break;
                case SessionRequestObjectActionType.InformCourierStatus:
                    // The courier status notice tells the client that the call's first leg has
                    // started.
                    if (amInitiator)
                        await HandlePhoneCallFirstLegInitiated(obj);
                    break;
                case SessionRequestObjectActionType.SessionExpertHired:
                    await HandleExpertHired(obj);
                    break;
                case SessionRequestObjectActionType.SessiondEndedProcessed:
                    await HandleSessionEnded(obj);
                    break;
                case SessionRequestObjectActionType.CloseSessionProcessed:
                    await HandleCloseSessionProcessed(obj);
                    break;
            }
        }

        /// <summary>
        /// Shows that the server generated the invite and records that status on the session
        /// object.
        /// </summary>
        public async Task HandleInviteRequestGeneratedByServer(SessionRequestObject obj)
        {
            var displaymsg = "Connected";
            HandleSessionStatusDisplay(displaymsg);

            SessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.InviteRequestGenerated;
            displaymsg = "Trying to connect with " + SessionRequestObject.ContactScreenName;
            HandleInviteRequestStatusDisplay(displaymsg);
        }
        /// <summary>
        /// Client-side status after the expert's device received the invite: the client now waits
        /// for a reply.
        /// </summary>
        public async Task HandleInviteRequestReceivedByExpert(SessionRequestObject obj)
        {
            var displaymsg = "Connected";
            HandleSessionStatusDisplay(displaymsg);

            SessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.InviteRequestReceived;
            displaymsg = "Waiting for  " + SessionRequestObject.ContactScreenName + " to reply back.";
            HandleInviteRequestStatusDisplay(displaymsg);
        }

        /// <summary>
        /// Records that the invite got no response and ends the waiting state shown to the client.
        /// </summary>
        public async Task HandleInviteRequestResponseNoResponseProcessed(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;

            var displaymsg = "Connected";
            HandleSessionStatusDisplay(displaymsg);

            SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.NoResponse;
            displaymsg = "No response from  " + SessionRequestObject.ContactScreenName;
            HandleInviteRequestStatusDisplay(displaymsg);
        }

        /// <summary>
        /// Records the decline and ends the waiting state; the session itself is not ended or
        /// closed here.
        /// </summary>
        public async Task HandleInviteRequestResponseDeclined(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;
            var displaymsg = "Connected";
            HandleSessionStatusDisplay(displaymsg);

            SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Declined;
            displaymsg = "Request declined by  " + SessionRequestObject.ContactScreenName;
            HandleInviteRequestStatusDisplay(displaymsg);
        }

        /// <summary>
        /// Records the acceptance and starts the client's free-time and total counting, by fixing
        /// the tick on which the expert joined.
        /// </summary>
        public async Task HandleInviteRequestResponseAccepted(SessionRequestObject obj)
        {
            this.IsInviteRequestRespCompleted = true;
            if (!this.IsInviteRequestAccepted)
            {
                this.IsInviteRequestAccepted = true;
            }

            if (SessionRequestObject.PreDefinedFreeDuration > 0)
            {
                var displaymsg = "Free Duration";
                HandleSessionStatusDisplay(displaymsg);
            }
            else
            {
                var displaymsg = "Connected";
                HandleSessionStatusDisplay(displaymsg);
            }

            SessionRequestObject.SessionRequestResponse = SessionRequestResponseStatus.Accepted;

            // Only the first acceptance sets the offset. For example, an acceptance at Duration 12
            // gives 30 free seconds at tick 42, and a repeated acceptance does not restart the
            // count.
            if (this.ExpertEnteredOnDuration == 0)
            {
                this.ExpertEnteredOnDuration = this.Duration;
            }

            // Setting this lets the free-time, hire, end and extension checks run on the next
            // tick.
            SessionRequestObject.IsExpertJoined = true;

            var displaymsgstr = "";
            if (this.SessionRequestObject.InitiatorUserId == App.member.Id)
            {
                displaymsgstr = "The advisor has accepted the phone request.";
            }
            else
            {
                displaymsgstr = "You are chatting with " + SessionRequestObject.InitiatorScreenName;
            }

            HandleInviteRequestStatusDisplay(displaymsgstr);
        }

        /// <summary>
        /// Marks the session as paid and fixes the tick from which PaidDuration counts.
        /// </summary>
        public async Task HandleExpertHired(SessionRequestObject obj)
        {
            var displaymsg = "Paid Session";
            HandleSessionStatusDisplay(displaymsg);

            this.SessionRequestObject.IsExpertHired = true;
            // Setting a flag inside the session object raises no change notification, so one is
            // raised here for views bound through it.
            OnPropertyChanged("SessionRequestObject");
            // Only the first hire notice records the tick, so repeated notices do not restart the
            // paid time.
            if (this.localHiringObject.ExpertHiredOnDuration == 0)
            {
                this.localHiringObject.ExpertHiredOnDuration = this.Duration;
            }

        }

        /// <summary>
        /// The first leg of the call has started: acceptance is implied, and the client is told a
        /// call is coming.
        /// </summary>
        public async Task HandlePhoneCallFirstLegInitiated(SessionRequestObject obj)
        {

            if (!this.IsInviteRequestAccepted)
            {
                this.IsInviteRequestAccepted = true;
            }

            IsPhoneCallInitiated = true;
            PhoneCallToExpertStatusDisplay = "";
            PhoneCallToClientStatusDisplay = "You will be receiving the call shortly.";
        }



        /// <summary>
        /// Applies the other party's end notice once, taking over its final fees and updating the
        /// status texts.
        /// </summary>
        public async Task HandleSessionEnded(SessionRequestObject obj)
        {
            if (SessionRequestObject.IsSessionEnded == true)
            {
                return;
            }
            if (!SessionRequestObject.IsSessionEnded)
            {
                SessionRequestObject.IsSessionEnded = true;

                SessionRequestObject.SessionFeesINRFinal = obj.SessionFeesINRFinal;
                SessionRequestObject.SessionFeesUSDFinal = obj.SessionFeesUSDFinal;

                if (SessionRequestObject.IsExpertHired)
                {
                    HandleSessionStatusDisplay("Paid Session Ended.");
                }
                else if (!SessionRequestObject.IsExpertHired)
                {
                    HandleSessionStatusDisplay("Session ended.");
                }

                if (SessionRequestObject.ContactUserId == App.member.Id)
                {
                    HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.InitiatorScreenName + " has ended.");
                }
                else if (SessionRequestObject.InitiatorUserId == App.member.Id)
                {
                    HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.ContactScreenName + " has ended.");

                }
            }

            // Uses the sender's end mode. When it ended from the popup and no other close mode is
            // set, this side closes the session as well.
            if (obj.SessionEndMode == SessionEndMode.InitiatedFromPopup
                && (SessionRequestObject.SessionCloseMode == SessionCloseMode.TimerMoving || !SessionRequestObject.SessionCloseMode.HasValue))
            {
                SessionRequestObject.SessionCloseMode = SessionCloseMode.ClosedFromPopupAfterSessionEndWasCalled;
                CloseSession();
            }
        }

        /// <summary>
        /// Applies the other party's close notice by marking both ended and closed. This stops the
        /// per-tick close retry and freezes the total display, and it leaves the screen when
        /// ShouldCloseScreen is set.
        /// </summary>
        public async Task HandleCloseSessionProcessed(SessionRequestObject obj)
        {
            SessionRequestObject.IsSessionEnded = true;

            SessionRequestObject.IsSessionClosed = true;

            if (SessionRequestObject.IsExpertHired)
            {
                HandleSessionStatusDisplay("Paid Session Closed.");
            }
            else if (!SessionRequestObject.IsExpertHired)
            {
                HandleSessionStatusDisplay("Session Closed.");
            }

            if (SessionRequestObject.ContactUserId == App.member.Id)
            {
                HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.InitiatorScreenName + " has closed.");
            }
            else if (SessionRequestObject.InitiatorUserId == App.member.Id)
            {
                HandleInviteRequestStatusDisplay("Your Session with " + SessionRequestObject.ContactScreenName + " has closed.");

            }
            OnPropertyChanged("SessionRequestObject");

            if (ShouldCloseScreen)
            {
                ClosePage();
            }
        }

        /// <summary>
        /// Takes over the final fees reported in a client-debit notice.
        /// </summary>
        public async Task HandleUpdateClientAccountDebitProcessed(SessionRequestObject obj)
        {
            SessionRequestObject.SessionFeesINRFinal = obj.SessionFeesINRFinal;
            SessionRequestObject.SessionFeesUSDFinal = obj.SessionFeesUSDFinal;
        }

        /// <summary>
        /// Stores the computed earnings and then sends the expert account credit update.
        /// </summary>
        public async Task HandleCalculateExpertEarningsProcessed(SessionRequestObject obj)
        {
            SessionRequestObject.ExpertEarningsINR = obj.ExpertEarningsINR;
            SessionRequestObject.ExpertEarningsUSD = obj.ExpertEarningsUSD;
            UpdateExpertAccountCredit();
        }

        /// <summary>
        /// The next step after the credit notice is the MIS update.
        /// </summary>
        public async Task HandleUpdateExpertAccountCreditProcessed(SessionRequestObject obj)
        {
            UpdateSessionExpertMISUpdated();
        }

        /// <summary>
        /// Takes over the MIS-updated status from the notice.
        /// </summary>
        public async Task HandleSessionExpertMISUpdatedProcessed(SessionRequestObject obj)
        {

            SessionRequestObject.SessionExpertMISUpdated = obj.SessionExpertMISUpdated;
        }


        #endregion

        #region command
        Command sendDataCommand;
        /// <summary>
        /// Created lazily and cached. Every hub send in the view model goes through this command.
        /// </summary>
        public Command SendDataCommand =>
            sendDataCommand ?? (sendDataCommand = new Xamarin.Forms.Command<string>(ExecuteSendDataCommand));

        /// <summary>
        /// Opens a new ChatService for each send and marks the view model busy while it runs.
        /// Exceptions are swallowed, so callers of SendDataCommand cannot tell whether a message
        /// arrived.
        /// </summary>
        async void ExecuteSendDataCommand(string data)
        {
            IsBusy = true;
            SendDataCommand.ChangeCanExecute();
            try
            {
                ChatService cs = new ChatService();
                await cs.SendDataAsync(data);
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }
            IsBusy = false;
            SendDataCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Awaitable variant of the same send; failures are swallowed here as well.
        /// </summary>
        public async Task SendDataToChatHub(string data)
        {
            try
            {
                ChatService cs = new ChatService();
                await cs.SendDataAsync(data);
                var msg = data;
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        public void Dispose()
        {

        }
        #region public properties
        /// <summary>
        /// Each assignment, including reassigning the same instance as EndChat does, raises a
        /// change notification for SessionRequestObject.
        /// </summary>
        public SessionRequestObject SessionRequestObject
        {
            get => sessionRequestObject;
            set
            {
                sessionRequestObject = value;
                OnPropertyChanged("SessionRequestObject");
            }
        }


        public ObservableCollection<ChatMsg> ChatMsgs
        {
            get => chatmsgs;
            set
            {
                chatmsgs = value;
                OnPropertyChanged("ChatMsgs");
            }
        }

        public string InviteRequestStatusDisplay
        {
            get => inviteRequestStatusDisplay;
            set
            {
                inviteRequestStatusDisplay = value;
                OnPropertyChanged("InviteRequestStatusDisplay");
            }
        }

        public string SessionStatusDisplay
        {
            get => sessionStatusDisplay;
            set
            {
                sessionStatusDisplay = value;
                OnPropertyChanged("SessionStatusDisplay");
            }
        }


        /// <summary>
        /// Bound tick counter, set once per counted second by timerCallbackNew.
        /// </summary>
        public int Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
                OnPropertyChanged("Duration");
            }
        }

        public string FreeTimeDisplay
        {
            get
            {
                return freeTimeDisplay;
            }
            set
            {
                freeTimeDisplay = value;
                OnPropertyChanged("FreeTimeDisplay");
            }
        }

        public string PaidTimeDisplay
        {
            get
            {
                return paidTimeDisplay;
            }
            set
            {
                paidTimeDisplay = value;
                OnPropertyChanged("PaidTimeDisplay");
            }
        }

        public string TotalSessionDurationDisplay
        {
            get
            {
                return totalSessionDurationDisplay;
            }
            set
            {
                totalSessionDurationDisplay = value;
                OnPropertyChanged("TotalSessionDurationDisplay");
            }
        }

        public bool IsTotalSessionDurationVisible
        {
            get
            {
                return isTotalSessionDurationVisible;
            }
            set
            {
                isTotalSessionDurationVisible = value;
                OnPropertyChanged("IsTotalSessionDurationVisible");
            }
        }

        public bool IsFreeDurationVisible
        {
            get
            {
                return isFreeDurationVisible;
            }
            set
            {
                isFreeDurationVisible = value;
                OnPropertyChanged("IsFreeDurationVisible");
            }
        }

        public bool IsPaidDurationVisible
        {
            get
            {
                return isPaidDurationVisible;
            }
            set
            {
                isPaidDurationVisible = value;
                OnPropertyChanged("IsPaidDurationVisible");
            }
        }

        public bool FreeTimeDisplayVisible
        {
            get
            {
                return freeTimeDisplayVisible;
            }
            set
            {
                freeTimeDisplayVisible = value;
                OnPropertyChanged("FreeTimeDisplayVisible");
            }
        }

        public bool PaidTimeDisplayVisible
        {
            get
            {
                return paidTimeDisplayVisible;
            }
            set
            {
                paidTimeDisplayVisible = value;
                OnPropertyChanged("PaidTimeDisplayVisible");
            }
        }

        /// <summary>
        /// No change notification: the view does not bind to this offset, and the tick recomputes
        /// the displays that depend on it.
        /// </summary>
        public int ExpertEnteredOnDuration
        {
            get
            {
                return expertEnteredOnDuration;
            }
            set
            {
                expertEnteredOnDuration = value;
            }
        }

        public bool IsSendingChatMessage
        {
            get
            {
                return isSendingChatMessage;
            }
            set
            {
                isSendingChatMessage = value;
                OnPropertyChanged("IsSendingChatMessage");
            }
        }

        public int SessionEndedOnDuration
        {
            get
            {
                return sessionEndedOnDuration;
            }
            set
            {
                sessionEndedOnDuration = value;
            }
        }

        /// <summary>
        /// No change notification. The view shows FreeTimeDisplay, which the tick rebuilds from
        /// this value.
        /// </summary>
        public int FreeDuration
        {
            get
            {
                return freeDuration;
            }
            set
            {
                freeDuration = value;
            }
        }

        /// <summary>
        /// No change notification. The view shows PaidTimeDisplay, which the tick rebuilds from
        /// this value.
        /// </summary>
        public int PaidDuration
        {
            get
            {
                return paidDuration;
            }
            set
            {
                paidDuration = value;
            }
        }

        public int TotalSessionDuration
        {
            get
            {
                return totalSessionDuration;
            }
            set
            {
                totalSessionDuration = value;
                OnPropertyChanged("TotalSessionDuration");
            }
        }

        /// <summary>
        /// Set once in the constructor from the balance, or from the session object on the expert's
        /// side.
        /// </summary>
        public int PaidDurationAllowed
        {
            get
            {
                return paidDurationAllowed;
            }
            set
            {
                paidDurationAllowed = value;
            }
        }

        public bool IsEndChatByTimeElapsed
        {
            get
            {
                return isEndChatByTimeElapsed;
            }
            set
            {
                isEndChatByTimeElapsed = value;
            }
        }

        public bool IsEndChatByOtherUser
        {
            get
            {
                return isEndChatByOtherUser;
            }
            set
            {
                isEndChatByOtherUser = value;
            }
        }

        public bool IsEndChatByButtonClick
        {
            get
            {
                return isEndChatByButtonClick;
            }
            set
            {
                isEndChatByButtonClick = value;
            }
        }

        public bool IsChatEnded
        {
            get
            {
                return isChatEnded;
            }
            set
            {
                isChatEnded = value;
                OnPropertyChanged("IsChatEnded");
            }
        }

        /// <summary>
        /// Opening and closing the extension popup is driven by the tick checks; an open popup
        /// blocks any further popup.
        /// </summary>
        public bool IsExtendDurationPopUpVisibile
        {
            get
            {
                return isExtendDurationPopUpVisibile;
            }
            set
            {
                isExtendDurationPopUpVisibile = value;
                OnPropertyChanged("IsExtendDurationPopUpVisibile");

            }
        }

        public bool IsRedeemPopUpVisible
        {
            get
            {
                return isRedeemPopUpVisible;
            }
            set
            {
                isRedeemPopUpVisible = value;
                OnPropertyChanged("IsRedeemPopUpVisible");

            }
        }

        /// <summary>
        /// While true, the popup is neither timed out nor replaced by a new one.
        /// </summary>
        public bool IsExtensionProcessing
        {
            get
            {
                return isExtensionProcessing;
            }
            set
            {
                isExtensionProcessing = value;
                OnPropertyChanged("IsExtensionProcessing");

            }
        }

        public bool IsDoNotExtendProcessing
        {
            get
            {
                return isDoNotExtendProcessing;
            }
            set
            {
                isDoNotExtendProcessing = value;
                OnPropertyChanged("IsDoNotExtendProcessing");

            }
        }


        public bool IsRedeemFreeDurationProcessing
        {
            get
            {
                return isRedeemFreeDurationProcessing;
            }
            set
            {
                isRedeemFreeDurationProcessing = value;
                OnPropertyChanged("IsRedeemFreeDurationProcessing");

            }
        }

        public bool IsDoNotRedeemFreeDurationProcessing
        {
            get
            {
                return isDoNotRedeemFreeDurationProcessing;
            }
            set
            {
                isDoNotRedeemFreeDurationProcessing = value;
                OnPropertyChanged("IsDoNotRedeemFreeDurationProcessing");

            }
        }


        /// <summary>
        /// In-flight flag for EndChat; a second call returns early while it is set.
        /// </summary>
        public bool IsEndingSession
        {
            get
            {
                return isEndingSession;
            }
            set
            {
                isEndingSession = value;
                OnPropertyChanged("IsEndingSession");

            }
        }

        /// <summary>
        /// In-flight flag for CloseSession; a call returns early while it is set.
        /// </summary>
        public bool IsClosingSession
        {
            get
            {
                return isClosingSession;
            }
            set
            {
                isClosingSession = value;
            }
        }

        public int InitiatedExtensionSecs
        {
            get
            {
                return initiatedExtensionSecs;
            }
            set
            {
                initiatedExtensionSecs = value;
            }
        }

        public int CurrentExtensionSecs
        {
            get
            {
                return currentExtensionSecs;
            }
            set
            {
                currentExtensionSecs = value;
            }
        }

        public int TotalExtensionSecs
        {
            get
            {
                return totalExtensionSecs;
            }
            set
            {
                totalExtensionSecs = value;
            }
        }

        public int FreeTimeExtendedOnDuration
        {
            get
            {
                return freeTimeExtendedOnDuration;
            }
            set
            {
                freeTimeExtendedOnDuration = value;
            }
        }

        public int FreeTimeExtendedDuration
        {
            get
            {
                return freeTimeExtendedDuration;
            }
            set
            {
                freeTimeExtendedDuration = value;
            }
        }

        public string ExtensionTimeDisplay
        {
            get
            {
                return extensionTimeDisplay;
            }
            set
            {
                extensionTimeDisplay = value;
                OnPropertyChanged("ExtensionTimeDisplay");
            }
        }

        public bool IsExtensionTimeVisibile
        {
            get
            {
                return isExtensionTimeVisibile;
            }
            set
            {
                isExtensionTimeVisibile = value;
                OnPropertyChanged("IsExtensionTimeVisibile");
            }
        }

        public byte EndSessionClicksNo
        {
            get
            {
                return endSessionClicksNo;
            }
            set
            {
                endSessionClicksNo = value;
            }
        }

        /// <summary>
        /// One extension step in seconds; the constructor sets it.
        /// </summary>
        public int ExtensionAllowedInSecs
        {
            get
            {
                return extensionAllowedInSecs;
            }
            set
            {
                extensionAllowedInSecs = value;
            }
        }

        public byte ExtensionAllowedNoOfTimes
        {
            get
            {
                return extensionAllowedNoOfTimes;
            }
            set
            {
                extensionAllowedNoOfTimes = value;
            }
        }

        public byte ExtensionPoppedUpNoOfTimes
        {
            get
            {
                return extensionPoppedUpNoOfTimes;
            }
            set
            {
                extensionPoppedUpNoOfTimes = value;
            }
        }

        public byte RedemptionPoppedUpNoOfTimes
        {
            get
            {
                return redemptionPoppedUpNoOfTimes;
            }
            set
            {
                redemptionPoppedUpNoOfTimes = value;
            }
        }

        public int ExtendDurationPopUpVisibleOnDuration
        {
            get
            {
                return extendDurationPopUpVisibleOnDuration;
            }
            set
            {
                extendDurationPopUpVisibleOnDuration = value;
            }
        }

        public int ClosingSessionOnDuration
        {
            get
            {
                return closingSessionOnDuration;
            }
            set
            {
                closingSessionOnDuration = value;
            }
        }

        public int ClosingSessionTries
        {
            get
            {
                return closingSessionTries;
            }
            set
            {
                closingSessionTries = value;
            }
        }

        /// <summary>
        /// Once true, every tick retries the close until the session is marked closed.
        /// </summary>
        public bool IsSessionCloseInitiatedForOnce
        {
            get
            {
                return isSessionCloseInitiatedForOnce;
            }
            set
            {
                isSessionCloseInitiatedForOnce = value;
            }
        }

        /// <summary>
        /// Decides whether a finished close leaves the screen through ClosePage.
        /// </summary>
        public bool ShouldCloseScreen
        {
            get
            {
                return shouldCloseScreen;
            }
            set
            {
                shouldCloseScreen = value;
            }
        }

        public string OtherPersonScreenName
        {
            get => otherPersonScreenName;
            set
            {
                otherPersonScreenName = value;
                OnPropertyChanged("OtherPersonScreenName");

            }
        }
        public string OtherPersonImageUrl
        {
            get => otherPersonImageUrl;
            set
            {
                otherPersonImageUrl = value;
                OnPropertyChanged("OtherPersonImageUrl");

            }
        }

        /// <summary>
        /// True once the invite got any outcome: accepted, declined, no response, or the 70-tick
        /// timeout.
        /// </summary>
        public bool IsInviteRequestRespCompleted
        {
            get => isInviteRequestRespCompleted;
            set
            {
                isInviteRequestRespCompleted = value;
                OnPropertyChanged("IsInviteRequestRespCompleted");
            }
        }


        public bool IsInviteRequestAccepted
        {
            get
            {
                return isInviteRequestAccepted;
            }
            set
            {
                isInviteRequestAccepted = value;
                OnPropertyChanged("IsInviteRequestAccepted");
            }
        }
        
        public bool IsPhoneCallInitiated
        {
            get
            {
                return isPhoneCallInitiated;
            }
            set
            {
                isPhoneCallInitiated = value;
                OnPropertyChanged("IsPhoneCallInitiated");
            }
        }

        public string PhoneCallToExpertStatusDisplay
        {
            get => phoneCallToExpertStatusDisplay;
            set
            {
                phoneCallToExpertStatusDisplay = value;
                OnPropertyChanged("PhoneCallToExpertStatusDisplay");
            }
        }


        public string PhoneCallToClientStatusDisplay
        {
            get => phoneCallToClientStatusDisplay;
            set
            {
                phoneCallToClientStatusDisplay = value;
                OnPropertyChanged("PhoneCallToClientStatusDisplay");
            }
        }

        public bool IsIconCloseVisible
        {
            get
            {
                return isIconCloseVisible;
            }
            set
            {
                isIconCloseVisible = value;
                OnPropertyChanged("IsIconCloseVisible");
            }
        }

        #endregion
        /// <summary>
        /// Returns a strictly increasing number based on CurrentMillis.Millis. If the clock value
        /// does not exceed the last result, the last result plus one is returned instead. For
        /// example, with a previous value of 1000 and a clock reading of 1000 it returns 1001, and
        /// a further call within the same millisecond returns 1002.
        /// </summary>
        public string generateUniqueNumber()
        {
            long now = CurrentMillis.Millis;

            if (now <= uniqueNumberprevious)
            {
                now = ++uniqueNumberprevious;
            }
            else
            {
                uniqueNumberprevious = now;
            }

            return now.ToString();
        }

        /// <summary>
        /// When a pushed page returns a value, the client is taken to billing, and then the call
        /// pages are removed for both parties.
        /// </summary>
        public override async void OnValueReceivedFromPushedPage(object inObj)
        {
            if (App.member.Id == SessionRequestObject.InitiatorUserId)
            {
                await (Xamarin.Forms.Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new ClientBillingPage() { BindingContext = new ClientBillingViewModel(Navigation, false, null) { Navigation = Navigation } });

            }
            (Xamarin.Forms.Application.Current.MainPage as RootPage).RemoveCallPagesIfExist();
        }
    }
}

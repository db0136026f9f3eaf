/*
 * Backs a session bill screen for one billing account entry. The constructor records the entry's
 * reference id and type and chooses whose data to read. It labels the session as phone or chat
 * from the entry's debit or credit type, and starts LoadBillingDetailCommand when the reference is
 * valid. The load handler fetches the bill details, relabels the session from its communication
 * mode, and rounds the paid and total durations from seconds up to whole minutes, with a minimum
 * of one. While a load runs, IsBusy makes a second start return immediately.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Pages.WebBrowser;
using BraroVan.ViewModels.Base;
using System;
using Xamarin.Forms;
using BraroVan.classes;

namespace BraroVan.ViewModels
{
    public class BillingDetailViewModel : BaseViewModel
    {
        readonly DataService _DataService = null;
        string memberId;
        bool activateScrollChanged;
        BillingDetail catalogBillingDetail;
        string billType;
        string refId;
        /// <summary>
        /// Holds the numeric BillingRefType of the entry as a byte. It is compared with enum values
        /// converted the same way.
        /// </summary>
        byte refTypeId;
        bool isSessionChargeTypePerMin;
        bool isBillingDetailAvailable;
        bool showExpertEarnings;
        decimal expertEarningsINR;
        BillingAccount billingAccount;
        bool isBillTypeChat;
        Member targetMember;
        BraroVan.classes.EventAggregator eventAggregator;

        //---------------------------------------
        public string Name => "Billing Detail";


        public string MemberId { get => memberId; set { memberId = value; OnPropertyChanged("MemberId"); } }
        public bool ActivateScrollChanged { get => activateScrollChanged; set { activateScrollChanged = value; } }
        public BillingDetail CatalogBillingDetail
        {
            get
            { return catalogBillingDetail; }
            set
            {
                catalogBillingDetail = value;
                OnPropertyChanged("CatalogBillingDetail");
            }
        }

        public string BillType { get => billType; set { billType = value; OnPropertyChanged("BillType"); } }
        public string RefId { get => refId; set { refId = value; } }
        public byte RefTypeId { get => refTypeId; set { refTypeId = value; } }
        public bool IsSessionChargeTypePerMin
        {
            get { return isSessionChargeTypePerMin; }
            set
            {
                isSessionChargeTypePerMin = value;
                OnPropertyChanged("IsSessionChargeTypePerMin");
            }
        }
        public bool IsBillingDetailAvailable
        {
            get { return isBillingDetailAvailable; }
            set
            {
                isBillingDetailAvailable = value;
                OnPropertyChanged("IsBillingDetailAvailable");
            }
        }
        public bool ShowExpertEarnings
        {
            get { return showExpertEarnings; }
            set
            {
                showExpertEarnings = value;
                OnPropertyChanged("ShowExpertEarnings");
            }
        }
        public decimal ExpertEarningsINR
        {
            get { return expertEarningsINR; }
            set
            {
                expertEarningsINR = value;
                OnPropertyChanged("ExpertEarningsINR");
            }
        }
        public BillingAccount BillingAccount
        {
            get { return billingAccount; }
            set
            {
                billingAccount = value;
                OnPropertyChanged("BillingAccount");
            }
        }
        public bool IsBillTypeChat
        {
            get { return isBillTypeChat; }
            set
            {
                isBillTypeChat = value;
                OnPropertyChanged("IsBillTypeChat");
            }
        }
        public Member TargetMember { get => targetMember; set { targetMember = value; } }

        /// <summary>
        /// _billingAccount must not be null, because its RefId and RefTypeId are read with no
        /// check.
        /// </summary>
        public BillingDetailViewModel(INavigation navigation, BillingAccount _billingAccount, bool _showExpertEarnings = false, Member _targetMember = null) : base(navigation)
        {
            Navigation = navigation;
            _DataService = new DataService();
            Title = "Session Details";
            
            BillingAccount = _billingAccount;
            // This value is overwritten just below. The final memberId is the target member's Id
            // when a target is given, otherwise the signed-in member's Id.
            memberId = App.member.Id;           
            if (_targetMember == null)
            {
                TargetMember = null;
                memberId = App.member.Id;
            }
            else
            {
                TargetMember = _targetMember;
                memberId = TargetMember.Id;
            }
            RefId = _billingAccount.RefId;
            // Convert.ToByte throws OverflowException for a reference type value above 255.
            RefTypeId = Convert.ToByte((int)_billingAccount.RefTypeId);
            // RefId must parse as a 64-bit integer; a non-numeric id throws FormatException out of
            // the constructor. A null id, an id of zero or less, or a type of zero skips the load.
            if (RefId != null && Convert.ToInt64(RefId) > 0 && RefTypeId > 0)
            {
                // The argument is not read; the handler uses the memberId field. The handler and
                // the code below both set BillType and IsBillTypeChat, and whichever runs last
                // decides the label.
                this.LoadBillingDetailCommand.Execute(memberId);
            }
            IsBillTypeChat = false;
            if (RefTypeId == Convert.ToByte((int)BillingRefType.Session))
            {
                // The session label comes from either the debit or the credit type. When neither
                // matches Session or ChatSession, BillType stays unset.
                if (BillingAccount.DebitTypeId == DebitType.Session || BillingAccount.CreditTypeId == CreditType.Session)
                {
                    BillType = "Phone Session";
                    IsBillTypeChat = false;
                }
                else if (BillingAccount.DebitTypeId == DebitType.ChatSession || BillingAccount.CreditTypeId == CreditType.ChatSession)
                {
                    BillType = "Chat Session";
                    IsBillTypeChat = true;
                }
            }
            else if (RefTypeId == Convert.ToByte((int)BillingRefType.FreeSessionCBP))
            {
                // A FreeSessionCBP entry is always labelled as a phone session.
                BillType = "Phone Session";
                IsBillTypeChat = false;
            }
            
            // Earnings are shown only on request, and are taken from the entry's credit amount.
            if (_showExpertEarnings)
            {
                ShowExpertEarnings = true;
                ExpertEarningsINR = _billingAccount.CreditINR;
            }
        }

        #region LoadBillingDetailCommand
        Command loadBillingDetailCommand;
        public Command LoadBillingDetailCommand
        {
            get { return loadBillingDetailCommand ?? (loadBillingDetailCommand = new Command(ExecuteLoadBillingDetailCommand)); }
        }
        /// <summary>
        /// Fetches the bill for memberId, RefId and RefTypeId, sets the label and charge flags, and
        /// then fills in the minute fields derived from the second counts.
        /// </summary>
        async void ExecuteLoadBillingDetailCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            LoadBillingDetailCommand.ChangeCanExecute();

            try
            {
                CatalogBillingDetail = await _DataService.GetBillDetails(memberId,RefId, RefTypeId);
                if (CatalogBillingDetail != null)
                {
                    IsBillingDetailAvailable = true;
                }
                // A P2P mode gives the phone label and a Chat mode gives the chat label. Any other
                // mode keeps the label set by the constructor.
                if (CatalogBillingDetail.SessionCommMode == SessionCommMode.P2P)
                {
                    BillType = "Phone Session";
                    IsBillTypeChat = false;
                }
                else if (CatalogBillingDetail.SessionCommMode == SessionCommMode.Chat)
                {
                    BillType = "Chat Session";
                    IsBillTypeChat = true;
                }
                // The flag is only ever set to true here, never back to false.
                if (CatalogBillingDetail.SessionChargeType == SessionChargeType.PerMinute)
                {
                    IsSessionChargeTypePerMin = true;
                }
                // Rounds the seconds up to whole minutes. For example, 125 s gives min1 2 and sec1
                // 5, so PaidDurationMin becomes 3, while 120 s gives exactly 2.
                int min1 = CatalogBillingDetail.PaidDuration / 60;
                int sec1 = CatalogBillingDetail.PaidDuration % 60;
                // Anything under a minute, including 0 s, is shown as 1 minute.
                if (min1 == 0)
                {
                    CatalogBillingDetail.PaidDurationMin = 1;
                }
                else
                {
                    if (sec1 >= 1)
                    {
                        CatalogBillingDetail.PaidDurationMin = min1 + 1;
                    }
                    else
                    {
                        CatalogBillingDetail.PaidDurationMin = min1;
                    }
                }
                // The total duration uses the same rounding: 3600 s gives 60 minutes, 3601 s gives
                // 61, and 30 s gives 1.
                int min2 = CatalogBillingDetail.TotalSessionDuration / 60;
                int sec2 = CatalogBillingDetail.TotalSessionDuration % 60;
                if (min2 == 0)
                {
                    CatalogBillingDetail.TotalSessionDurationMin = 1;
                }
                else
                {
                    if (sec2 >= 1)
                    {
                        CatalogBillingDetail.TotalSessionDurationMin = min2 + 1;
                    }
                    else
                    {
                        CatalogBillingDetail.TotalSessionDurationMin = min2;
                    }
                }
                // Raised again because the minute fields were changed on the object after the
                // CatalogBillingDetail setter had already notified, so views must re-read it.
                this.OnPropertyChanged("CatalogBillingDetail");
            }
            catch (Exception err)
            {
                err.Message.ToString();
            }
            finally
            {
                // Runs even when the fetch or the rounding throws, so later loads are not blocked
                // by a busy flag left set.
                IsBusy = false;
                LoadBillingDetailCommand.ChangeCanExecute();
            }
        }
        #endregion
    }
}

/*
 * Shows the unpaid earnings and paged service-billing statement of a member (App.member, or a
 * given target member), and opens a detail page for a tapped entry. On first initialization the
 * constructor runs the earnings update command. That command asks the data service to update the
 * member's expert account and, in its finally block, starts the load command. Each load fetches up
 * to PageSize entries using LowestExpertAccountId as a cursor, appends them to BillingAccounts and
 * lowers the cursor. Both commands check and set the base IsBusy flag, so while one runs the other
 * returns without work.
 */
using System;
using System.Collections.ObjectModel;
using BraroVan.Models;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class ExpertEarningsViewModel : BaseViewModel
    {


        #region Fields
        /// <summary>
        /// Typed as IDataService, but the constructor, the only place that assigns it, creates a
        /// DataService.
        /// </summary>
        private readonly IDataService _DataService;


        private readonly bool isPerformingBillingUpdation;

        private ObservableCollection<BillingAccount> billingAccounts;


        private string memberId;

        /// <summary>
        /// Statement type sent to GetBillingStatementAsync: the decimal string of the
        /// BillingType.Service enum value.
        /// </summary>
        private string billingtypeid;

        /// <summary>
        /// Balance after the first entry of the first non-empty page; UnpaidEarningsVisible turns
        /// true when it is set.
        /// </summary>
        private decimal unpaidEarnings;
        private bool unpaidEarningsVisible;

        private Byte pagesize;
        private int rowsDone;

        private bool isMoreOldDataExist;
        private bool isLoadingOldData;
        private bool isLoadingNewData;
        private bool activateScrollChanged;

        /// <summary>
        /// Paging cursor: the smallest AccountId appended so far, 0 until the first item arrives.
        /// </summary>
        private long lowestExpertAccountId;

        private bool fetchOld;

        private bool isBillingAccountsCountZero;

        private BraroVan.classes.EventAggregator eventAggregator;

        #endregion



        #region "Properties"

        public string Name => "Expert Earnings";

        public bool IsPerformingBillingUpdation { get { return isPerformingBillingUpdation; } }


        public ObservableCollection<BillingAccount> BillingAccounts
        {
            get { return billingAccounts; }
            set
            {
                billingAccounts = value;
                OnPropertyChanged("BillingAccounts");
            }
        }

        public string MemberId
        {
            get { return memberId; }
            set
            {
                memberId = value;
                OnPropertyChanged("MemberId");
            }
        }


        public string BillingTypeId
        {
            get { return billingtypeid; }
            set
            {
                billingtypeid = value;
                OnPropertyChanged("BillingTypeId");
            }
        }

        public decimal UnpaidEarnings
        {
            get { return unpaidEarnings; }
            set
            {
                unpaidEarnings = value;
                OnPropertyChanged("UnpaidEarnings");
            }
        }

        public bool UnpaidEarningsVisible
        {
            get { return unpaidEarningsVisible; }
            set
            {
                unpaidEarningsVisible = value;
                OnPropertyChanged("UnpaidEarningsVisible");
            }
        }

        /// <summary>
        /// In this class the PageSize setter raises no change notification; as a byte the value is
        /// limited to 0–255.
        /// </summary>
        public Byte PageSize
        {
            get { return pagesize; }
            set
            {
                pagesize = value;

            }
        }

        public int RowsDone
        {
            get { return rowsDone; }
            set
            {
                rowsDone = value;
                OnPropertyChanged("RowsDone");
            }
        }

        public bool IsMoreOldDataExist
        {
            get { return isMoreOldDataExist; }
            set
            {
                isMoreOldDataExist = value;

            }
        }

        public bool IsLoadingOldData
        {
            get { return isLoadingOldData; }
            set
            {
                isLoadingOldData = value;
                OnPropertyChanged("IsLoadingOldData");
            }

        }
        public bool IsLoadingNewData
        {
            get { return isLoadingNewData; }
            set
            {
                isLoadingNewData = value;
                OnPropertyChanged("IsLoadingNewData");
            }
        }

        public bool ActivateScrollChanged
        {
            get { return activateScrollChanged; }
            set
            {
                activateScrollChanged = value;

            }
        }

        public long LowestExpertAccountId
        {
            get { return lowestExpertAccountId; }
            set { lowestExpertAccountId = value; }
        }


        public bool FetchOld
        {
            get { return fetchOld; }
            set { fetchOld = value; }
        }

        /// <summary>
        /// True only after a successful load left BillingAccounts empty; a failed load keeps the
        /// previous value.
        /// </summary>
        public bool IsBillingAccountsCountZero
        {
            get
            {
                return isBillingAccountsCountZero;
            }
            set
            {
                isBillingAccountsCountZero = value;
                OnPropertyChanged("IsBillingAccountsCountZero");
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// The paging fields are set before the update command runs, because its finally block
        /// starts a load that reads them. A target member only supplies memberId and is not stored.
        /// </summary>
        public ExpertEarningsViewModel(INavigation navigation, bool _isPerformingBillingUpdation = false, Member _targetMember = null) : base(navigation)
        {

            Navigation = navigation;
            Title = "Expert Earnings";

            if (_targetMember == null)
            {

                memberId = App.member.Id;
            }
            else
            {

                memberId = _targetMember.Id;
            }
            billingtypeid = ((int)BillingType.Service).ToString();

            isPerformingBillingUpdation = _isPerformingBillingUpdation;

            billingAccounts = new ObservableCollection<BillingAccount>();
            _DataService = new DataService();
            if (!IsInitialized)
            {

                PageSize = 15;
                RowsDone = 0;
                IsMoreOldDataExist = true;

                LowestExpertAccountId = 0;
                FetchOld = true;

                // The argument is ignored because the command wraps a parameterless action; the
                // async void update can keep running after the constructor returns.
                UpdateExpertEarningsInExpertAccountCommand.Execute(memberId);




                IsInitialized = true;

            }

        }



        #endregion



        #region "Commands"



        private Command loadExpertAccountCommand;
        public Command LoadExpertAccountCommand =>
            loadExpertAccountCommand ?? (loadExpertAccountCommand = new Command(ExecuteLoadExpertAccountCommand));

        /// <summary>
        /// Fetches and appends one page; returns at once while a load or update holds IsBusy.
        /// </summary>
        async void ExecuteLoadExpertAccountCommand()
        {
            if (IsBusy)
                return;
            this.IsBusy = true;
            this.IsLoadingOldData = true;
            bool IsDataFetched = false;
            LoadExpertAccountCommand.ChangeCanExecute();

            try
            {

                // Example: the first call passes cursor 0; after entries with AccountIds 50, 47
                // and 49 the cursor becomes 47, and the next call passes that value.
                var chechAccounts = await _DataService.GetBillingStatementAsync(memberId, billingtypeid, FetchOld, LowestExpertAccountId, PageSize);
                var tempBillingAccounts = new ObservableCollection<BillingAccount>(chechAccounts);


                // An empty page clears IsMoreOldDataExist and leaves the list and the cursor
                // alone.
                if (tempBillingAccounts.Count == 0)
                {
                    this.IsMoreOldDataExist = false;

                }
                else
                {
                    foreach (var item in tempBillingAccounts)
                    {
                        // RowsDone is 0 only before the first entry is appended, so UnpaidEarnings
                        // comes from that entry's balance after its transaction, and later pages
                        // never replace it.
                        if (RowsDone == 0)
                        {
                            UnpaidEarnings = item.BalanceAfterTransINR;
                            UnpaidEarningsVisible = true;

                        }
                        RowsDone += 1;
                        BillingAccounts.Add(item);
                        ActivateScrollChanged = true;
                        if (LowestExpertAccountId == 0)
                        {
                            LowestExpertAccountId = item.AccountId;
                        }
                        else
                        if (item.AccountId < LowestExpertAccountId)
                        {
                            LowestExpertAccountId = item.AccountId;
                        }
                    }

                }

                IsDataFetched = true;

            }
            catch (Exception e)
            {
                // The message is dropped and ActivateScrollChanged is turned off; IsDataFetched
                // stays false.
                string eextra = e.Message.ToString();
                ActivateScrollChanged = false;
            }

            finally
            {
                this.IsBusy = false;
                this.IsLoadingOldData = false;
                LoadExpertAccountCommand.ChangeCanExecute();
                // An empty list sets IsBillingAccountsCountZero only if the request succeeded, so
                // a failed first load leaves the flag unchanged.
                if (BillingAccounts.Count > 0)
                {
                    IsBillingAccountsCountZero = false;
                }
                else
                if (BillingAccounts.Count == 0)
                {
                    if (IsDataFetched == true)
                    {
                        IsBillingAccountsCountZero = true;
                    }

                }
            }
        }


        private Command redirectToBillingDetailCommand;
        public Command RedirectToBillingDetailCommand =>
            redirectToBillingDetailCommand ?? (redirectToBillingDetailCommand = new Command<BillingAccount>(ExecuteRedirectToBillingDetailCommand));

        /// <summary>
        /// Opens a detail page only when RefId parses as a long above 0, and unlisted entry types
        /// do nothing. Unlike the client statement, no CatalogTargetMemberDetails is passed on.
        /// </summary>
        public async void ExecuteRedirectToBillingDetailCommand(BillingAccount _billingAccount)
        {

            long refid = 0;
            bool refresult = long.TryParse(_billingAccount.RefId, out refid);
            BillingRefType reftype = (BillingRefType)_billingAccount.RefTypeId;

            if (refresult == true)
            {
                if (refid > 0)
                {
                    switch (_billingAccount.RefTypeId)
                    {
                        case (BillingRefType)(int)BillingRefType.Session:
                        case (BillingRefType)(int)BillingRefType.Appointment:

                            // Session and Appointment entries open BillingDetailViewModel with its
                            // IsAppointment argument set to true.
                            var IsAppointment = true;
                            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage
                            {
                                BindingContext = new BillingDetailViewModel(Navigation, _billingAccount, IsAppointment)
                                {
                                    Navigation = this.Navigation
                                }
                            });

                            break;

                        case (BillingRefType)(int)BillingRefType.ClientService:
                            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage
                            {
                                BindingContext = new BillingDetailOrderViewModel(Navigation, _billingAccount)
                                {
                                    Navigation = this.Navigation
                                }
                            });
                            break;

                        case (BillingRefType)(int)BillingRefType.Order:
                        case (BillingRefType)(int)BillingRefType.Product:
                            // Order and Product entries pass false and true to the order detail
                            // view model, while ClientService entries above use its defaults.
                            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage
                            {
                                BindingContext = new BillingDetailOrderViewModel(Navigation, _billingAccount, false, true)
                                {
                                    Navigation = this.Navigation
                                }
                            });

                            break;
                    }
                }

            }
        }


        private Command updateExpertEarningsInExpertAccountCommand;
        public Command UpdateExpertEarningsInExpertAccountCommand =>
            updateExpertEarningsInExpertAccountCommand ?? (updateExpertEarningsInExpertAccountCommand = new Command(ExecuteUpdateExpertEarningsInExpertAccountCommand));

        /// <summary>
        /// Updates the member's expert account so that the load it chains to reads current entries.
        /// </summary>
        async void ExecuteUpdateExpertEarningsInExpertAccountCommand()
        {
            if (IsBusy)
                return;
            this.IsBusy = true;
            UpdateExpertEarningsInExpertAccountCommand.ChangeCanExecute();

            try
            {
                var params1 = new BillingAccount();
                // Convert here is System.Convert: a null memberId gives 0 rather than throwing,
                // while a non-numeric one throws FormatException, which the catch swallows.
                params1.UserId = Convert.ToInt64(memberId);
                await _DataService.UpdateExpertEarningsInExpertAccountForAllTypes(params1);
            }
            catch (Exception e)
            {
                string eextra = e.Message.ToString();

            }
            finally
            {
                // IsBusy is cleared before the load starts, since the load returns at once while
                // it is set. Being in finally, the load runs whether or not the update succeeded.
                this.IsBusy = false;
                UpdateExpertEarningsInExpertAccountCommand.ChangeCanExecute();
                LoadExpertAccountCommand.Execute(memberId);

            }


        }


        #endregion



    }
}

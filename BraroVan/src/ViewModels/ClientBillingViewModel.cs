/*
 * Shows a member's client-account billing statement as a paged list with the available balance,
 * and opens a detail page for a tapped entry. The constructor picks the member (App.member, or a
 * given target member) and, on first initialization, runs the sync command. That command asks
 * DataService to sync the client account and, in its finally block, starts the load command, so
 * the list is loaded even when the sync fails. Each load fetches up to PageSize entries using
 * LowestClientAccountId as a cursor, appends them to BillingAccounts and lowers the cursor. Both
 * commands check and set the base IsBusy flag, so while one runs the other returns without work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class ClientBillingViewModel : BaseViewModel
    {


        #region Fields

        /// <summary>
        /// Set only by the constructor and exposed read-only through IsPerformingBillingUpdation.
        /// </summary>
        private readonly bool isPerformingBillingUpdation;

        /// <summary>
        /// Created empty by the constructor; loads append to this same instance item by item.
        /// </summary>
        private ObservableCollection<BillingAccount> billingAccounts;

        private readonly DataService _DataService;

        /// <summary>
        /// Id of the member whose statement is shown; the sync command also parses it as a long, so
        /// it must hold a numeric string.
        /// </summary>
        private string memberId;

        /// <summary>
        /// Statement type sent to GetBillingStatementAsync, held as the decimal string of the
        /// BillingType.ClientAccount enum value.
        /// </summary>
        private string billingtypeid;

        /// <summary>
        /// Number of entries requested per load; as a byte it is limited to 0–255, and the
        /// constructor sets 15.
        /// </summary>
        private Byte pagesize;
        private int rowsDone;

        private bool isMoreOldDataExist;
        private bool isLoadingOldData;
        private bool isLoadingNewData;
        private decimal availableBalance;
        private bool availableBalanceVisible;
        private bool activateScrollChanged;

        /// <summary>
        /// Paging cursor: the smallest AccountId appended so far, with 0 meaning nothing has been
        /// loaded yet.
        /// </summary>
        private long lowestClientAccountId;

        private bool fetchOld;

        private bool isBillingAccountsCountZero;

        private BraroVan.classes.EventAggregator eventAggregator;
        #endregion



        #region "Properties"
        private Member targetMember;
        /// <summary>
        /// Null when the statement belongs to App.member; when set, the sync excludes the running
        /// session and detail pages receive the catalog target member.
        /// </summary>
        public Member TargetMember
        {
            get
            {
                return targetMember;
            }
            set
            {
                targetMember = value;
            }
        }


        public string Name => "Client Billing";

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

        public Byte PageSize
        {
            get { return pagesize; }
            set
            {
                pagesize = value;
                OnPropertyChanged("PageSize");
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

        /// <summary>
        /// Cleared once a load returns an empty page; this setter raises no change notification.
        /// </summary>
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

        public decimal AvailableBalance
        {
            get { return availableBalance; }
            set
            {
                availableBalance = value;
                OnPropertyChanged("AvailableBalance");
            }
        }

        public bool AvailableBalanceVisible
        {
            get { return availableBalanceVisible; }
            set
            {
                availableBalanceVisible = value;
                OnPropertyChanged("AvailableBalanceVisible");
            }
        }

        /// <summary>
        /// Set true when an item is appended and false when a load fails; like
        /// LowestClientAccountId and FetchOld it raises no change notification.
        /// </summary>
        public bool ActivateScrollChanged
        {
            get { return activateScrollChanged; }
            set
            {
                activateScrollChanged = value;
            }
        }

        public long LowestClientAccountId
        {
            get { return lowestClientAccountId; }
            set { lowestClientAccountId = value; }
        }


        public bool FetchOld
        {
            get { return fetchOld; }
            set { fetchOld = value; }
        }


        /// <summary>
        /// True only after a load that succeeded left BillingAccounts empty; a failed load keeps
        /// the previous value.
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
        /// Order matters: memberId, billingtypeid, the empty collection, the DataService and the
        /// paging fields must all be set before UpdateClientDebitsInClientAccountCommand runs,
        /// because the load it chains to reads each of them.
        /// </summary>
        public ClientBillingViewModel(INavigation navigation, bool _isPerformingBillingUpdation = false, Member _targetMember = null) : base(navigation)
        {

            Navigation = navigation;
            Title = "Billing Summary";

            if (_targetMember == null)
            {
                this.TargetMember = null;
                memberId = App.member.Id;
            }
            else
            {
                this.TargetMember = _targetMember;
                memberId = _targetMember.Id;
            }
            billingtypeid = ((int)BillingType.ClientAccount).ToString();

            isPerformingBillingUpdation = _isPerformingBillingUpdation;

            billingAccounts = new ObservableCollection<BillingAccount>();
            _DataService = new DataService();
            // IsInitialized comes from the base class; this guard keeps the paging defaults and
            // the first sync from running again when it is already set.
            if (!IsInitialized)
            {

                PageSize = 15;
                RowsDone = 0;
                IsMoreOldDataExist = true;

                LowestClientAccountId = 0;
                FetchOld = true;

                // The argument is ignored because the command wraps a parameterless action. The
                // handler is async void, so the constructor continues after its first await and
                // can return before the sync and load finish.
                UpdateClientDebitsInClientAccountCommand.Execute(memberId);



                IsInitialized = true;

            }

        }



        #endregion



        #region "Commands"



        private Command loadClientAccountCommand;
        /// <summary>
        /// Created lazily on first access and then reused, so ChangeCanExecute calls and bindings
        /// all target the same instance.
        /// </summary>
        public Command LoadClientAccountCommand =>
            loadClientAccountCommand ?? (loadClientAccountCommand = new Command(ExecuteLoadClientAccountCommand));

        /// <summary>
        /// Fetches one page and appends it. If a sync or another load holds IsBusy, the call
        /// returns without doing anything.
        /// </summary>
        async void ExecuteLoadClientAccountCommand()
        {
            if (IsBusy)
                return;
            this.IsBusy = true;
            this.IsLoadingOldData = true;
            LoadClientAccountCommand.ChangeCanExecute();
            bool IsDataFetched = false;

            try
            {

                // Cursor example: the first call passes LowestClientAccountId 0 with FetchOld
                // true; after a page with AccountIds 120, 118 and 105, the next call passes 105.
                var chechAccounts = await _DataService.GetBillingStatementAsync(memberId, billingtypeid, FetchOld, LowestClientAccountId, PageSize);
                var tempBillingAccounts = new ObservableCollection<BillingAccount>(chechAccounts);


                // An empty page ends paging by clearing IsMoreOldDataExist; the collection and the
                // cursor stay as they were.
                if (tempBillingAccounts.Count == 0)
                {
                    this.IsMoreOldDataExist = false;

                }
                else
                {
                    foreach (var item in tempBillingAccounts)
                    {
                        // RowsDone is 0 only for the first entry of the first non-empty page. So
                        // AvailableBalance is taken once, from that entry's balance after its
                        // transaction, and later pages never change it.
                        if (RowsDone == 0)
                        {
                            AvailableBalance = item.BalanceAfterTransINR;
                            AvailableBalanceVisible = true;



                        }
                        RowsDone += 1;
                        BillingAccounts.Add(item);
                        ActivateScrollChanged = true;
                        // Tracks the minimum AccountId whatever order the entries arrive in; 0 is
                        // treated as unset, so the first item always replaces it.
                        if (LowestClientAccountId == 0)
                        {
                            LowestClientAccountId = item.AccountId;
                        }
                        else
                        if (item.AccountId < LowestClientAccountId)
                        {
                            LowestClientAccountId = item.AccountId;
                        }

                    }

                }


                // Reached only when the fetch and the appends did not throw; the finally block
                // uses it to tell an empty result from a failed request.
                IsDataFetched = true;

            }
            catch (Exception e)
            {
                // The error message is read into a local and dropped, so nothing reaches the UI;
                // only ActivateScrollChanged records the failure.
                string eextra = e.Message.ToString();
                ActivateScrollChanged = false;
            }

            finally
            {
                // IsBusy must be cleared here for any later load or sync to run, since both return
                // at once while it is set.
                this.IsBusy = false;
                this.IsLoadingOldData = false;
                LoadClientAccountCommand.ChangeCanExecute();
                // Example: a first load that throws leaves BillingAccounts empty and IsDataFetched
                // false, so IsBillingAccountsCountZero keeps its previous value.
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

        /// <summary>
        /// Appends each item in order. It is marked async but awaits nothing, so it finishes
        /// synchronously; an empty collection adds nothing.
        /// </summary>
        async Task AddItemsInCollection(ObservableCollection<BillingAccount> tempBillingAccounts)
        {
            if (tempBillingAccounts.Count > 0)
            {
                foreach (var item in tempBillingAccounts)
                {
                    BillingAccounts.Add(item);
                }
            }
        }


        /// <summary>
        /// Copies any sequence into a new ObservableCollection of object.
        /// </summary>
        public ObservableCollection<object> Convert(IEnumerable original)
        {
            return new ObservableCollection<object>(original.Cast<object>());
        }

        public ObservableCollection<T> Convert<T>(IEnumerable<T> original)
        {
            return new ObservableCollection<T>(original);
        }

        /// <summary>
        /// Cast throws InvalidCastException during the copy if an element is not a T.
        /// </summary>
        public ObservableCollection<T> Convert<T>(IEnumerable original)
        {
            return new ObservableCollection<T>(original.Cast<T>());
        }

        /// <summary>
        /// Starts MyAsyncMethod without waiting and returns a fixed string at once, before the
        /// merge has finished. A fault in the merge reaches only OnMyAsyncMethodFailed.
        /// </summary>
        public string GetStringData(IEnumerable<BillingAccount> tempCollection)
        {
            MyAsyncMethod(tempCollection).ContinueWith(OnMyAsyncMethodFailed, TaskContinuationOptions.OnlyOnFaulted);
            return "hello world";
        }

        /// <summary>
        /// On a thread-pool thread, builds a new collection of the current BillingAccounts followed
        /// by tempCollection and assigns it to BillingAccounts. The old collection instance is
        /// replaced, not extended, and the setter raises the property change.
        /// </summary>
        public async Task MyAsyncMethod(IEnumerable<BillingAccount> tempCollection)
        {
            await Task.Run(() =>
            {
                IEnumerable<BillingAccount> aggregation = BillingAccounts;
                aggregation = aggregation.Concat(tempCollection);
                BillingAccounts = this.Convert<BillingAccount>(aggregation);
            });
        }


        /// <summary>
        /// Runs only for a faulted merge task and does nothing with it.
        /// </summary>
        public static void OnMyAsyncMethodFailed(Task task)
        {
        }








        public void RedirectToBillDetailCommand()
        {

        }

        private Command redirectToBillingDetailCommand;
        public Command RedirectToBillingDetailCommand =>
            redirectToBillingDetailCommand ?? (redirectToBillingDetailCommand = new Command<BillingAccount>(ExecuteRedirectToBillingDetailCommand));

        /// <summary>
        /// Opens a detail page for a tapped statement entry. Nothing happens unless RefId parses as
        /// a long greater than 0; a null or non-numeric RefId makes TryParse return false. Entry
        /// types other than Session, Appointment, Expense and Order are ignored.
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

                            if (this.TargetMember == null)
                            {
                                // Pages are pushed onto the Detail navigation of the app's main
                                // page, which must be a MasterDetailPage for the cast to yield a
                                // page. This view model's Navigation is handed to the new view
                                // model.
                                await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage
                                {
                                    BindingContext = new BillingDetailViewModel(Navigation, _billingAccount)
                                    {
                                        CatalogTargetMemberDetails = this.CatalogTargetMemberDetails,
                                        Navigation = this.Navigation
                                    }
                                });
                            }
                            else
                            {
                                // With a target member, the detail view model also receives false
                                // and the TargetMember of the base-class
                                // CatalogTargetMemberDetails.
                                await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage
                                {
                                    BindingContext = new BillingDetailViewModel(Navigation, _billingAccount, false, this.CatalogTargetMemberDetails.TargetMember)
                                    {
                                        CatalogTargetMemberDetails = this.CatalogTargetMemberDetails,

                                        Navigation = this.Navigation
                                    }
                                });
                            }

                            break;

                        case (BillingRefType)(int)BillingRefType.Expense:
                            // Expense entries open the order detail page with the view model's
                            // default flags.
                            await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage
                            {
                                BindingContext = new BillingDetailOrderViewModel(Navigation, _billingAccount)
                                {
                                    CatalogTargetMemberDetails = this.CatalogTargetMemberDetails,
                                    Navigation = this.Navigation
                                }
                            });
                            break;

                        case (BillingRefType)(int)BillingRefType.Order:

                            if (this.TargetMember == null)
                            {
                                // Order entries pass true and false to the order detail view
                                // model; the target-member branch adds the catalog target member,
                                // as for sessions.
                                await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage
                                {
                                    BindingContext = new BillingDetailOrderViewModel(Navigation, _billingAccount, true, false)
                                    {
                                        CatalogTargetMemberDetails = this.CatalogTargetMemberDetails,
                                        Navigation = this.Navigation
                                    }
                                });
                            }
                            else
                            {
                                await (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage
                                {
                                    BindingContext = new BillingDetailOrderViewModel(Navigation, _billingAccount, true, false, this.CatalogTargetMemberDetails.TargetMember)
                                    {
                                        CatalogTargetMemberDetails = this.CatalogTargetMemberDetails,
                                        Navigation = this.Navigation
                                    }
                                });

                            }

                            break;
                    }
                }

            }
        }











        private Command updateClientDebitsInClientAccountCommand;
        public Command UpdateClientDebitsInClientAccountCommand =>
            updateClientDebitsInClientAccountCommand ?? (updateClientDebitsInClientAccountCommand = new Command(ExecuteUpdateClientDebitsInClientAccountCommand));

        /// <summary>
        /// Syncs the member's client account before the first load. long.Parse throws on a null or
        /// non-numeric memberId, and the catch swallows that like any service error.
        /// </summary>
        async void ExecuteUpdateClientDebitsInClientAccountCommand()
        {
            if (IsBusy)
                return;
            this.IsBusy = true;
            UpdateClientDebitsInClientAccountCommand.ChangeCanExecute();



            try
            {
                var params1 = new BillingAccount();
                params1.UserId = long.Parse(memberId);
                // A target member sets ExcludeRunningSession to true; for App.member's own
                // statement it is false.
                if (this.TargetMember == null)
                {
                    params1.ExcludeRunningSession = false;

                }
                else
                {
                    params1.ExcludeRunningSession = true;

                }
                await _DataService.SyncClientAccountForAllTypes(params1);

            }
            catch (Exception e)
            {
                string eextra = e.Message.ToString();

            }
            finally
            {
                // IsBusy is cleared before the load starts, because the load's own IsBusy check
                // would otherwise make it return at once. Being in finally, the load runs whether
                // or not the sync succeeded; the argument to Execute is ignored.
                this.IsBusy = false;
                UpdateClientDebitsInClientAccountCommand.ChangeCanExecute();
                LoadClientAccountCommand.Execute(memberId);
            }


        }





        #endregion




    }
}

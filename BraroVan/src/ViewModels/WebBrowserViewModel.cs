/*
 * Backs a page that shows a web address for payment processing and holds the order that payment is
 * for. The constructor sets up the page chrome and title and marks navigation as in progress
 * before assigning the URL, so bindings already see IsNavigating as true when WebAddress changes.
 * Back presses are passed on to subscribers of OnBackButtonClicked and guarded by IsBusy, so
 * overlapping presses are ignored.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Web browser View Model.
    /// </summary>
    public class WebBrowserViewModel : BaseViewModel
    {
        #region Fields

        private string _webAddress;

        obOrder _CatalogOrder;


        private bool isNavigating;

        private EventAggregator _eventAggregator;


        #endregion Fields

        #region Properties

        public string Name => "Browser";

        /// <summary>
        /// Gets or sets the web address.
        /// </summary>
        /// <value>The web address.</value>
        public string WebAddress
        {
            get { return _webAddress; }
            set
            {
                _webAddress = value;
                OnPropertyChanged("WebAddress");
            }
        }

        public obOrder CatalogOrder
        {
            get { return _CatalogOrder; }
            set
            {
                _CatalogOrder = value;
                OnPropertyChanged("CatalogOrder");
            }
        }

        public bool IsNavigating
        {
            get { return isNavigating; }
            set
            {
                isNavigating = value;
                OnPropertyChanged("IsNavigating");
            }
        }

        /// <summary>
        /// Raised by the back command. This view model does not navigate itself and leaves that to
        /// subscribers.
        /// </summary>
        public event Action OnBackButtonClicked;

        #endregion Properties

        #region Constructor

        public WebBrowserViewModel(INavigation navigation, string url, obOrder _Order) :
            base(navigation, null)
        {
            IsIconHamburgerVisible = false;
            IsIconBackVisible = true;
            CatalogOrder = _Order;
            Title = "Payment Processing";
            IsNavigating = true;
            // OnViewModelLoad contains no await, so it runs synchronously and WebAddress is set
            // before the constructor returns.
            OnViewModelLoad(url);
        }

        private async Task OnViewModelLoad(string url)
        {
            WebAddress = url;
        }

        #endregion Constructor

        #region Commands

        /// <summary>
        /// Executes when on back button clicked command is invoked.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public override async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            // A second press while a handler is still running returns at once. ChangeCanExecute
            // asks bound controls to re-check whether the command can run.
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            OnBackButtonClickCommand.ChangeCanExecute();
            try
            {
                OnBackButtonClicked.Invoke();
                return;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                // Running in finally, this resets IsBusy even when the handler throws, so the back
                // command works again afterwards.
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }

        #endregion Commands
    }
}

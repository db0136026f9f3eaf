using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Statics;
using Xamarin.Forms;

namespace BraroVan.ViewModels.Base
{
    /// <summary>
    /// Root of the app's view models: property change notification, the busy flag, the page
    /// title, the navigation the view model pushes on, and the top bar / bottom menu switches
    /// the main page template binds to (BindingContext.IsIconBackVisible etc.).
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region Constructors

        public BaseViewModel()
        {
            isAppForAdmin = AppObject.IsAppForAdmin;
        }

        /// <summary>
        /// Subclasses call it as base(navigation), base(navigation, null), base(null, null),
        /// base(navigation: null, eventAggregator: null) and base(page: null, navigation: null).
        /// </summary>
        public BaseViewModel(INavigation navigation, classes.EventAggregator eventAggregator = null, Page page = null) : this()
        {
            // Subclasses that listen to the event aggregator keep their own reference to it.
            Navigation = navigation;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        public INavigation Navigation { get; set; }

        /// <summary>
        /// Whatever the page that opened this one wants back when the flow ends (handed on to
        /// App.GoToRootSolo).
        /// </summary>
        public object ReturnPageObj { get; set; }

        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; OnPropertyChanged(nameof(IsBusy)); }
        }

        bool isInitialized;
        public bool IsInitialized
        {
            get { return isInitialized; }
            set { isInitialized = value; OnPropertyChanged(nameof(IsInitialized)); }
        }

        string title;
        public virtual string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        string subtitle;
        public string Subtitle
        {
            get { return subtitle; }
            set { subtitle = value; OnPropertyChanged(nameof(Subtitle)); }
        }

        string icon;
        public string Icon
        {
            get { return icon; }
            set { icon = value; OnPropertyChanged(nameof(Icon)); }
        }

        bool isIconBackVisible = false;
        public bool IsIconBackVisible
        {
            get { return isIconBackVisible; }
            set { isIconBackVisible = value; OnPropertyChanged(nameof(IsIconBackVisible)); }
        }

        bool isIconHamburgerVisible = true;
        public bool IsIconHamburgerVisible
        {
            get { return isIconHamburgerVisible; }
            set { isIconHamburgerVisible = value; OnPropertyChanged(nameof(IsIconHamburgerVisible)); }
        }

        bool isHomeMenuVisible = true;
        public bool IsHomeMenuVisible
        {
            get { return isHomeMenuVisible; }
            set { isHomeMenuVisible = value; OnPropertyChanged(nameof(IsHomeMenuVisible)); }
        }

        bool isInternetAvailable = true;
        public bool IsInternetAvailable
        {
            get { return isInternetAvailable; }
            set { isInternetAvailable = value; OnPropertyChanged(nameof(IsInternetAvailable)); }
        }

        bool isAppForAdmin;
        /// <summary>
        /// Starts as AppObject.IsAppForAdmin; TargetMemberView and the admin menu rows bind to it.
        /// </summary>
        public bool IsAppForAdmin
        {
            get { return isAppForAdmin; }
            set { isAppForAdmin = value; OnPropertyChanged(nameof(IsAppForAdmin)); }
        }

        obTargetMemberDetails catalogTargetMemberDetails;
        /// <summary>
        /// The member an admin is acting for (null when the user acts for himself).
        /// </summary>
        public obTargetMemberDetails CatalogTargetMemberDetails
        {
            get { return catalogTargetMemberDetails; }
            set { catalogTargetMemberDetails = value; OnPropertyChanged(nameof(CatalogTargetMemberDetails)); }
        }


        bool isRedirectToAddEmailNotificationBtnVisible;
        /// <summary>
        /// Shows TargetMemberView's button to the e-mail notification page (admin acting for a member).
        /// </summary>
        public bool IsRedirectToAddEmailNotificationBtnVisible
        {
            get { return isRedirectToAddEmailNotificationBtnVisible; }
            set { isRedirectToAddEmailNotificationBtnVisible = value; OnPropertyChanged(nameof(IsRedirectToAddEmailNotificationBtnVisible)); }
        }

        #endregion

        #region Commands

        Command onBackButtonClickCommand;
        public Command OnBackButtonClickCommand
        {
            get
            {
                return onBackButtonClickCommand ?? (onBackButtonClickCommand = new Command<object>(ExecuteOnBackButtonClickCommand));
            }
        }

        /// <summary>
        /// The top bar's back icon: pops the current page. Pages with their own back flow override it.
        /// </summary>
        public virtual async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OnBackButtonClickCommand.ChangeCanExecute();
            try
            {
                INavigation nav = CurrentNavigation();
                if (nav != null && nav.NavigationStack.Count > 1)
                {
                    await nav.PopAsync();
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }

        Command onMyHamburgerButtonClickCommand;
        /// <summary>
        /// The top bar's hamburger icon: RootPage opens the menu on OpenMasterPage.
        /// </summary>
        public Command OnMyHamburgerButtonClickCommand
        {
            get
            {
                return onMyHamburgerButtonClickCommand ?? (onMyHamburgerButtonClickCommand = new Command(() => MessagingCenter.Send(new MessageCentreClass(), Convert.ToString(MessagingKeys.OpenMasterPage))));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by a page this view model pushed when it hands a value back (a chosen country, a
        /// verified phone or e-mail ...). Nothing to do by default.
        /// </summary>
        public virtual void OnValueReceivedFromPushedPage(object inObj)
        {
        }

        /// <summary>
        /// Pushes the page on this view model's navigation, or on the main page's when none was given.
        /// </summary>
        public Task PushAsync(Page page, bool animated = true)
        {
            INavigation nav = CurrentNavigation();
            if (nav == null)
                return Task.CompletedTask;
            return nav.PushAsync(page, animated);
        }

        /// <summary>
        /// The id of the member an admin acts for (CatalogTargetMemberDetails), else the signed-in member's.
        /// </summary>
        protected string ReturnTargetOrOwnMemberId()
        {
            if (CatalogTargetMemberDetails != null && CatalogTargetMemberDetails.TargetMember != null && !string.IsNullOrEmpty(CatalogTargetMemberDetails.TargetMember.Id))
                return CatalogTargetMemberDetails.TargetMember.Id;
            return App.member.Id;
        }

        INavigation CurrentNavigation()
        {
            if (Navigation != null)
                return Navigation;
            Page mainPage = Application.Current?.MainPage;
            if (mainPage is MasterDetailPage masterDetailPage && masterDetailPage.Detail != null)
                return masterDetailPage.Detail.Navigation;
            return mainPage?.Navigation;
        }

        #endregion

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC (Java's System.currentTimeMillis).
        /// </summary>
        protected static class CurrentMillis
        {
            static readonly DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            public static long Millis
            {
                get { return (long)(DateTime.UtcNow - Jan1St1970).TotalMilliseconds; }
            }
        }
    }
}

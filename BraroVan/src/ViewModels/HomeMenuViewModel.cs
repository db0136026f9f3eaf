/*
 * Drives a home menu bar. It holds visibility flags and per-item text colors for binding, and
 * turns a tap on a menu item into a navigation step. The command parameter names a HomeMenuType
 * value. The handler finds the app's current CRMNavigationPage, builds the matching page with a
 * fresh view model and pushes it without animation, or pops to the root for Home. Every tap shares
 * the inherited IsBusy flag, so a tap that arrives while a push is still awaited is dropped.
 */
using System;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Experts;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class HomeMenuViewModel : BaseViewModel
    {
        public HomeMenuType HomeMenuType { get; set; }
        public string HomeMenuTitle { get; set; }
        /// <summary>
        /// Each setter in this class raises PropertyChanged on every assignment, even when the
        /// value is unchanged, so bound views refresh every time.
        /// </summary>
        bool isHomeMenuItemSelected;
        public bool IsHomeMenuItemSelected
        {
            get { return isHomeMenuItemSelected; }
            set
            {
                isHomeMenuItemSelected = value;
                OnPropertyChanged(nameof(IsHomeMenuItemSelected));
            }
        }

        /// <summary>
        /// Starts as true, so the mailbox icon shows until something sets it to false.
        /// </summary>
        bool isTopMailBoxIconVisible = true;
        public bool IsTopMailBoxIconVisible
        {
            get => isTopMailBoxIconVisible;
            set
            {
                isTopMailBoxIconVisible = value;
                OnPropertyChanged(nameof(IsTopMailBoxIconVisible));
            }
        }

        bool isPageMailBoxThreadMessagesPage;
        public bool IsPageMailBoxThreadMessagesPage
        {
            get => isPageMailBoxThreadMessagesPage;
            set
            {
                isPageMailBoxThreadMessagesPage = value;
                OnPropertyChanged(nameof(IsPageMailBoxThreadMessagesPage));
            }
        }

        bool isMainPageTemplateTopBarVisible;
        public bool IsMainPageTemplateTopBarVisible
        {
            get { return isMainPageTemplateTopBarVisible; }
            set
            {
                isMainPageTemplateTopBarVisible = value;
                OnPropertyChanged(nameof(IsMainPageTemplateTopBarVisible));
            }
        }

        Color homeMenuTextColor;
        public Color HomeMenuTextColor
        {
            get => homeMenuTextColor;
            set
            {
                homeMenuTextColor = value;
                OnPropertyChanged(nameof(HomeMenuTextColor));
            }
        }

        /// <summary>
        /// The per-item menu colors are hex strings rather than Color values; the constructor fills
        /// every one of them from NotSelectedTextColor.
        /// </summary>
        string advisorsMenuTextColor;
        public string AdvisorsMenuTextColor
        {
            get => advisorsMenuTextColor;
            set
            {
                advisorsMenuTextColor = value;
                OnPropertyChanged(nameof(AdvisorsMenuTextColor));
            }
        }

        string pujasMenuTextColor;
        public string PujasMenuTextColor
        {
            get => pujasMenuTextColor;
            set
            {
                pujasMenuTextColor = value;
                OnPropertyChanged(nameof(PujasMenuTextColor));
            }
        }

        string postRequestMenuTextColor;
        public string PostRequestMenuTextColor
        {
            get => postRequestMenuTextColor;
            set
            {
                postRequestMenuTextColor = value;
                OnPropertyChanged(nameof(PostRequestMenuTextColor));
            }
        }

        string postedRequestsMenuTextColor;
        public string PostedRequestsMenuTextColor
        {
            get => postedRequestsMenuTextColor;
            set
            {
                postedRequestsMenuTextColor = value;
                OnPropertyChanged(nameof(PostedRequestsMenuTextColor));
            }
        }

        string myReadingsMenuTextColor;
        public string MyReadingsMenuTextColor
        {
            get => myReadingsMenuTextColor;
            set
            {
                myReadingsMenuTextColor = value;
                OnPropertyChanged(nameof(MyReadingsMenuTextColor));
            }
        }

        /// <summary>
        /// Reads the "SiteThemeColor" resource on every get, so a theme change is picked up. The
        /// resource must exist and hold a Color, or the lookup or the cast throws. It returns the
        /// Color's ToString text.
        /// </summary>
        public string SelectedTextColor
        {
            get
            {
                var color = ((Color)Application.Current.Resources["SiteThemeColor"]).ToString();
                return color;
            }
        }
        /// <summary>
        /// The same gray appears twice, once as a hex string for the string-typed colors and once
        /// as a Color for HomeMenuTextColor.
        /// </summary>
        public string NotSelectedTextColor => "#808080";

        public Color SelectedTextColorNew => (Color)Application.Current.Resources["SiteThemeColor"];
        public Color NotSelectedTextColorNew => Color.FromHex("#808080");

        /// <summary>
        /// Puts the menu in its starting state: all items are gray (not selected), and the top bar
        /// is shown.
        /// </summary>
        public HomeMenuViewModel() : base(null, null)
        {
            HomeMenuTextColor = NotSelectedTextColorNew;

            AdvisorsMenuTextColor = NotSelectedTextColor;
            PujasMenuTextColor = NotSelectedTextColor;
            PostRequestMenuTextColor = NotSelectedTextColor;
            PostedRequestsMenuTextColor = NotSelectedTextColor;
            MyReadingsMenuTextColor = NotSelectedTextColor;
            IsMainPageTemplateTopBarVisible = true;
        }

        #region Commands
        Command onHomeMenuItemClickCommand;
        /// <summary>
        /// Created on first access and cached, so the ChangeCanExecute calls below act on the same
        /// instance the view is bound to.
        /// </summary>
        public Command OnHomeMenuItemClickCommand => onHomeMenuItemClickCommand ?? (onHomeMenuItemClickCommand = new Command<object>(ExecuteOnHomeMenuItemClickCommand));
        /// <summary>
        /// The handler is async void, so no caller sees its exceptions. Failures inside the try are
        /// swallowed by the catch, and finally always clears IsBusy.
        /// </summary>
        async void ExecuteOnHomeMenuItemClickCommand(object parameter)
        {
            // Guards against re-entry: while one branch is still awaiting a push or pop, further
            // taps return at once.
            if (IsBusy)
                return;

            IsBusy = true;

            OnHomeMenuItemClickCommand.ChangeCanExecute();

            // Enum.Parse is case-sensitive and accepts a member name or a numeric string. For
            // example, "Pujas" selects HomeMenuType.Pujas.
            HomeMenuType homeMenuType = (HomeMenuType)Enum.Parse(typeof(HomeMenuType), Convert.ToString(parameter));
            try
            {
                if (homeMenuType.Equals(HomeMenuType.Experts))
                {
                    // The experts list is always opened on this one fixed category, built locally
                    // rather than loaded.
                    Category category = new Category();
                    category.Id = "10006";
                    category.Name = "Spirituality";

                    // MainPage must be either a CRMNavigationPage itself or a RootPage whose
                    // Detail is one. In any other layout the cast or member access throws, and the
                    // catch below swallows it.
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }

                    var page = new ExpertListAPage()
                    {
                        BindingContext = new ExpertsAViewModel(category, false, Models.SessionCommMode.Call, navigation.Navigation, false)
                    };
                    // The push is awaited before App.RemovePagesBelowTop runs, so the new page is
                    // already on the stack when that call is made.
                    await navigation.Navigation.PushAsync(page, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.Home))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }

                    // The pop is skipped when only one page is on the stack, so tapping Home on
                    // the root page does nothing.
                    if (navigation.Navigation.NavigationStack.Count > 1)
                        await navigation.Navigation.PopToRootAsync(false);

                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.MailBox))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;

                    // A MessagesPage is pushed only when AppObject.UseNewMailBox is set; otherwise
                    // this branch pushes nothing. Unlike most branches, it does not call
                    // App.RemovePagesBelowTop, so the earlier pages stay below the messages page.
                    if (AppObject.UseNewMailBox)
                    {
                        var page = new Pages.MessagesPage()
                        {
                            BindingContext = new MessagesViewModel(null, null, null)
                        };

                        await currentNavigation.PushAsync(page, false);
                        return;
                    }
                }
                else if (homeMenuType.Equals(HomeMenuType.ClientBilling))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;

                    var myBillingPage = new Pages.Billing.ClientBillingPage()
                    {
                        BindingContext = new ClientBillingViewModel(currentNavigation, false, null)
                    };

                    await currentNavigation.PushAsync(myBillingPage, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.Pujas))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;

                    var pageCategories = new Pages.Pujas.PujaCategoryListPage()
                    {
                        BindingContext = new PujaCategoriesViewModel(currentNavigation)
                    };
                    await currentNavigation.PushAsync(pageCategories, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.ShowMBThreadMsgsSettings))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;

                    var pageCategories = new Pages.Pujas.PujaCategoryListPage()
                    {
                        BindingContext = new PujaCategoriesViewModel(currentNavigation)
                    };
                    await currentNavigation.PushAsync(pageCategories, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.ShoppingCart))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;

                    var pageCart = new Pages.ShoppingCartPage()
                    {
                        BindingContext = new ShoppingCartViewModel(currentNavigation, null, null)
                    };
                    await currentNavigation.PushAsync(pageCart, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.PostRequest))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;
                    // This view model's own Navigation is filled only if it is still null, and
                    // that value is handed to the new form's view model. An earlier, non-null
                    // Navigation is therefore kept even when it differs from currentNavigation.
                    if (Navigation == null)
                        Navigation = currentNavigation;

                    var postRequestPage = new MessageFormComboPage()
                    {
                        BindingContext = new MessageFormComboViewModel(null, null, null, null, null) { Navigation = Navigation }
                    };
                    await currentNavigation.PushAsync(postRequestPage, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.PostedRequests))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }

                    // This branch pushes through navigation.Navigation directly and does not touch
                    // this view model's Navigation.
                    var myRequestsPage = new Pages.MyAndClientRequestsPage()
                    {
                        BindingContext = new MyAndClientRequestsViewModel(false)
                    };

                    await navigation.Navigation.PushAsync(myRequestsPage, false);
                    App.RemovePagesBelowTop();
                    return;
                }
                else if (homeMenuType.Equals(HomeMenuType.MyReadings))
                {
                    var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                    if (navigation == null)
                    {
                        navigation = (CRMNavigationPage)(((Xamarin.Forms.Application.Current.MainPage as RootPage)).Detail);
                    }
                    var currentNavigation = navigation.Navigation;
                    // Falls back to this view model's Navigation when the resolved page exposes
                    // none. That same object drives both the push and the new page's view model.
                    if (currentNavigation == null)
                        currentNavigation = Navigation;

                    var myReadingsPage = new Pages.MyReadingsItemsPage()
                    {
                        BindingContext = new MyReadingsItemsViewModel(false, null) { Navigation = currentNavigation }
                    };
                    await currentNavigation.PushAsync(myReadingsPage, false);
                    App.RemovePagesBelowTop();
                }
            }
            catch (Exception ex)
            {
                // Errors go only to debug output; the user sees no message, and the current page
                // stays as it was.
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                // Runs after every branch's return as well as after an exception. It reopens the
                // menu for the next tap and raises ChangeCanExecute again.
                IsBusy = false;
                OnHomeMenuItemClickCommand.ChangeCanExecute();
            }
        }
        #endregion
    }
}

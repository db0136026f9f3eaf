/*
 * Hosts the app's main shell as a flyout layout, with a menu page on the master side and a
 * swappable navigation page on the detail side. Top-level menu choices go through NavigateAsync,
 * which builds a navigation page on first use, caches it per menu type in Pages and makes it the
 * Detail. Secondary screens go through MyPushAsync, which pushes a fresh page onto whatever stack
 * Detail currently holds. The constructor wires the menu, a placeholder detail, a MessagingCenter
 * subscription and the SignalR data handler, and only then navigates. The many Remove* helpers
 * prune specific page types from the current Detail stack, and HandleDataReceived routes hub text
 * messages by prefix.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using BraroVan.Menu;
using BraroVan.Pages;
using BraroVan.Pages.Chat;
using BraroVan.Pages.Experts;
using BraroVan.Pages.Pujas;
using BraroVan.Pages.SignInN;
using BraroVan.Pages.WebBrowser;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Chat;
using Xamarin.Forms;
using BraroVan.Localization;
using BraroVan.Models;
using Currency = BraroVan.Models.Currency;
using Newtonsoft.Json;
using BraroVan.Services;
using System.Reflection;
using BraroVan.Helpers.Interface;
using BraroVan.Pages.Call;
using BraroVan.MyModels;
using System.Collections;
using BraroVan.Pages.Billing;
using BraroVan.Pages.Support;
using BraroVan.Pages.About;
using BraroVan.Pages.Splash;
using BraroVan.Pages.CustomControl;
using BraroVan.Pages.Empty;
using BraroVan.ViewModels.Experts;
using BraroVan.Statics;

namespace BraroVan
{
    public class RootPage : MasterDetailPage
    {
        public bool IsInviteRequestProcessing = false;
        /// <summary>
        /// Cache of top-level navigation pages keyed by menu item, filled by NavigateAsync and
        /// AddPageInPagesDictionaryIfNotExists. Returning to a menu item reuses the same
        /// NavigationPage, so its pushed stack is kept unless it is popped elsewhere.
        /// </summary>
        private Dictionary<MenuType, NavigationPage> Pages
        {
            get;
            set;
        }

        private Dictionary<MenuType, Page> PushedPages
        {
            get;
            set;
        }

        /// <summary>
        /// Builds the flyout and shows mn, or Home when mn is None. The order matters: Master and
        /// Detail must exist before the handlers that use them are attached, and navigation runs
        /// last.
        /// </summary>
        public RootPage(MenuType mn = MenuType.None)
        {
            // Popover makes the menu slide over the detail page instead of sitting beside it.
            MasterBehavior = MasterBehavior.Popover;

            Pages = new Dictionary<MenuType, NavigationPage>();
            PushedPages = new Dictionary<MenuType, Page>();

            // The menu page gets this root page so it can call back into NavigateAsync and
            // MyPushAsync; the OpenMasterPage handler later casts Master back to MenuPage, which
            // relies on this assignment.
            Master = new BraroVan.Pages.MenuPage(this);

            // Placeholder detail. When NavigateAsync is first called below, Detail is already
            // non-null, so its SetDetailIfNull calls leave it alone and NavigateAsync's final
            // assignment installs the real page.
            Detail = new CRMNavigationPage(new DetailPage());

            SubscribeForMessagingCentre();
            ListenToSignalR();
            if (mn == MenuType.None)
            {
                // NavigateAsync contains no await, so it runs to completion synchronously here
                // even though its Task is not awaited.
                NavigateAsync(MenuType.Home);
            }
            else
            {
                NavigateAsync(mn);
            }
        }

        /// <summary>
        /// Registers this page for the OpenMasterPage message. Any sender can then open the menu
        /// without holding a reference to the root page.
        /// </summary>
        protected async void SubscribeForMessagingCentre()
        {
            // The subscriber is this instance and the key is the enum's string form, so a sender
            // must use the same MessagingKeys value converted the same way.
            MessagingCenter.Subscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.OpenMasterPage), (sender) =>
            {
                ((MenuPage)this.Master).BringScrollViewToTop();
                // The menu is scrolled to the top before being shown, so it always opens at its
                // first entry.
                this.IsPresented = true;
            });

        }

        /// <summary>
        /// The root page that takes the data of the hub (the newest one).
        /// </summary>
        static RootPage listeningRootPage;

        /// <summary>
        /// Takes the hub's data (in place of an earlier root page) and connects the signed-in
        /// member to the hub.
        /// </summary>
        void ListenToSignalR()
        {
            // Detaching the previous root page's handler keeps each hub message handled once.
            // Without it, every new RootPage would add another handler and each message would be
            // processed once per instance.
            if (listeningRootPage != null)
            {
                SignalRCore.Current.OnDataReceived -= listeningRootPage.HandleDataReceived;
            }
            listeningRootPage = this;
            SignalRCore.Current.OnDataReceived += HandleDataReceived;
            // With the testing flag set, the handler is still attached but no connection check is
            // started, so data arrives only if something else connects the hub.
            if (!App.DonotStartSignalRForTesting)
            {
                SignalRCore.Current.CheckSignalRConnectionStatusOneStep("", "RootPage");
            }
        }

        /// <summary>
        /// The first registration for a menu type wins; later calls with the same key are ignored
        /// rather than replacing or throwing. A null page is accepted and stored, and NavigateAsync
        /// then returns early for that key.
        /// </summary>
        public async void AddPageInPagesDictionaryIfNotExists(MenuType menuType, NavigationPage page)
        {
            if (Pages.ContainsKey(menuType) == false)
            {
                Pages.Add(menuType, page);
            }
        }

        /// <summary>
        /// Returns the cached navigation page for menuType, or null when none was registered.
        /// </summary>
        public NavigationPage ReturnPageFromPagesDictionary(MenuType menuType)
        {
            if (Pages.ContainsKey(menuType))
            {
                NavigationPage current;
                if (Pages.TryGetValue(menuType, out current))
                {
                    return current;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        protected async override void OnAppearing()
        {
        }

        /// <summary>
        /// Shows a new-request screen for chatrequest as a modal over the current Detail stack.
        /// Being async void, the caller cannot await it, and the push itself happens later on the
        /// main thread.
        /// </summary>
        public async void OpenPopUpNewRequestPage(
            ChatRequest chatrequest)
        {
            try
            {
                // The navigation is captured once, so the view model and the push both use the
                // stack of the Detail that was current at call time, even if Detail changes before
                // the queued push runs.
                INavigation _navigation = this.Detail.Navigation;

                var page = new NewRequestPage()
                {
                    BindingContext = new NewRequestViewModel(chatrequest)
                    {
                        Navigation = _navigation
                    }
                };

                // Modal pushes touch UI, so they are queued on the main thread. This lets the
                // method be called from a hub callback that may not run there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await _navigation.PushModalAsync(page, true);
                    }
                    catch (Exception PushEx)
                    {
                        // A failed push is only written to debug output; the caller is not told.
                        System.Diagnostics.Debug.WriteLine(PushEx.ToString());
                    }
                });
            }
            catch (Exception exception)
            {
                System.Diagnostics.Debug.WriteLine(exception.ToString());
            }
        }

        /// <summary>
        /// Controls whether the built-in menu toggle button appears: hidden on Android, shown on
        /// iOS and every other platform.
        /// </summary>
        public override bool ShouldShowToolbarButton()
        {
            bool retValue = false;
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    retValue = false;
                    break;

                case Device.iOS:
                    retValue = true;
                    break;

                default:
                    retValue = true;
                    break;
            }
            return retValue;
        }

        /// <summary>
        /// Shows the top-level page for id, building and caching it on first use. id must be one of
        /// the cases below or already be cached; otherwise the Pages[id] lookup after the switch
        /// throws KeyNotFoundException.
        /// </summary>
        public async Task NavigateAsync(MenuType id)
        {
            if (Pages.ContainsKey(id) == false)
            {
                // Each case wraps its page in a CRMNavigationPage so later MyPushAsync calls have
                // a navigation stack to push onto. The view models get this root page's
                // Navigation, not the new page's.
                switch (id)
                {
                    case MenuType.Experts:
                        Models.Category category = new Category() { Id = "10006", Name = "Spirituality" };
                        CRMNavigationPage experts = new CRMNavigationPage(new ExpertListAPage
                        {
                            BindingContext = new ExpertsAViewModel(category, false, SessionCommMode.Chat, this.Navigation, false)
                            {
                                Navigation = this.Navigation,
                            },
                            Title = TextResources.MainTabs_Experts,
                            Icon = new FileImageSource { File = "experts.png" }
                        });

                        SetDetailIfNull(experts);
                        Pages.Add(id, experts);
                        break;

                    case MenuType.Home:
                        // Home assigns Detail directly instead of through SetDetailIfNull. The
                        // assignment after the switch sets the same object again, so both paths
                        // end with Home shown.
                        CRMNavigationPage h = new CRMNavigationPage(new HomeNPage()
                        {
                            BindingContext = new HomeNViewModel()
                            {
                                Navigation = this.Navigation,
                            },
                            Title = "bratevio",
                            Icon = new FileImageSource { File = "experts.png" }
                        });
                        Detail = h;
                        Pages.Add(id, h);
                        break;

                    case MenuType.Pujas:

                        CRMNavigationPage pujaCategoryList = new CRMNavigationPage(new PujaCategoryListPage
                        {
                            BindingContext = new PujaCategoriesViewModel(Navigation)
                            {
                                Navigation = this.Navigation,
                            },
                            Title = TextResources.MainTabs_Experts,
                            Icon = new FileImageSource { File = "experts.png" }
                        });

                        SetDetailIfNull(pujaCategoryList);
                        Pages.Add(id, pujaCategoryList);
                        break;

                    case MenuType.ClientBillingSummary:

                        CRMNavigationPage clientBillingSummary = new CRMNavigationPage(new ClientBillingPage
                        {
                            BindingContext = new ClientBillingViewModel(Navigation, false, null)
                            {
                                Navigation = this.Navigation,
                            },
                            Title = TextResources.MainTabs_ClientBillingSummary,
                            Icon = new FileImageSource { File = "experts.png" }
                        });

                        SetDetailIfNull(clientBillingSummary);
                        Pages.Add(id, clientBillingSummary);
                        break;

                    case MenuType.ExpertEarnings:

                        CRMNavigationPage expertEarnings = new CRMNavigationPage(new ExpertEarningsPage
                        {
                            BindingContext = new ExpertEarningsViewModel(Navigation, false, null)
                            {
                                Navigation = this.Navigation,
                            },
                            Title = TextResources.MainTabs_ExpertEarnings,
                            Icon = new FileImageSource { File = "experts.png" }
                        });

                        SetDetailIfNull(expertEarnings);
                        Pages.Add(id, expertEarnings);
                        break;

                    case MenuType.Empty:
                        // The empty page is cached like any other, so later visits to this menu
                        // item reuse the same instance.
                        CRMNavigationPage empty = new CRMNavigationPage(new EmptyPage(true));

                        SetDetailIfNull(empty);
                        Pages.Add(id, empty);
                        break;
                }
            }

            // Cached and freshly built pages are treated alike from here, so a second visit to a
            // menu item shows the same navigation page, with whatever it still has on its stack.
            var newPage = Pages[id];

            // Pages is private and NavigateAsync only stores non-null pages, so a null here can
            // only come from a caller that registered null through
            // AddPageInPagesDictionaryIfNotExists.
            if (newPage == null)
                return;

            // On UWP the outgoing detail is popped to its root before being replaced. When that
            // cached page is shown again it starts at its root page instead of the last pushed
            // one.
            if(Detail != null && Device.RuntimePlatform == Device.UWP)
            {
                Detail.Navigation.PopToRootAsync();
            }

            Detail = newPage;

            // On phones the menu closes after a choice so the new page is visible; on tablets the
            // menu is left as it was.
            if (Device.Idiom != TargetIdiom.Tablet)
                IsPresented = false;
        }

        /// <summary>
        /// Pushes a secondary screen for id onto the stack of the current Detail, after closing the
        /// menu. Unlike NavigateAsync, it builds a new page on each call and caches nothing, so
        /// choosing the same item twice stacks two instances.
        /// </summary>
        public async Task MyPushAsync(MenuType id)
        {
            // The menu is closed first, so the pushed page is not hidden behind it.
            IsPresented = false;

            if (PushedPages.ContainsKey(id) == false)
            {
                switch (id)
                {
                    case MenuType.Experts:
                        Models.Category categoryId10006 = new Category() { Id = "10006", Name = "Spirituality" };
                        // Every push here passes false, so screens appear without a transition
                        // animation.
                        await Detail.Navigation.PushAsync(new ExpertListAPage
                        {
                            BindingContext = new ExpertsAViewModel(categoryId10006, false, SessionCommMode.Chat, this.Navigation, false),
                            Title = TextResources.MainTabs_Experts,
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.Pujas:

                        await Detail.Navigation.PushAsync(new PujaCategoryListPage()
                        {
                            BindingContext = new PujaCategoriesViewModel(Navigation),
                            Title = TextResources.MainTabs_PujaCategoryList,
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.MyProfile:
                        EditProfilePage myProfile = new EditProfilePage()
                        {
                            BindingContext = new EditProfileViewModel(null)
                            {
                                Navigation = this.Navigation,
                            },
                        };

                        await Detail.Navigation.PushAsync(myProfile, false);
                        break;

                    case MenuType.ClientBillingSummary:

                        await Detail.Navigation.PushAsync(new ClientBillingPage
                        {
                            BindingContext = new ClientBillingViewModel(Navigation, false, null),
                            Title = TextResources.MainTabs_ClientBillingSummary,
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.ExpertEarnings:

                        await Detail.Navigation.PushAsync(new ExpertEarningsPage
                        {
                            BindingContext = new ExpertEarningsViewModel(Detail.Navigation, false, null),
                            Title = TextResources.MainTabs_ExpertEarnings,
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.OrderDetailsPendingFailed:

                        Models.obOrder order = new Models.obOrder();
                        // The order id is a fixed value; the pushed page shows that order, not one
                        // picked by the user.
                        order.Id = 1113545.ToString();

                        await Detail.Navigation.PushAsync(new OrderDetailsPendingFailedPage()
                        {
                            BindingContext = new OrderDetailsPendingFailedViewModel(
                                Detail.Navigation, order, false, false, false, null, null
                                ),
                            Icon = new FileImageSource { File = "experts.png" }
                        },
                                false);
                        break;

                    case MenuType.OrderStatusSuccessful:

                        Models.obOrder orderSuccesful = new Models.obOrder();
                        orderSuccesful.Id = 1113491.ToString();

                        await Detail.Navigation.PushAsync(new OrderDetailsSuccessfulPage()
                        {
                            BindingContext = new OrderDetailsSuccessfulViewModel(
                                Detail.Navigation, orderSuccesful, false, false, false, null, null
                                ),
                            Icon = new FileImageSource { File = "experts.png" }
                        },
                                false);
                        break;

                    case MenuType.Logout:
                        await Detail.Navigation.PushAsync(new LogOutPage()
                        {
                            BindingContext = new LogOutViewModel(Detail.Navigation),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.AddFunds:

                        await Detail.Navigation.PushAsync(new AddFundsPage()
                        {
                            BindingContext = new AddFundsViewModel(Detail.Navigation, null),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.ExpertSessionRates:

                        await Detail.Navigation.PushAsync(new SessionRatesPage()
                        {
                            BindingContext = new SessionRatesViewModel(),
                            Title = "Expert Session Rates",

                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.ExpertSettings:

                        await Detail.Navigation.PushAsync(new SettingsPage()
                        {
                            BindingContext = new SettingsViewModel(),
                            Title = "Settings",

                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.MyAndClientPostedRequests:

                        await Detail.Navigation.PushAsync(new MyAndClientRequestsPage()
                        {
                            BindingContext = new MyAndClientRequestsViewModel(false),
                            Title = "Posted Requests",

                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.AvailabilityStatus:

                        await Detail.Navigation.PushAsync(new AvailabilityStatusPage()
                        {
                            BindingContext = new AvailabilityStatusViewModel(),
                            Title = "Availability Status",

                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.SendNotification:

                        await Detail.Navigation.PushAsync(new SendNotificationPage()
                        {
                            BindingContext = new SendNotificationViewModel(),
                            Title = "Send Notification",
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.AboutBratevio:
                        await Detail.Navigation.PushAsync(new BrowseWebPage()
                        {
                            BindingContext = new BrowseWebViewModel(Detail.Navigation, MenuType.AboutBratevio),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.AboutUs:
                        await Detail.Navigation.PushAsync(new BrowseWebPage()
                        {
                            BindingContext = new BrowseWebViewModel(Detail.Navigation, MenuType.AboutBratevio),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.AboutUsHome:
                        await Detail.Navigation.PushAsync(new AboutUsHomePage()
                        {
                            BindingContext = new AboutUsHomeViewModel(),

                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.ContactSupport:

                        await Detail.Navigation.PushAsync(new BrowseWebPage()
                        {
                            BindingContext = new BrowseWebViewModel(Detail.Navigation, MenuType.ContactSupport),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.ContactUs:
                        await Detail.Navigation.PushAsync(new ContactUsPage()
                        {
                            BindingContext = new ContactUsViewModel(Detail.Navigation),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.PrivacyPolicy:
                        await Detail.Navigation.PushAsync(new BrowseWebPage()
                        {
                            BindingContext = new BrowseWebViewModel(Detail.Navigation, MenuType.PrivacyPolicy),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.FAQs:

                        await Detail.Navigation.PushAsync(new BrowseWebPage()
                        {
                            BindingContext = new BrowseWebViewModel(Detail.Navigation, MenuType.FAQs),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);

                        break;

                    case MenuType.WebViewPage:
                        await Detail.Navigation.PushAsync(new WebViewPage(), false);

                        break;

                    case MenuType.MyOrders:
                        
                        await Detail.Navigation.PushAsync(new MyOrdersPage()
                        {
                            BindingContext = new MyOrdersViewModel(null, false, null),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.MyClientSessionsPending:

                        await Detail.Navigation.PushAsync(new MyClientSessionsPage()
                        {
                            BindingContext = new MyClientSessionsViewModel(null),
                            Icon = new FileImageSource { File = "experts.png" }
                        }, false);
                        break;

                    case MenuType.NewHomePage:

                        await Detail.Navigation.PushAsync(new HomeNPage()
                        {
                            BindingContext = new HomeNViewModel(),

                            Icon = new FileImageSource { File = "experts.png" }

                        }, false);
                        break;

                    case MenuType.RatingBar:

                        obRating obRating = new obRating()
                        {
                            UserId = 95621,
                            ExpertUserId = 81254,
                            SiteId = App.SiteId,
                            RefId = 2029,
                            RefType = RatingRefType.ActionOnFile,
                            SessionId = 2029,
                            RatingSessionType = RatingSessionType.Chat,
                            IsExpertHired = false,
                            IsUserHavingFundsAtSessionStart = false,
                            Review = "",
                        };

                        // The rating screen is shown modally and wrapped in its own navigation
                        // page, so it gets its own navigation bar and stack instead of joining
                        // Detail's stack.
                        await this.Detail.Navigation.PushModalAsync(new CRMNavigationPage(new RatingBarPage()
                        {
                            BindingContext = new RatingBarViewModel(obRating, null)
                            {
                                Navigation = this.Navigation,
                            },
                        }));
                        break;

                    case MenuType.LaunchActivityInAndroid:

                        obOrder orderPartial = new obOrder();
                        obPaymentGatewayData obPaymentGWData = new obPaymentGatewayData();
                        obPaymentGWData.CurrencyToPG = Convert.ToString(Currency.INR);
                        obPaymentGWData.TokenId = "order_EhnkX4L62ZW3MF";
                        orderPartial.OrderIdLong = "ODT/2020/111478";
                        orderPartial.Id = "111478";
                        orderPartial.PaymentProcessedINR = Convert.ToDecimal("1000.00");
                        orderPartial.PaymentMode = PaymentMode.Razorpay;

                        // The order travels to the platform activity as a JSON string, so the
                        // receiving side must deserialize it into the same shape.
                        string obOrderStr = JsonConvert.SerializeObject(orderPartial);

                        // Reads the signed-in member's contact details. App.member must be set and
                        // must have at least one phone, or this case throws.
                        string emailAddress = App.member.EmailAddress;
                        // Country code and local number are joined as plain strings, with no
                        // separator. For example, "+1" and "5550100" give "+15550100".
                        string phoneNo = App.member.Phones[0].Country.Code + App.member.Phones[0].PhoneNoWoC;

                        // DependencyService resolves the ILaunchActivity implementation registered
                        // for the running platform; without a registered implementation, this call
                        // cannot reach an activity.
                        DependencyService.Get<ILaunchActivity>().LaunchActivityInAndroid(
                                LaunchActivityEnum.Razorpay,
                                obOrderStr,
                                emailAddress,
                                phoneNo);

                        break;
                }
            }
        }

        /// <summary>
        /// Sets Detail to page only when Detail is null and page is not. An existing detail is
        /// never replaced here, so the caller must assign Detail itself to switch pages.
        /// </summary>
        private void SetDetailIfNull(Page page)
        {
            if (Detail == null && page != null)
            {
                Detail = page;
            }
        }


        /// <summary>
        /// Removes every InviteRequestPage from the current Detail stack. Any exception, from a
        /// removal or from the scan itself (for example when Detail is null), is caught and
        /// dropped, so the caller gets no signal.
        /// </summary>
        public async void RemoveInviteRequestPagesIfExist()
        {
            try
            {
                // The scan covers only Detail's stack; modal pages and cached navigation pages
                // that are not currently Detail are not searched.
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is InviteRequestPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Removes both upload-status pages and order-reading pages from the current Detail stack
        /// in one pass, since either type matches.
        /// </summary>
        public async void RemoveOrderReadingDetailsPageIfExists()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is UploadAstrologyFileStatusPage ||
                        page is OrderReadingDetailsPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every CartOrderItemPage from the current Detail stack; errors are swallowed in
        /// the same way as in the other removal helpers.
        /// </summary>
        public async void RemoveCartOrderItemViewModelsIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is CartOrderItemPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Keeps only the topmost OrderReadingDetailsPage and removes every older one. The counter
        /// rises for each match, and only matches after the first one found are removed.
        /// </summary>
        public async void RemoveOrderReadingDetailsPageExceptTopFirst()
        {
            try
            {
                int counterOrderReading = 0;

                int stackCount = Detail.Navigation.NavigationStack.Count;
                // The loop runs from the top of the stack, the last index, down to the root. The
                // first match found is therefore the newest, and a removal only shifts entries
                // that were already visited. Example: stack [Home, ORD a, X, ORD b]; index 3 finds
                // b with count 1 and keeps it; index 1 finds a with count 2 and removes it,
                // leaving [Home, X, ORD b].
                for (int index = stackCount - 1; index >= 0; index--)
                {
                    Page page = Detail.Navigation.NavigationStack[index];
                    if (page is OrderReadingDetailsPage)
                    {
                        counterOrderReading++;
                        try
                        {
                            if (counterOrderReading > 1)
                            {
                                Detail.Navigation.RemovePage(page);
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Same behaviour as RemoveChatPagesIfExist, but returns void, so callers cannot await it
        /// or order later steps after it.
        /// </summary>
        public async void RemoveChatPagesIfExistOld()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is ChatPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every ChatPage from the current Detail stack. Because it returns Task, callers
        /// can await it before pushing a replacement chat page; its body has no await, so it
        /// finishes synchronously.
        /// </summary>
        public async Task RemoveChatPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is ChatPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Both call page types are checked for each entry, so one pass clears CallPage and
        /// CallV1Page instances alike.
        /// </summary>
        public async void RemoveCallPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is CallPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    if (page is CallV1Page)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every AcceptInviteRequestPage from the current Detail stack, with errors
        /// swallowed.
        /// </summary>
        public async void RemoveAcceptInviteRequestPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is AcceptInviteRequestPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void HandleDataReceived(string data)
        {
            // Messages that arrive while the app is flagged as in the background are dropped, not
            // queued, so nothing here replays them when the app returns.
            if (App.m_IsAppWentToBg == true)
            {
                Debug.WriteLine(this.GetType().Name + ":" + MethodBase.GetCurrentMethod().Name + ": App went to BG. Return.");
                return;
            }

            // Non-mailbox messages, including "@sessd:" ones, are passed to ChatService unchanged,
            // prefix included, so ChatService does its own prefix parsing.
            if (data.StartsWith("@mb:") == false)
            {
                string actType = "";
                if (data.StartsWith("@sessd:"))
                {
                    actType = "@sessd:";
                    string jsonData = data.Substring(actType.Length);

                    SessionRequestObject sessionRequestObject = null;
                    sessionRequestObject =
                        JsonConvert.DeserializeObject<SessionRequestObject>(jsonData);
                }

                // A new ChatService is created for every message, so no state held in the service
                // object carries over between messages.
                ChatService chatService = new ChatService();
                chatService.HandleDataReceived(data);
            }
            else
            {
                // A new mailbox message: its thread goes to the top of an open mailbox and the envelope's count is read again.
                MBMessage mbMessage = JsonConvert.DeserializeObject<MBMessage>(data.Substring("@mb:".Length));
                // The MessagingCenter send and the view-model updates touch UI, so they run on the
                // main thread instead of the hub's callback thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send<MessageCentreClass, object>(new MessageCentreClass(), Convert.ToString(MessagingKeys.TakeMBThreadToTop), mbMessage);
                    // Every HomeNPage on the current Detail stack rereads its unread count; the
                    // `as` cast skips pages of other types.
                    foreach (Page page in Detail.Navigation.NavigationStack)
                    {
                        (page as HomeNPage)?.ViewModel.ReadCountUnreadMailBoxThreads();
                    }
                });
            }
        }

        /// <summary>
        /// Keeps the root page and the top page of the Detail stack and removes everything between
        /// them. A stack of two pages or fewer is left unchanged.
        /// </summary>
        public async Task RemovePagesBelowTop()
        {
            try
            {
                int stackLen = Detail.Navigation.NavigationStack.Count;
                if (stackLen > 2)
                {
                    // Removal runs from the page just below the top down to index 1. Each removal
                    // leaves the lower indices still to be visited in place, and index 0, the
                    // root, is never touched. Example: [R, A, B, C, T] has length 5; indices 3, 2
                    // and 1 remove C, B and A, leaving [R, T].
                    for (int index = stackLen - 2; index >= 1; index--)
                    {
                        Page pg = Detail.Navigation.NavigationStack[index];
                        Detail.Navigation.RemovePage(pg);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every OrderDetailsSuccessfulPage from the current Detail stack. It returns Task
        /// so callers can await it before pushing another order page.
        /// </summary>
        public async Task RemoveOrderDetailsSuccessfulPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is OrderDetailsSuccessfulPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every OrderDetailsPendingFailedPage from the current Detail stack, with errors
        /// swallowed.
        /// </summary>
        public async Task RemoveOrderDetailsPendingFailedIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is OrderDetailsPendingFailedPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every SessionProviderPage from the current Detail stack, with errors swallowed.
        /// </summary>
        public async void RemoveSessionProviderPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is SessionProviderPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every ConfirmPhoneNoPage from the current Detail stack.
        /// </summary>
        public async void RemoveSelectPhoneNoPagesIfExist()
        {
            try
            {
                // The stack is first copied into a new List, so the loop walks a snapshot that
                // removals do not change.
                IEnumerator enumerator = new List<Page>(Detail.Navigation.NavigationStack).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is ConfirmPhoneNoPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every VerifyPhoneNoNPage from the current Detail stack; awaitable, though it
        /// completes synchronously.
        /// </summary>
        public async Task RemoveVerifyPhoneNoPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is VerifyPhoneNoNPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every MyPhoneNosPage from the current Detail stack, with errors swallowed.
        /// </summary>
        public async Task RemovePhoneServiceStatusPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is MyPhoneNosPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Pushes the cart count to each page on the current Detail stack that shows a cart badge:
        /// home, expert list and puja category list. Pages in cached navigation pages that are not
        /// the current Detail keep their previous value until updated some other way.
        /// </summary>
        public async Task UpdateBadgeValueCart(int BadgeValueCart)
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is HomeNPage)
                    {
                        ((HomeNPage)page).ViewModel.BadgeValueCart = BadgeValueCart;
                    }
                    // The checks are separate ifs, not else-ifs, so each page is tested against
                    // all three types; a page matching several types would have each matching view
                    // model updated.
                    if(page is ExpertListAPage)
                    {
                        ((ExpertListAPage)page).ViewModel.BadgeValueCart = BadgeValueCart;
                    }
                    if (page is PujaCategoryListPage)
                    {
                        ((PujaCategoryListPage)page).ViewModel.BadgeValueCart = BadgeValueCart;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every MessageFormPage from the current Detail stack, with errors swallowed.
        /// </summary>
        public async Task RemoveMessageFormPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is MessageFormPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Removes every MessageFormComboPage from the current Detail stack. It is kept apart from
        /// RemoveMessageFormPagesIfExist, so callers can clear one form type without the other.
        /// </summary>
        public async Task RemoveMessageFormComboPagesIfExist()
        {
            try
            {
                IEnumerator enumerator = Detail.Navigation.NavigationStack.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Page page = (Page)(enumerator.Current);
                    if (page is MessageFormComboPage)
                    {
                        try
                        {
                            Detail.Navigation.RemovePage(page);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}

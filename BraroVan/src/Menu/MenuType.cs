/*
 * Enumerates the screens and actions that menu navigation can target, from sign-in and home
 * through billing, expert settings, support pages, posted requests, profile and admin views.
 * Values are implicit and count up from 0.
 */
namespace BraroVan.Menu
{
    public enum MenuType
    {
        /// <summary>
        /// None is 0, so an unset MenuType field or default(MenuType) holds None.
        /// </summary>
        None,
        SignIn,
        Home,
        Experts,
        Services,
        Pujas,
        Customers,
        Products,
        AboutUs,
        AboutUsHome,
        ClientBillingSummary,
        ExpertEarnings,
        AddFunds,
        ExpertSettings,
        AvailabilityStatus,
        ExpertSessionRates,
        Logout,
        Page,
        MailBox,
        Empty,
        OrderDetailsPendingFailed,
        OrderStatusSuccessful,
        Intro,
        SendNotification,

        /// <summary>
        /// Blank lines do not reset numbering, so AboutBratevio is 24; inserting a member above
        /// shifts every later value.
        /// </summary>
        AboutBratevio,
        ContactSupport,
        ContactUs,
        PrivacyPolicy,
        FAQs,

        MyPostedRequests,
        MyAndClientPostedRequests,

        MyProfile,
        MyOrders,
        MyClientSessionsPending,

        Admin,
        RatingBar,
        LaunchActivityInAndroid,
        NewHomePage,
        UserNotifications,

        WebViewPage
    }
}

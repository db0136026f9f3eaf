/*
 * Picks the title and web page shown by a browsing screen from the menu entry that opened it. The
 * constructor maps each supported menu type to a fixed title and address. When
 * AppObject.WebApiUrlOverride is set, it then rewrites the address host. The result is published
 * through WebAddress for binding.
 */
using System.Runtime.CompilerServices;

using BraroVan.Models;


using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.Statics;
using BraroVan.classes;

using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class BrowseWebViewModel : BaseViewModel
    {
        string webAddress;

        public string Name => "BrowseWeb";

        obOrder catalogOrder;

        EventAggregator eventAggregator;

        #region Constructors
        public BrowseWebViewModel(INavigation navigation, Menu.MenuType _menutype) : base(navigation)
        {
            Title = "";

            // A menu type outside the five handled below leaves both Title and the address empty.
            string strAddress = "";
            if (_menutype == Menu.MenuType.AboutBratevio)
            {
                Title = "About Bratevio";
                strAddress = "http://www.app-site.example/pages/apppages/b/aboutbratevio.htm";
            } else if (_menutype == Menu.MenuType.ContactSupport)
            {
                Title = "Contact us";
                strAddress = "http://www.app-site.example/pages/apppages/b/contactsupport.htm";
            }
            else if (_menutype == Menu.MenuType.PrivacyPolicy)
            {
                Title = "Privacy Policy";
                strAddress = "http://www.app-site.example/pages/apppages/b/privacypolicy.htm";
            }
            else if (_menutype == Menu.MenuType.FAQs)
            {
                Title = "FAQs";
                strAddress = "http://www.app-site.example/pages/apppages/b/faqs.htm";
            }
            else if (_menutype == Menu.MenuType.UserNotifications)
            {
                Title = "Notifications";
                // This address starts with https, so the plain-http prefix replaced below never
                // matches it and the override leaves it as is.
                strAddress = "https://www.app-site.example/pages/usernotifications/usernotifications.aspx";
            }
            if (AppObject.WebApiUrlOverride != null)
            {
                // The replaced prefix includes its trailing slash, so the override text must end
                // with one for the page path to join correctly.
                strAddress = strAddress.Replace("http://www.app-site.example/", AppObject.WebApiUrlOverride);
            }
            WebAddress = strAddress;
        }
        #endregion Constructors

        #region Properties
        public string WebAddress
        {
            get { return webAddress; }
            set { this.webAddress = value; OnPropertyChanged("WebAddress"); }
        }


        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set { this.catalogOrder = value; OnPropertyChanged("CatalogOrder"); }
        }
        #endregion Properties
    }
}

/*
 * A view model whose constructor sets only the page title "Contact us"; the base is built with its
 * parameterless constructor.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class ContactUsViewModel : BaseViewModel
    {
        public string Name => "SunSign";
        private readonly IDataService _DataService;

        public EventAggregator eventAggregator;
        #region Constructors
        public ContactUsViewModel(INavigation navigation) : base()
        {
            Title = "Contact us";
        }
        #endregion Constructors
    }
}

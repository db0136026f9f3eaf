/*
 * Holds a single search item for a category results page, set once by the constructor together
 * with a fixed title. CatalogSearchItem raises a change notification when it is replaced, so
 * bindings refresh.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraroVan.classes;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class SearchResultsByCategoryViewModel : BaseViewModel
    {



        private obSearchItem catalogSearchItem;

        public obSearchItem CatalogSearchItem
        {
            get
            {
                return catalogSearchItem;
            }
            set
            {
                catalogSearchItem = value;
                OnPropertyChanged("CatalogSearchItem");
            }
        }

        /// <summary>
        /// The base gets null navigation and event aggregator, and the argument is stored as given,
        /// null included.
        /// </summary>
        public SearchResultsByCategoryViewModel(obSearchItem _searchitem) : base(navigation: null, eventAggregator: null)
        {
            Title = "Search Results by Category";
            CatalogSearchItem = _searchitem;


        }

    }
}

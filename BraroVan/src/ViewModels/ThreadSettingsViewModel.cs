/*
 * Supplies one shared, lazily created instance whose list starts with three thread action labels,
 * added in a fixed order by the private constructor.
 */
using System.Collections.Generic;

namespace BraroVan.ViewModels
{
    public class ThreadSettingsViewModel
    {
        private static ThreadSettingsViewModel _instance;

        public static ThreadSettingsViewModel Instance => _instance ?? (_instance = new ThreadSettingsViewModel());

        private IList<string> _listItems = new List<string>();

        private ThreadSettingsViewModel()
        {
            ListItems.Add("Mark as unread");
            ListItems.Add("Delete conversation");
            ListItems.Add("Report as spam");
        }


        public IList<string> ListItems
        {
            get => _listItems;
            // Setting replaces the list for every caller sharing Instance.
            set => _listItems = value;
        }
    }
}

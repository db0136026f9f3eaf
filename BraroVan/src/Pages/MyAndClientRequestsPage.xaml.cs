/*
 * Code-behind for a page whose two tabs share one PostedRequests list. A tab tap sets the tab
 * flags, empties the list and reloads with OnLoad. When the last item scrolls into view, the same
 * command runs with More, so paging continues for the selected tab.
 */
using System;
using BraroVan.ViewModels.Experts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAndClientRequestsPage : MyAndClientRequestsPageXaml
    {
        void InfiniteListView_ItemAppearing(
        object sender, ItemVisibilityEventArgs e)
        {
            var listView = sender as ListView;
            var items = listView.ItemsSource as System.Collections.IList;

            // if the thing appearing is last in collection, load more 
            if (items != null && e.Item == items[items.Count - 1])
            {
                ViewModel.LoadPostedRequestsCommand.Execute(LoadDataTypeLocal.More);
            }
        }
        public MyAndClientRequestsPage()
        {
            InitializeComponent();

            // Subscribed after InitializeComponent, since fab exists only once that has run.
            fab.ItemAppearing += InfiniteListView_ItemAppearing;

        }
    
        public void OnTabItemClicked(object sender, EventArgs e)
        {
            var item = (StackLayout)sender;
            if (item.ClassId == "ClientQuestions")
            {
                ViewModel.IsClientQuestionsTabSelected = true;
                ViewModel.IsMyQuestionsTabSelected = false;
                ViewModel.IsPostedRequestsCountZero = false;

                // Removes back to front so each remaining index stays valid; with 3 items it
                // removes 2, 1, then 0.
                for (int i = ViewModel.PostedRequests.Count - 1; i >= 0; i--)
                {
                    ViewModel.PostedRequests.RemoveAt(i);
                }
                // Runs after the flags change, so the load sees the newly selected tab.
                ViewModel.LoadPostedRequestsCommand.Execute(LoadDataTypeLocal.OnLoad);


            }
            else if (item.ClassId == "MyQuestions")
            {
                ViewModel.IsClientQuestionsTabSelected = false;
                ViewModel.IsMyQuestionsTabSelected = true;
                ViewModel.IsPostedRequestsCountZero = false;

                for (int i = ViewModel.PostedRequests.Count - 1; i >= 0; i--)
                {
                    ViewModel.PostedRequests.RemoveAt(i);
                }
                ViewModel.LoadPostedRequestsCommand.Execute(LoadDataTypeLocal.OnLoad);

            }
        }
    }
}

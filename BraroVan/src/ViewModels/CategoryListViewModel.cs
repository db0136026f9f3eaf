/*
 * Loads the child categories of one fixed parent from the data service into a full list and a list
 * of at most six, and opens an experts page for a tapped category. When no collection is passed
 * in, the constructor creates its own data service and starts the load at once. When a collection
 * is passed, it is shown as is and nothing is fetched. Both commands share the IsBusy flag, so a
 * load and a redirect cannot overlap, and each refreshes its command's can-execute state when the
 * flag changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using BraroVan.Views;
using BraroVan.Pages.Experts;

namespace BraroVan.ViewModels
{
    using Helpers;
    using Services;
    using Xamarin.Forms;
    
    public class CategoryListViewModel : BaseViewModel
    {
        ObservableCollection<Category> categoriesCollection;
        /// <summary>
        /// Filled with Add rather than replaced, so a binding sees item changes on one collection
        /// instead of a property change.
        /// </summary>
        ObservableCollection<Category> categoriesCollectionTruncated;
        readonly IDataService _DataService;
        BraroVan.classes.EventAggregator eventAggregator;

        public string Name { get { return "Categories"; } }
        public ObservableCollection<Category> CategoriesCollection { get => categoriesCollection; set { categoriesCollection = value; OnPropertyChanged("CategoriesCollection"); } }
        public ObservableCollection<Category> CategoriesCollectionTruncated { get => categoriesCollectionTruncated; set { categoriesCollectionTruncated = value; OnPropertyChanged("CategoriesCollectionTruncated"); } }

        /// <summary>
        /// _DataService is only assigned on the null path, because a supplied collection needs no
        /// fetch.
        /// </summary>
        public CategoryListViewModel(ObservableCollection<Category> _categoriesCollection = null) : base(null, null)
        {
            Title = "Advice Categories";
            CategoriesCollectionTruncated = new ObservableCollection<Category>();

            if (_categoriesCollection == null)
            {
                _DataService = new DataService();
                // The handler is async void, so the constructor returns before the categories
                // arrive.
                LoadExpertCategoriesCommand.Execute("10006");
            }
            else
            {
                CategoriesCollection = _categoriesCollection;
            }
        }

        Command loadExpertCategoriesCommand;
        public Command LoadExpertCategoriesCommand
        {
            get
            {                
                return loadExpertCategoriesCommand 
                    ?? (loadExpertCategoriesCommand = new Command<string>(ExecuteLoadExpertCategoriesCommand));
            }
        }

        async void ExecuteLoadExpertCategoriesCommand(string parentCategoryId)
        {
            // While either command holds IsBusy, a second tap is ignored, not queued.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadExpertCategoriesCommand.ChangeCanExecute();

            try
            {
                var categories = new ObservableCollection<Category>(await _DataService.GetCategoriesAdviceAsync(parentCategoryId));
                CategoriesCollection = categories;
                int CategoriesCount = 0;
                foreach (var currentCategory in categories)
                {
                    // Only the first six categories in result order go into the truncated list.
                    // With ten results, items 1 to 6 are added and items 7 to 10 are passed over.
                    if (CategoriesCount < 6)
                    {
                        CategoriesCount += 1;
                        CategoriesCollectionTruncated.Add(currentCategory);
                    }
                }                    
            }
            catch (Exception exception)
            {                
                string ercs = exception.Message.ToString();
            }
            finally
            {
                // Clearing the flag here covers both success and a caught exception, so later taps
                // are accepted again.
                IsBusy = false;
                LoadExpertCategoriesCommand.ChangeCanExecute();
            }
        }

        Command redirectToExpertsCommand;
        public Command RedirectToExpertsCommand
        {
            get
            {                
                return redirectToExpertsCommand
                    ?? (redirectToExpertsCommand = new Command<Object>(ExecuteRedirectToExpertsCommand));
            }
        }

        async void ExecuteRedirectToExpertsCommand(Object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            RedirectToExpertsCommand.ChangeCanExecute();

            Category _SelectedExpertCategory = (Category)parameter;

            try
            {
                MainViewIconVisibility _MIV = new MainViewIconVisibility();
                _MIV.IsBackButtonVisible = false;
                _MIV.IsMenuIconVisible = true;
                _MIV.IsOnPageMenuBarVisible = true;
                // The main page is either the navigation page itself or a RootPage whose Detail
                // holds it, and the new page goes onto that stack.
                var navigation = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                if (navigation == null)
                {
                    navigation = (CRMNavigationPage)(Xamarin.Forms.Application.Current.MainPage as RootPage).Detail;
                }
                INavigation _navigation = navigation.Navigation;
                // The pushed page is not animated. Its view model gets the selected category and
                // that stack's INavigation, and its Navigation property is set to this view
                // model's own Navigation.
                await _navigation.PushAsync(new ExpertListAPage
                {
                    BindingContext = new ExpertsAViewModel(_SelectedExpertCategory, false, SessionCommMode.VoiceCall, _navigation, true)
                    {   
                        Navigation = Navigation
                    }
                }, animated: false);

            }
            catch (Exception exception)
            {
                string ercs = exception.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToExpertsCommand.ChangeCanExecute();
            }
        }       

    }
}

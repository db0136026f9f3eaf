/*
 * Opens the about and privacy-policy web pages from the About screen. ExecuteOnItemClickCommand
 * matches the tapped item's string and pushes a BrowseWebPage, bound to a BrowseWebViewModel of
 * the matching MenuType, onto the detail navigation of the app's MasterDetailPage. IsBusy keeps a
 * second tap from starting another push before the first ends.
 */
using System;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Menu;
using BraroVan.Services;
using BraroVan.classes;
using BraroVan.Helpers;

namespace BraroVan.ViewModels
{
    public class AboutUsHomeViewModel : BaseViewModel
    {
        readonly IDataService _DataService = null;
        string memberid; 
        BraroVan.classes.EventAggregator eventAggregator;

        //---------------------------------------
        public string Name => "About Home";



        public AboutUsHomeViewModel() : base(null, null)
        {
            Title = "About";            
        }

        #region OnItemClickCommand
        Command onItemClickCommand;
        public Command OnItemClickCommand
        {
            get { return onItemClickCommand ?? (onItemClickCommand = new Command<string>(ExecuteOnItemClickCommand)); }
        }
        /// <summary>
        /// instring is the command parameter; only "AboutBratevio" and "PrivacyPolicy" open a page,
        /// and any other string pushes nothing.
        /// </summary>
        async void ExecuteOnItemClickCommand(string instring)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OnItemClickCommand.ChangeCanExecute();

            try
            {
                if (instring == "AboutBratevio")
                {
                    // MainPage is cast to MasterDetailPage, so when it is another page the cast
                    // throws and the catch below drops the error.
                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new BraroVan.Pages.WebBrowser.BrowseWebPage() { BindingContext = new BrowseWebViewModel(Navigation, MenuType.AboutBratevio) { Navigation = Navigation } });
                }
                else if (instring == "PrivacyPolicy")
                {
                    await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new BraroVan.Pages.WebBrowser.BrowseWebPage() { BindingContext = new BrowseWebViewModel(Navigation, MenuType.PrivacyPolicy) { Navigation = Navigation } });
                }
            }
            catch (Exception err)
            {
                err.Message.ToString();
            }
            finally
            {
                // Runs on success and on failure, so the command is usable again after a failed
                // push.
                IsBusy = false;
                OnItemClickCommand.ChangeCanExecute();
            }
        }
        #endregion
    }
}

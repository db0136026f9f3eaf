/*
 * Turns a tap on a top-bar menu item into navigation. The click command parses its parameter as a
 * HomeMenuType member name, then acts on it: Home pops to the root page, ClientBilling pushes a
 * client billing page, and Experts builds a Category without navigating. IsBusy keeps clicks from
 * overlapping while one is running.
 */
using System;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Pages;
using Xamarin.Forms.Xaml;
using BraroVan.Enums;
using BraroVan.Models;
using BraroVan.Pages.Billing;

namespace BraroVan.ViewModels
{
    public class TopPageBarViewModel : BaseViewModel
    {
        /// <summary>
        /// Both base constructor arguments are passed as null.
        /// </summary>
        public TopPageBarViewModel() : base(null, null)
        {

        }
        //-------------------------- Properties ---------------------

        public HomeMenuType HomeMenuType { get; set; }

        public string HomeMenuTitle { get; set; }



        bool isHomeMenuItemSelected=false;
        public bool IsHomeMenuItemSelected
        {
            get { return isHomeMenuItemSelected; }
            set
            {
                isHomeMenuItemSelected = value;
                OnPropertyChanged("IsHomeMenuItemSelected");
            }
        }

        Command onHomeMenuItemClickCommand;
        public Command OnHomeMenuItemClickCommand
        {
            get
            {
                // The command is created on first access and then cached, so bindings and the
                // ChangeCanExecute calls below all use the same instance.
                return onHomeMenuItemClickCommand ?? (onHomeMenuItemClickCommand = new Command<object>(ExecuteOnHomeMenuItemClickCommand));
            }
        }

        async void ExecuteOnHomeMenuItemClickCommand(object parameter)
        {
            // Drops clicks that arrive while an earlier one is still being handled.
            if (IsBusy)
                return;
            IsBusy = true;
            OnHomeMenuItemClickCommand.ChangeCanExecute();
            // The parameter is turned into text and parsed by member name; for example, "Home"
            // gives HomeMenuType.Home.
            HomeMenuType type =  (HomeMenuType)Enum.Parse(typeof(HomeMenuType), Convert.ToString(parameter));
           
            try
            {
                if (type == HomeMenuType.Experts)
                {
                    Category category = new Category();
                    category.Id = "10006";
                    category.Name = "Spirituality";
                    var nav = (Application.Current.MainPage as CRMNavigationPage).Navigation;
                }
                else if (type == HomeMenuType.Home)
                {
                    var nav = Application.Current.MainPage.Navigation;
                    // Pops only when a page sits above the root; a stack of one is already at
                    // home.
                    if (nav.NavigationStack.Count > 1)
                        await nav.PopToRootAsync();
                }
                else if (type == HomeMenuType.ClientBilling)
                {
                    var nav = Application.Current.MainPage.Navigation;
                    // The new view model receives this view model's Navigation, false and null.
                    await PushAsync(new ClientBillingPage { BindingContext = new ClientBillingViewModel(Navigation, false, null) });

                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
                System.Diagnostics.Debug.WriteLine(ex);
                // Any exception from the branches above is shown to the user as an alert with its
                // message.
                await Application.Current.MainPage.DisplayAlert("Error", msg, "OK");
            }
            finally
            {
                // The busy flag is cleared even after an exception, so later clicks run again.
                IsBusy = false;
                OnHomeMenuItemClickCommand.ChangeCanExecute();
            }



        }
    }
}

/*
 * Drives the startup entrance page. The constructor picks a platform-specific logo path and starts
 * the load routine. On first run that routine creates and initializes the local database, then
 * starts the messenger online-status and app-version checks. Finally it replaces the app's
 * MainPage with the intro page wrapped in a navigation page. IsBusy is raised while loading and
 * cleared in finally, and any failure is written to debug output and shown as an alert.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Splash;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using BraroVan.ViewModels.Splash;

namespace BraroVan.ViewModels
{
    public class MainEntranceViewModel : BaseViewModel
    {
        private string logoImage;
        public string Name
        {
            get
            {
                return "Main Page";
            }
        }
        private readonly DataService _DataService;
        private EventAggregator eventAggregator;
        public string LogoImage
        {
            get { return logoImage; }
            set
            {
                logoImage = value;
                OnPropertyChanged("LogoImage");
            }
        }

        /// <summary>
        /// OnViewModelLoad is started without being awaited, so the constructor can return while
        /// loading is still running. Its exceptions are handled only inside that method.
        /// </summary>
        public MainEntranceViewModel(DeepLink dl) : base(null, null)
        {
            Title = "Umastro";
            _DataService = new DataService();

            var directory = "";
            // Only Android, iOS and UWP are accepted. Any other platform throws here before
            // loading starts, so the view model cannot be constructed there.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    directory = "";
                    break;
                case Device.iOS:
                    directory = "";
                    break;
                case Device.UWP:
                    directory = "Images/";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Example: on UWP this yields "Images/IconUmastro.png", while on Android and iOS it is
            // just "IconUmastro.png".
            LogoImage = directory + "IconUmastro.png";
            OnViewModelLoad(dl);
        }
        public async Task OnViewModelLoad(DeepLink dl)
        {
            try
            {
                IsBusy = true;
               
                // The flag is set only after InitializeTables completes. If table setup throws,
                // the catch shows the error and a later load tries the setup again.
                if (App.IsLocalDbExists == false)
                {
                    string dbpath = DependencyService.Get<IFileHelper>().GetLocalFilePath("UmastroLite.db3");
                    App.myLocalDatabase = new LocalDataBase(dbpath);
                    await App.MyLocalDatabase.InitializeTables();
                    App.IsLocalDbExists = true;
                }

                if (App.IsLocalDbExists == true)
                {
                    new BLL.clsMsngrNUserOnlineStatusForFCM().ManageMsngrNUserOnlineStatusForFCM();
                    new BLL.clsAppVersion().GetVersionToUpdate();
                    // The intro view model receives this view model's ReturnPageObj, which carries
                    // it to the next screen. Assigning MainPage replaces the whole page stack.
                    App.CurrentApp.MainPage = new CRMNavigationPage(new IntroShowPage { BindingContext = new IntroShowViewModel() { ReturnPageObj = this.ReturnPageObj }, Icon = new FileImageSource { File = "experts.png" } });
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                // The alert is displayed on whichever MainPage is current when the failure occurs.
                await App.CurrentApp.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }


        }
    }
}

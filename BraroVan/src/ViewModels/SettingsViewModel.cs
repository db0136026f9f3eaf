/*
 * Backs a settings screen by flagging whether the signed-in member is an expert and exposing tap
 * commands. Each command builds a view model, hands it this view model's Navigation, and pushes
 * the matching page onto the Detail stack of the app's MasterDetailPage. Every handler checks the
 * same IsBusy flag, so a tap while any push is pending is ignored. Each handler also refreshes its
 * own command's CanExecute before and after the push. Both constructors end in OnViewModelInit,
 * which sets the title, the expert flag and the data service.
 */
using System;

using BraroVan.Pages;
using BraroVan.Services;
using Xamarin.Forms;
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using BraroVan.Helpers;

namespace BraroVan.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {

        private bool isUserExpert;

        public EventAggregator eventAggregator;
        private IDataService _DataService;

        public String Name => "Settings";
        /// <summary>
        /// The setter raises PropertyChanged on every assignment without comparing values, so bound
        /// views refresh even when the flag is unchanged.
        /// </summary>
        public bool IsUserExpert { get { return isUserExpert; } set { isUserExpert = value; OnPropertyChanged("IsUserExpert"); } }

        /// <summary>
        /// The aggregator is kept in the public field, and both constructors pass null for both
        /// base arguments.
        /// </summary>
        public SettingsViewModel(EventAggregator eventAggregator, MainViewIconVisibility mainViewIconVisibility):base(null,null)
        {
            this.eventAggregator = eventAggregator;
            OnViewModelInit();
        }
        public SettingsViewModel() : base(null, null)
        {
            OnViewModelInit();
        }

        /// <summary>
        /// Resets the expert flag to false, then sets it true only when App.member exists and its
        /// UserType qualifies, so a member with UserType "1" leaves it false.
        /// </summary>
        public void OnViewModelInit()
        {
            this.Title = "Expert Settings";
            this.IsUserExpert = false;

            if (App.member != null)
            {
                // Lower-casing makes the text match case-insensitive, so "Expert" or "EXPERT"
                // counts, while "2" must match exactly.
                if (App.member.UserType == "2" || App.member.UserType.ToLower() == "expert")
                {
                    this.IsUserExpert = true;
                }
            }

            this._DataService = new DataService();
        }


        Command onSettingsClickCommand;
        /// <summary>
        /// The command is created on first read and cached, so every read returns the same instance
        /// that the ChangeCanExecute calls refresh.
        /// </summary>
        public Command OnSettingsClickCommand => onSettingsClickCommand ?? (onSettingsClickCommand = new Command<string>(ExecuteOnSettingsClickCommand));

        /// <summary>
        /// Only the parameter "editsessionrates", in any case, pushes a page; any other string just
        /// toggles IsBusy.
        /// </summary>
        async void ExecuteOnSettingsClickCommand(string instring)
        {
            // Returning here drops a repeated tap that arrives while this or another handler is
            // still awaiting its push.
            if (IsBusy) { return; }
            IsBusy = true;
            OnSettingsClickCommand.ChangeCanExecute();
            try
            {
                if (instring.ToLower() == "editsessionrates")
                {
                    var SessionRatesViewModel = new SessionRatesViewModel() { Navigation = Navigation };
                    // Pushing on Detail rather than the main page keeps the master menu in place;
                    // if the main page is not a MasterDetailPage, the cast throws into the catch
                    // below.
                    await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(new SessionRatesPage() { BindingContext = SessionRatesViewModel });
                }


               
            }
            catch (Exception exc)
            {

            }
            finally
            {
                // Clearing IsBusy in finally means a failed push still releases every command for
                // the next tap.
                this.IsBusy = false;
                OnSettingsClickCommand.ChangeCanExecute();
            }
        }

        Command onPhoneSettingsTapCommand;
        /// <summary>
        /// The tap parameter is not read; the command always opens the phone numbers page.
        /// </summary>
        public Command OnPhoneSettingsTapCommand => onPhoneSettingsTapCommand ?? (onPhoneSettingsTapCommand = new Command<object>(ExecuteOnPhoneSettingsTapCommand));

        async void ExecuteOnPhoneSettingsTapCommand(object incommandobj)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            OnPhoneSettingsTapCommand.ChangeCanExecute();
            try
            {
                // Passing Navigation lets the new view model navigate further from its page.
                var MyPhoneNosViewModel = new MyPhoneNosViewModel() { Navigation = Navigation };
                await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(new MyPhoneNosPage() { BindingContext = MyPhoneNosViewModel });

            }
            catch (Exception exc)
            {

            }
            finally
            {
                this.IsBusy = false;
                OnPhoneSettingsTapCommand.ChangeCanExecute();
            }
        }

        Command onAvailabilityStatusTapCommand;
        /// <summary>
        /// This command follows the same guarded push pattern as the others and opens
        /// AvailabilityStatusPage.
        /// </summary>
        public Command OnAvailabilityStatusTapCommand => onAvailabilityStatusTapCommand ?? (onAvailabilityStatusTapCommand = new Command<object>(ExecuteOnAvailabilityStatusTapCommand));

        async void ExecuteOnAvailabilityStatusTapCommand(object incommandobj)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            OnAvailabilityStatusTapCommand.ChangeCanExecute();
            try
            {
                var AvailabilityStatusViewModel = new AvailabilityStatusViewModel() { Navigation = Navigation };
                await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(new AvailabilityStatusPage() { BindingContext = AvailabilityStatusViewModel });

            }
            catch (Exception exc)
            {

            }
            finally
            {
                this.IsBusy = false;
                OnAvailabilityStatusTapCommand.ChangeCanExecute();
            }
        }

        Command onAvailabilityStatusNTapCommand;
        /// <summary>
        /// This command repeats the pattern for AvailabilityStatusNPage with its own view model.
        /// </summary>
        public Command OnAvailabilityStatusNTapCommand => onAvailabilityStatusNTapCommand ?? (onAvailabilityStatusNTapCommand = new Command<object>(ExecuteOnAvailabilityStatusNTapCommand));

        async void ExecuteOnAvailabilityStatusNTapCommand(object incommandobj)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            OnAvailabilityStatusNTapCommand.ChangeCanExecute();
            try
            {
                var AvailabilityStatusNViewModel = new AvailabilityStatusNViewModel() { Navigation = Navigation };
                await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(new AvailabilityStatusNPage() { BindingContext = AvailabilityStatusNViewModel });

            }
            catch (Exception exc)
            {

            }
            finally
            {
                this.IsBusy = false;
                OnAvailabilityStatusNTapCommand.ChangeCanExecute();
            }
        }


        Command onChatSettingClickCommand;
        /// <summary>
        /// This command repeats the pattern and opens ChatSettingsPage.
        /// </summary>
        public Command OnChatSettingClickCommand => onChatSettingClickCommand ?? (onChatSettingClickCommand = new Command<object>(ExecuteOnChatSettingClickCommand));

        async void ExecuteOnChatSettingClickCommand(object incommandobj)
        {
            if (IsBusy) { return; }
            IsBusy = true;
            OnChatSettingClickCommand.ChangeCanExecute();
            try
            {
                var ChatSettingsViewModel = new ChatSettingsViewModel() { Navigation = Navigation };
                await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(new ChatSettingsPage() { BindingContext = ChatSettingsViewModel });

            }
            catch (Exception exc)
            {

            }
            finally
            {
                this.IsBusy = false;
                OnChatSettingClickCommand.ChangeCanExecute();
            }
        }

    }
}

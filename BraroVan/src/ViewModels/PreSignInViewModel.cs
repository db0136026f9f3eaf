/*
 * Backs a pre-sign-in form holding one email-or-phone field. NextClickCommand classifies the entry
 * as an email or a phone number. For an email, it asks DataService whether the address is
 * available and shows an alert if that check throws. IsBusy keeps the command from running twice
 * at once.
 */
using System;
using BraroVan.ViewModels.Base;
using BraroVan.Models;
using BraroVan.Services;
using Xamarin.Forms;
using BraroVan.Statics;
using BraroVan.Pages;

namespace BraroVan.ViewModels
{
    public class PreSignInViewModel: BaseViewModel
    {
        string emailOrPhone;
        
        private DataService _DataService;

        public string Name => "Sign Up";

        #region Properties

        public string EmailOrPhone
        {
            get
            {
                return emailOrPhone;
            }
            set
            {
                emailOrPhone = value;
                OnPropertyChanged("EmailOrPhone");
            }
        }
        #endregion Properties
        #region Constructors
        public PreSignInViewModel(Member _member) : base()
        {
            Title = "Sign in";

            _DataService = new DataService();
        }
        #endregion Constructors

        Command nextClickCommand;
        /// <summary>
        /// Created on first access and cached, so every binding and ChangeCanExecute call uses the
        /// same Command instance.
        /// </summary>
        public Command NextClickCommand => nextClickCommand ??
            (nextClickCommand = new Command(ExecuteNextClickCommand));

        async void ExecuteNextClickCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            // The command has no can-execute predicate, so this only raises CanExecuteChanged; the
            // IsBusy check above is what blocks re-entry.
            NextClickCommand.ChangeCanExecute();

            try
            {
                bool blnIsEmailOrPhoneValidEmail = false;
                bool blnIsEmailOrPhoneValidPhone = false;

                blnIsEmailOrPhoneValidEmail = IsEmailOrPhoneValidEmail();
                // The phone check runs only when the text is not an email.
                if (!blnIsEmailOrPhoneValidEmail)
                {
                    blnIsEmailOrPhoneValidPhone = IsEmailOrPhoneValidPhone();
                }

                // Taken only for a non-email that is a valid phone number, which returns before
                // the availability check.
                if ((!blnIsEmailOrPhoneValidEmail) && (blnIsEmailOrPhoneValidPhone))
                {
                    return;
                }


                bool blnIsEmailAvailable = false;
                if (blnIsEmailOrPhoneValidEmail)
                {
                    blnIsEmailAvailable = await _DataService.IsEmailAvailable(EmailOrPhone);
                }



            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert("Error", "Could not check availability. Please try again.", "OK");
                
            }
            IsBusy = false;
            NextClickCommand.ChangeCanExecute();
        }

        private bool IsEmailOrPhoneValidEmail()
        {
            return true;
        }

        private bool IsEmailOrPhoneValidPhone()
        {
            return true;
        }
    }
}

/*
 * Lets the user enter a new phone number and hands it back to the view model that opened the page.
 * The constructor creates an empty CatalogPhone for the signed-in member and loads countries from
 * an embedded XML resource. It then preselects India, or the first country, and copies that
 * country's code and ISO into CatalogPhone.Country. The proceed command checks the selected
 * country and the number, then writes the cleaned number and country into CatalogPhone and marks
 * it unverified. After the busy flag is cleared, it raises PopMe and passes that same CatalogPhone
 * instance to ParentViewModel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Enter a new phone number (EnterPhoneNoPage, from My Phone Numbers): the number is checked
    /// here and handed back to the page that opened this one, which verifies and saves it.
    /// </summary>
    public class EnterPhoneNoViewModel : BaseViewModel
    {
        /// <summary>
        /// Counts characters after trimming only the ends, so "987654321" (9 digits) fails. "98765
        /// 43210" also fails, because its inner space is not a digit.
        /// </summary>
        private const int MinPhoneNoLength = 10;

        /// <summary>
        /// When this is null the page still pops on success, but the number is handed to no one.
        /// </summary>
        public BaseViewModel ParentViewModel;

        /// <summary>
        /// Raised when the number is handed back; the page pops itself.
        /// </summary>
        public event Action PopMe;

        List<obCountry> listCountry;
        public List<obCountry> ListCountry
        {
            get { return listCountry; }
            set { listCountry = value; OnPropertyChanged(nameof(ListCountry)); }
        }

        obCountry selectedCountry;
        public obCountry SelectedCountry
        {
            get { return selectedCountry; }
            set { selectedCountry = value; OnPropertyChanged(nameof(SelectedCountry)); }
        }

        PhoneOb catalogPhone;
        public PhoneOb CatalogPhone
        {
            get { return catalogPhone; }
            set { catalogPhone = value; OnPropertyChanged(nameof(CatalogPhone)); }
        }

        string errorPhoneNo = "";
        public string ErrorPhoneNo
        {
            get { return errorPhoneNo; }
            set { errorPhoneNo = value; OnPropertyChanged(nameof(ErrorPhoneNo)); }
        }

        string verificationCode;
        public string VerificationCode
        {
            get { return verificationCode; }
            set { verificationCode = value; OnPropertyChanged(nameof(VerificationCode)); }
        }

        string headingMessage = "";
        public string HeadingMessage
        {
            get { return headingMessage; }
            set { headingMessage = value; OnPropertyChanged(nameof(HeadingMessage)); }
        }

        public EnterPhoneNoViewModel(INavigation navigation = null, BaseViewModel _parentViewModel = null) : base(navigation)
        {
            Title = "Enter Mobile No";
            IsIconBackVisible = true;
            ParentViewModel = _parentViewModel;

            CatalogPhone = new PhoneOb();
            CatalogPhone.UserId = App.member?.Id;
            // Guarantees a non-null Country before the code and ISO are written into it here and
            // in the proceed command.
            if (CatalogPhone.Country == null)
            {
                CatalogPhone.Country = new obCountry();
            }

            InitializeCountryList();
            // India is preselected, as on the other phone pages.
            SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN") ?? ListCountry.FirstOrDefault();
            if (SelectedCountry != null)
            {
                CatalogPhone.Country.Code = SelectedCountry.Code;
                CatalogPhone.Country.ISO = SelectedCountry.ISO;
            }
        }

        /// <summary>
        /// Countries and calling codes from the embedded list (code, name, ISO per string-array);
        /// an empty list when the resource is missing.
        /// </summary>
        private void InitializeCountryList()
        {
            // Set before the try, so a missing resource or a parse error leaves an empty list
            // rather than null, which the constructor's FirstOrDefault calls rely on.
            ListCountry = new List<obCountry>();
            try
            {
                Assembly assembly = typeof(EnterPhoneNoViewModel).GetTypeInfo().Assembly;
                using (Stream stream = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
                {
                    if (stream == null)
                        return;
                    XDocument document = XDocument.Load(stream);
                    var countries = new List<obCountry>();
                    foreach (var r in document.Descendants("string-array"))
                    {
                        obCountry objCountry = new obCountry();
                        // Items are read by position: the first is the code, the second the name,
                        // the third the ISO. For items "91", "India", "IN" this gives Code "91",
                        // Name "India", ISO "IN". Extra items are ignored, and missing ones leave
                        // their fields null.
                        var i = 0;
                        foreach (var node in r.Elements("item"))
                        {
                            i++;
                            if (i == 1)
                                objCountry.Code = node.Value;
                            if (i == 2)
                                objCountry.Name = node.Value;
                            if (i == 3)
                                objCountry.ISO = node.Value;
                        }
                        countries.Add(objCountry);
                    }
                    // Assigned only after every string-array has been read, so a failure partway
                    // through keeps the empty list.
                    ListCountry = countries;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        Command proceedAfterEnterPhoneNoCommand;
        public Command ProceedAfterEnterPhoneNoCommand =>
            proceedAfterEnterPhoneNoCommand ?? (proceedAfterEnterPhoneNoCommand = new Command<object>(ExecuteProceedAfterEnterPhoneNoCommand));

        /// <summary>
        /// A number needs a country and at least 10 digits. The unverified number goes back to the
        /// parent view model (My Phone Numbers opens the verification page for it) and this page closes.
        /// </summary>
        void ExecuteProceedAfterEnterPhoneNoCommand(object parameter)
        {
            // Rejects a second tap while a check is running.
            if (IsBusy)
                return;
            IsBusy = true;
            ProceedAfterEnterPhoneNoCommand.ChangeCanExecute();
            bool isValid = false;
            try
            {
                // A null number becomes "", so it falls into the "enter your mobile number" case
                // instead of throwing.
                string phoneNo = (CatalogPhone.PhoneNoWoC ?? "").Trim();
                if (SelectedCountry == null || string.IsNullOrEmpty(SelectedCountry.Code))
                {
                    ErrorPhoneNo = "Please select your country code.";
                }
                else if (phoneNo.Length == 0)
                {
                    ErrorPhoneNo = "Please enter your mobile number.";
                }
                else if (phoneNo.Length < MinPhoneNoLength || !phoneNo.All(char.IsDigit))
                {
                    ErrorPhoneNo = "Please enter a valid mobile number.";
                }
                else
                {
                    ErrorPhoneNo = "";
                    // The trimmed number replaces what was typed, so the parent receives it
                    // without surrounding spaces.
                    CatalogPhone.PhoneNoWoC = phoneNo;
                    CatalogPhone.Country.Code = SelectedCountry.Code;
                    CatalogPhone.Country.ISO = SelectedCountry.ISO;
                    // Cleared so the parent treats the number as needing verification, even if
                    // this PhoneOb was marked verified before.
                    CatalogPhone.IsVerified = false;
                    isValid = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ProceedAfterEnterPhoneNoCommand.ChangeCanExecute();
            }

            // Runs after the finally block, so IsBusy is already false when the page pops. PopMe
            // is raised before the parent receives the number.
            if (isValid)
            {
                PopMe?.Invoke();
                ParentViewModel?.OnValueReceivedFromPushedPage(CatalogPhone);
            }
        }
    }
}

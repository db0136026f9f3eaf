/*
 * Backs a two-step form: the user writes a message of 75 to 500 characters, then enters birth
 * details. The result is posted as a new catalog cart item, as an expert-allocated email reading,
 * or as an update to an existing cart item. OnViewModelLoad picks the mode from which constructor
 * arguments are non-null and fills CatalogShoppingPersonBasicDetails. That is the shared record
 * that setters such as Message, TimeOfBirth and the DD/MM/YYYY parts write into. Submit commands
 * run IsFormFieldsValidForSubmittingBasicDetails, which normalizes that record in place, then call
 * IDataService and push the next page. IsBusy guards the commands that call the data service, and
 * several of them clear it in finally before starting a follow-up command or navigating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Splash;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class MessageFormComboViewModel : BaseViewModel
    {
        /// <summary>
        /// Created in the constructor as a new DataService; every IDataService call in this view
        /// model goes through it.
        /// </summary>
        private readonly IDataService _DataService;

        public string Name
        {
            get
            {
                // Fixed label; nothing in this class changes it.
                return "Message Form";
            }
        }

        public string Title
        {
            // Falls back to "Pujas" only while the base title is null; the constructor sets a
            // title at once, and SetTitle and ExecuteRedirectToBasicDetailsFormCommand replace it
            // later.
            get { return base.Title ?? "Pujas"; }
            set { base.Title = value; }
        }

        Item catalogService;
        /// <summary>
        /// The catalog item being ordered; set only in the catalog branch of OnViewModelLoad, and
        /// read by ProceedForPaymentCommand for prices, ids, name and images, and by
        /// IsScreenNameSupplierExist.
        /// </summary>
        public Item CatalogService
        {
            get { return catalogService; }
            set
            {
                catalogService = value;
                OnPropertyChanged("CatalogService");
            }
        }

        public bool NeedsRefresh { get; set; }

        string message;
        public string Message
        {
            get { return message; }
            set
            {
                // The setter mirrors the text into CatalogShoppingPersonBasicDetails.Message and
                // recomputes the length flags, so that record must exist and the value must be
                // non-null before assignment; a null message throws at Message.Length.
                message = value;
                OnPropertyChanged("Message");
                CatalogShoppingPersonBasicDetails.Message = Message;
                MessageLength = Message.Length;
                // Both bounds pass: 74 characters gives the minimum error, 75 and 500 are
                // accepted, and 501 gives the maximum error.
                // ExecuteRedirectToBasicDetailsFormCommand applies the same bounds again before
                // leaving the message step.
                if (MessageLength < 75)
                {
                    IsMessageLengthError = true;
                    IsMessageLengthOK = false;
                    MessageLengthError = "(Minimum 75 characters)";
                }
                else if (MessageLength > 500)
                {
                    IsMessageLengthError = true;
                    IsMessageLengthOK = false;
                    MessageLengthError = "(Maximum 500 characters allowed)";
                }
                else
                {
                    IsMessageLengthError = false;
                    IsMessageLengthOK = true;
                    MessageLengthError = "";
                }
            }
        }

        bool isLoadingDataOnLoad;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set
            {
                isLoadingDataOnLoad = value;
                OnPropertyChanged("IsLoadingDataOnLoad");
            }
        }

        bool isLoadingMoreData;
        public bool IsLoadingMoreData
        {
            get { return isLoadingMoreData; }
            set
            {
                isLoadingMoreData = value;
                OnPropertyChanged("IsLoadingMoreData");
            }
        }

        bool isMoreDataExist;
        /// <summary>
        /// Its setter raises no PropertyChanged, unlike its neighbours, so a binding only sees the
        /// value present when it first read it.
        /// </summary>
        public bool IsMoreDataExist
        {
            get { return isMoreDataExist; }
            set
            {
                isMoreDataExist = value;
            }
        }

        bool isErrorMessageExist;
        public bool IsErrorMessageExist
        {
            get { return isErrorMessageExist; }
            set
            {
                isErrorMessageExist = value;
                OnPropertyChanged("IsErrorMessageExist");
            }
        }

        List<CountryListCountry> listCountry;
        /// <summary>
        /// Filled from the embedded country XML by InitializeCountryList at load; the edit branch
        /// picks SelectedCountry from it by CountryId.
        /// </summary>
        public List<CountryListCountry> ListCountry
        {
            get { return listCountry; }
            set
            {
                listCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }

        CountryListCountry selectedCountry;
        /// <summary>
        /// In edit mode this holds the country whose CountryId matches the loaded record, or null
        /// when none matches; the setter does not write back to
        /// CatalogShoppingPersonBasicDetails.CountryId.
        /// </summary>
        public CountryListCountry SelectedCountry
        {
            get
            {
                return selectedCountry;
            }
            set
            {
                selectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }

        List<GenderObj> listGender;
        /// <summary>
        /// Built in OnViewModelLoad with two entries, GenderId "M" and "F".
        /// </summary>
        public List<GenderObj> ListGender
        {
            get { return listGender; }
            set
            {
                listGender = value;
                OnPropertyChanged("ListGender");
            }
        }

        GenderObj selectedGender;
        /// <summary>
        /// In edit mode this is a fresh GenderObj built from the stored gender code, not one of the
        /// instances held in ListGender.
        /// </summary>
        public GenderObj SelectedGender
        {
            get
            {
                return selectedGender;
            }
            set
            {
                selectedGender = value;
                OnPropertyChanged("SelectedGender");
            }
        }



        string errorFirstName;
        public string ErrorFirstName
        {
            get { return errorFirstName; }
            set
            {
                errorFirstName = value;
                OnPropertyChanged("ErrorFirstName");
            }
        }

        string errorGender;
        public string ErrorGender
        {
            get { return errorGender; }
            set
            {
                errorGender = value;
                OnPropertyChanged("ErrorGender");
            }
        }

        string errorDateOfBirth;
        public string ErrorDateOfBirth
        {
            get { return errorDateOfBirth; }
            set
            {
                errorDateOfBirth = value;
                OnPropertyChanged("ErrorDateOfBirth");

            }
        }

        string errorTimeOfBirth;
        public string ErrorTimeOfBirth
        {
            get { return errorTimeOfBirth; }
            set
            {
                errorTimeOfBirth = value;
                OnPropertyChanged("ErrorTimeOfBirth");
            }
        }

        string errorDateOfPuja;
        public string ErrorDateOfPuja
        {
            get { return errorDateOfPuja; }
            set
            {
                errorDateOfPuja = value;
                OnPropertyChanged("ErrorDateOfPuja");

            }
        }


        ShoppingPersonBasicDetails catalogShoppingPersonBasicDetails;
        /// <summary>
        /// The record of the person the request is about. Its properties are assigned through this
        /// property, so it is a reference type. Every setter, the validation method and the submit
        /// commands therefore work on one shared instance.
        /// </summary>
        public ShoppingPersonBasicDetails CatalogShoppingPersonBasicDetails
        {
            get { return catalogShoppingPersonBasicDetails; }
            set
            {
                catalogShoppingPersonBasicDetails = value;
                OnPropertyChanged("CatalogShoppingPersonBasicDetails");
            }
        }


        bool isMessageFormVisible;
        /// <summary>
        /// True shows the message step and false the details step; SelectedTabIndex,
        /// ExecuteRedirectToBasicDetailsFormCommand and ShowMessageFormCommand all switch it.
        /// </summary>
        public bool IsMessageFormVisible
        {
            get { return isMessageFormVisible; }
            set
            {
                isMessageFormVisible = value;
                OnPropertyChanged("IsMessageFormVisible");
            }
        }

        bool isServicePuja;
        /// <summary>
        /// Marks a puja service. It is set when the item's InfoTypeId is 3, either from the catalog
        /// item at load or from GetInfoTypeIdCommand in edit mode. It turns on the Date of Puja
        /// rules in validation.
        /// </summary>
        public bool IsServicePuja
        {
            get { return isServicePuja; }
            set
            {
                isServicePuja = value;
                OnPropertyChanged("IsServicePuja");
            }
        }

        string errorMessage;
        /// <summary>
        /// The single message shown for a failed validation or a failed service call; submit
        /// commands reset it to "" once validation passes.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");

            }
        }

        string errorPlaceOfBirth;
        public string ErrorPlaceOfBirth
        {
            get { return errorPlaceOfBirth; }
            set
            {
                errorPlaceOfBirth = value;
                OnPropertyChanged("ErrorPlaceOfBirth");
            }
        }

        string errorStateOfBirthOther;
        public string ErrorStateOfBirthOther
        {
            get { return errorStateOfBirthOther; }
            set
            {
                errorStateOfBirthOther = value;
                OnPropertyChanged("ErrorStateOfBirthOther");
            }
        }


        string placeholderMessage;
        /// <summary>
        /// Chosen from InfoTypeId at load: readings wording for null, 1, 2 and the expert case,
        /// ritual wording for 3, and left unset for any other value.
        /// </summary>
        public string PlaceholderMessage
        {
            get { return placeholderMessage; }
            set
            {
                placeholderMessage = value;
                OnPropertyChanged("PlaceholderMessage");
            }
        }

        bool isItemEmailReading;
        /// <summary>
        /// True for InfoTypeId null, 1 or 2; false for 3 and for the expert case.
        /// </summary>
        public bool IsItemEmailReading
        {
            get { return isItemEmailReading; }
            set
            {
                isItemEmailReading = value;
                OnPropertyChanged("IsItemEmailReading");
            }
        }

        bool isDateOfPujaVisible;
        public bool IsDateOfPujaVisible
        {
            get { return isDateOfPujaVisible; }
            set
            {
                isDateOfPujaVisible = value;
                OnPropertyChanged("IsDateOfPujaVisible");
            }
        }

        public EventAggregator eventAggregator;


        DateTime startDate = DateTime.Now;
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Starts at midnight, so a fresh form shows and stores "00:00".
        /// </summary>
        TimeSpan timeOfBirth = new TimeSpan(00, 00, 00);
        public TimeSpan TimeOfBirth
        {
            get { return timeOfBirth; }
            set
            {
                // The value is formatted as zero-padded 24-hour hours and minutes, e.g. 14 h 5 min
                // becomes "14:05", and copied into the details record, which must already exist.
                // The load branches write TimeOfBirthDisplay and the record directly instead of
                // going through this setter.
                timeOfBirth = value;
                OnPropertyChanged("TimeOfBirth");
                TimeOfBirthDisplay = TimeOfBirth.ToString(@"hh\:mm");
                CatalogShoppingPersonBasicDetails.TimeOfBirth = TimeOfBirth.ToString(@"hh\:mm");
            }
        }

        string timeOfBirthDisplay;
        public string TimeOfBirthDisplay
        {
            get { return timeOfBirthDisplay; }
            set
            {
                timeOfBirthDisplay = value;
                OnPropertyChanged("TimeOfBirthDisplay");
            }
        }

        /// <summary>
        /// The picker bounds are computed once from the clock when the view model is created. Birth
        /// dates run from 100 years back to now, and puja dates from tomorrow to 60 days ahead.
        /// Validation in this class does not compare against them.
        /// </summary>
        DateTime minDOB = DateTime.Now.AddYears(-100);
        public DateTime MinDOB
        {
            get { return minDOB; }
            set
            {
                minDOB = value;
                OnPropertyChanged("MinDOB");
            }
        }

        DateTime maxDOB = DateTime.Now;
        public DateTime MaxDOB
        {
            get { return maxDOB; }
            set
            {
                maxDOB = value;
                OnPropertyChanged("MaxDOB");
            }
        }

        DateTime minDOP = DateTime.Now.AddDays(1);
        public DateTime MinDOP
        {
            get { return minDOP; }
            set
            {
                minDOP = value;
                OnPropertyChanged("MinDOP");
            }
        }

        DateTime maxDOP = DateTime.Now.AddDays(60);
        public DateTime MaxDOP
        {
            get { return maxDOP; }
            set
            {
                maxDOP = value;
                OnPropertyChanged("MaxDOP");
            }
        }

        bool isScreenNameSupplierExist;
        /// <summary>
        /// Computed on each read instead of from its backing field. Only an empty string gives
        /// false, so a null ScreenNameSupplier counts as present. A null CatalogService, as in the
        /// expert case, throws here.
        /// </summary>
        public bool IsScreenNameSupplierExist
        {
            get
            {
                if (CatalogService.ScreenNameSupplier != "")
                { return true; }
                else
                { return false; }
            }
        }


        bool isNextClickedForOnce;
        /// <summary>
        /// Set once the message step passes its length check; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsNextClickedForOnce
        {
            get { return isNextClickedForOnce; }
            set
            {
                isNextClickedForOnce = value;
                OnPropertyChanged("IsNextClickedForOnce");
            }
        }

        int messageLength;
        /// <summary>
        /// Written only by the Message setter.
        /// </summary>
        public int MessageLength
        {
            get { return messageLength; }
            set
            {
                messageLength = value;
                OnPropertyChanged("MessageLength");
            }
        }


        bool isMessageLengthOK;
        /// <summary>
        /// Every writer in this class sets this flag and IsMessageLengthError as opposites.
        /// </summary>
        public bool IsMessageLengthOK
        {
            get { return isMessageLengthOK; }
            set
            {
                isMessageLengthOK = value;
                OnPropertyChanged("IsMessageLengthOK");
            }
        }

        bool isMessageLengthError;
        public bool IsMessageLengthError
        {
            get { return isMessageLengthError; }
            set
            {
                isMessageLengthError = value;
                OnPropertyChanged("IsMessageLengthError");
            }
        }

        string messageLengthError;
        public string MessageLengthError
        {
            get { return messageLengthError; }
            set
            {
                messageLengthError = value;
                OnPropertyChanged("MessageLengthError");
            }
        }

        bool initializingDOBPickerOnPageLoad;
        public bool InitializingDOBPickerOnPageLoad
        {
            get { return initializingDOBPickerOnPageLoad; }
            set
            {
                initializingDOBPickerOnPageLoad = value;
                OnPropertyChanged("InitializingDOBPickerOnPageLoad");
            }
        }

        bool isUpdateMode;
        /// <summary>
        /// True only in the edit branch, where an existing cart item and stored details are passed
        /// in; SetTitle uses it to choose the "Edit" titles.
        /// </summary>
        public bool IsUpdateMode
        {
            get { return isUpdateMode; }
            set
            {
                isUpdateMode = value;
                OnPropertyChanged("IsUpdateMode");
            }
        }


        bool isGenderMale;
        /// <summary>
        /// Set from the stored gender only when loading an existing item; OnGenderCheckedCommand
        /// writes the gender code straight to the record and leaves these flags as they are.
        /// </summary>
        public bool IsGenderMale
        {
            get { return isGenderMale; }
            set
            {
                isGenderMale = value;
                OnPropertyChanged("IsGenderMale");
            }
        }

        bool isGenderFemale;
        public bool IsGenderFemale
        {
            get { return isGenderFemale; }
            set
            {
                isGenderFemale = value;
                OnPropertyChanged("IsGenderFemale");
            }
        }

        string selectedTabIndex;
        public string SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                selectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");

                // Only "0" and "1" change the visible step; any other value keeps it, and SetTitle
                // then leaves the title as it was.
                if (SelectedTabIndex == "0")
                {
                    IsMessageFormVisible = true;
                }
                if (SelectedTabIndex == "1")
                {
                    IsMessageFormVisible = false;
                }

                SetTitle();
            }
        }


        obShoppingCart catalogCartItem;
        /// <summary>
        /// The existing cart line in edit mode. Its ItemId feeds GetInfoTypeIdCommand, its Id
        /// becomes ShoppingCartId on update, and it is the item shown again after a successful
        /// update.
        /// </summary>
        public obShoppingCart CatalogCartItem
        {
            get { return catalogCartItem; }
            set
            {
                catalogCartItem = value;
                OnPropertyChanged("CatalogCartItem");
            }
        }


        string dD;
        /// <summary>
        /// Each date-part setter rebuilds DateOfBirthStr as day/month/year from all three current
        /// parts. Parts still null become empty text, so setting only DD to "5" gives "5//".
        /// Validation therefore checks the three parts separately instead of relying on
        /// DateOfBirthStr alone.
        /// </summary>
        public string DD
        {
            get { return dD; }
            set
            {
                dD = value;
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("DD");
            }
        }

        string mM;
        public string MM
        {
            get { return mM; }
            set
            {
                mM = value;
                // Same rebuild as DD; the details record must exist before any part is set.
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("MM");
            }
        }

        string yYYY;
        public string YYYY
        {
            get { return yYYY; }
            set
            {
                yYYY = value;
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("YYYY");
            }
        }


        string hRS;
        /// <summary>
        /// Hour on a 12-hour clock, as typed or as derived at load. Together with MIN and the AM/PM
        /// flags it becomes a time string only during validation.
        /// </summary>
        public string HRS
        {
            get { return hRS; }
            set
            {
                hRS = value;
                OnPropertyChanged("HRS");
            }
        }

        string mIN;
        public string MIN
        {
            get { return mIN; }
            set
            {
                mIN = value;
                OnPropertyChanged("MIN");
            }
        }

        bool isAMChecked;
        /// <summary>
        /// Validation rejects the form when neither AM nor PM is set; when both are set, AM wins.
        /// </summary>
        public bool IsAMChecked
        {
            get { return isAMChecked; }
            set
            {
                isAMChecked = value;
                OnPropertyChanged("IsAMChecked");
            }
        }

        bool isPMChecked;
        public bool IsPMChecked
        {
            get { return isPMChecked; }
            set
            {
                isPMChecked = value;
                OnPropertyChanged("IsPMChecked");
            }
        }



        string dDPuja;
        /// <summary>
        /// Rebuilds DateOfPujaStr the same way the birth-date parts rebuild theirs. A partly filled
        /// puja date, such as only DDPuja "5", yields "5//", which IsDateValid then rejects.
        /// </summary>
        public string DDPuja
        {
            get { return dDPuja; }
            set
            {
                dDPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("DDPuja");
            }
        }

        string mMPuja;
        public string MMPuja
        {
            get { return mMPuja; }
            set
            {
                mMPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("MMPuja");
            }
        }

        string yYYYPuja;
        public string YYYYPuja
        {
            get { return yYYYPuja; }
            set
            {
                yYYYPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("YYYYPuja");
            }
        }




        List<Month> months;
        /// <summary>
        /// The month, day and year lists each begin with a "-1" placeholder entry.
        /// </summary>
        public List<Month> Months
        {
            get { return months; }
            set
            {
                months = value;
                OnPropertyChanged("Months");
            }
        }

        List<Day> days;
        public List<Day> Days
        {
            get { return days; }
            set
            {
                days = value;
                OnPropertyChanged("Days");
            }
        }

        List<Year> years;
        public List<Year> Years
        {
            get { return years; }
            set
            {
                years = value;
                OnPropertyChanged("Years");
            }
        }

        DateTime? nearestPujaDate;
        /// <summary>
        /// Null until GetNearestPujaDateCommand parses a server date; while null, validation skips
        /// the earliest-puja-date check.
        /// </summary>
        public DateTime? NearestPujaDate
        {
            get { return nearestPujaDate; }
            set
            {
                nearestPujaDate = value;
                OnPropertyChanged("NearestPujaDate");
            }
        }

        bool isItemDetailsVisible;
        /// <summary>
        /// True when a catalog item or an existing cart item is shown; false in the expert case.
        /// </summary>
        public bool IsItemDetailsVisible
        {
            get { return isItemDetailsVisible; }
            set
            {
                isItemDetailsVisible = value;
                OnPropertyChanged("IsItemDetailsVisible");
            }
        }

        bool isExpertAllocationCase;
        /// <summary>
        /// True only when load receives no catalog item, no cart item and no details.
        /// </summary>
        public bool IsExpertAllocationCase
        {
            get { return isExpertAllocationCase; }
            set
            {
                isExpertAllocationCase = value;
                OnPropertyChanged("IsExpertAllocationCase");
            }
        }



        obPostRequest catalogPostRequest;
        public obPostRequest CatalogPostRequest
        {
            get { return catalogPostRequest; }
            set
            {
                catalogPostRequest = value;
                OnPropertyChanged("CatalogPostRequest");
            }
        }



        /// <summary>
        /// Raised by OnBackButtonClickCommand; a handler must be subscribed, since the command
        /// invokes it without a null check.
        /// </summary>
        public event Action OnTopPageBarBackButtonClicked;





        /// <summary>
        /// Passes null to both base parameters and runs OnViewModelLoad inline. That method awaits
        /// nothing, so the form is set up when the constructor returns, although the data-service
        /// commands it starts finish later.
        /// </summary>
        public MessageFormComboViewModel(Item _CatalogService = null, obShoppingCart _CartItem = null, ShoppingPersonBasicDetails _ReadingDetails = null, obPostRequest _PostRequest = null, string _UseCartItemId = null) : base(null, null)
        {

            var culture = CultureInfo.CurrentCulture.Name;
            NearestPujaDate = null;
            Title = "Write your message";
            _DataService = new DataService();
            IsIconBackVisible = true;

            OnViewModelLoad(_CatalogService, _CartItem, _ReadingDetails, _PostRequest, _UseCartItemId);
        }


        /// <summary>
        /// Chooses the mode from its arguments. A catalog item starts a new order, and a cart item
        /// together with stored details opens edit mode and refills every field from them. All
        /// three of item, cart item and details null starts the expert request. The checks are
        /// separate ifs, so a catalog item passed along with a cart item and details runs both
        /// branches, and the edit branch replaces the record.
        /// </summary>
        private async void OnViewModelLoad(Item _CatalogService = null, obShoppingCart _CartItem = null, ShoppingPersonBasicDetails _ReadingDetails = null, obPostRequest _PostRequest = null, string _UseCartItemId = null)
        {
            // The country list is loaded first because the edit branch looks up SelectedCountry in
            // it.
            InitializeCountryList();


            ListGender = new List<GenderObj>();
            GenderObj genderobj = new GenderObj();
            genderobj.GenderId = "M";
            genderobj.Gender = "Male";
            ListGender.Add(genderobj);

            genderobj = new GenderObj();
            genderobj.GenderId = "F";
            genderobj.Gender = "Female";
            ListGender.Add(genderobj);




            if (_CatalogService != null)
            {
                IsItemDetailsVisible = true;
                // InfoTypeId null, 1 and 2 take the readings wording; 3 takes the puja wording and
                // later sets IsServicePuja; other values leave the placeholder unset.
                if (_CatalogService.InfoTypeId == null)
                {
                    PlaceholderMessage = "Write your message/questions for the readings ...";
                    IsItemEmailReading = true;
                }
                else if (_CatalogService.InfoTypeId == 1 || _CatalogService.InfoTypeId == 2)
                {
                    PlaceholderMessage = "Write your message/questions for the readings ...";
                    IsItemEmailReading = true;
                }
                else if (_CatalogService.InfoTypeId == 3)
                {
                    PlaceholderMessage = "Write your message/wish for the puja ritual...";
                    IsItemEmailReading = false;
                }


                CatalogService = _CatalogService;
                // A new, empty record gets defaults: gender code "M", birth time "00:00" from the
                // midnight TimeOfBirth, and country "-1", which validation treats as no country
                // chosen.
                CatalogShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                CatalogShoppingPersonBasicDetails.Gender = "M";
                TimeOfBirthDisplay = TimeOfBirth.ToString(@"hh\:mm");
                CatalogShoppingPersonBasicDetails.TimeOfBirth = TimeOfBirth.ToString(@"hh\:mm");
                IsMessageFormVisible = true;


                // Set country as the default one.
                CatalogShoppingPersonBasicDetails.CountryId = "-1";



                // Puja items start with RequestPujaDate true, so unless the user turns it off,
                // validation drops any typed puja date.
                if (CatalogService.InfoTypeId == 3)
                {
                    IsServicePuja = true;
                    CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                }
            }


            // ExecuteReadCartItemCommand awaits nothing, so it finishes and clears IsBusy before
            // the edit branch below starts GetInfoTypeIdCommand, which would otherwise return at
            // its IsBusy check.
            if (_UseCartItemId != null)
            {
                ReadCartItemCommand.Execute(null);
            }

            if (_CartItem != null && _ReadingDetails != null)
            {
                IsItemDetailsVisible = true;

                // Setting the tab index shows the message step and calls SetTitle while
                // IsUpdateMode is still false, so SetTitle runs again after the flag is set to
                // give "Edit your message".
                SelectedTabIndex = "0";
                IsUpdateMode = true;
                SetTitle();

                CatalogCartItem = _CartItem;

                // The stored record replaces the fresh one, so all later setters and submit
                // commands write into the caller's object; its Message must be non-null because
                // the Message setter reads its length.
                CatalogShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                CatalogShoppingPersonBasicDetails = _ReadingDetails;
                Message = CatalogShoppingPersonBasicDetails.Message;



                SelectedGender = new GenderObj();
                // Only "M" and "F" are recognized; any other code leaves both flags false and
                // SelectedGender with no id or name.
                if (CatalogShoppingPersonBasicDetails.Gender == "M")
                {
                    IsGenderMale = true;
                    IsGenderFemale = false;
                    SelectedGender.GenderId = "M";
                    SelectedGender.Gender = "Male";
                }
                else if (CatalogShoppingPersonBasicDetails.Gender == "F")
                {
                    IsGenderMale = false;
                    IsGenderFemale = true;
                    SelectedGender.GenderId = "F";
                    SelectedGender.Gender = "Female";
                }



                // Parts are written without zero padding, e.g. day 5 and month 3 give DD "5" and
                // MM "3"; IsDateValid pads them again when parsing.
                if (CatalogShoppingPersonBasicDetails.DateOfBirth != null)
                {
                    DD = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Day);
                    MM = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Month);
                    YYYY = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Year);
                }


                bool isTimeFormatExist = false;
                // The stored time string is preferred; IsValidTime parses text such as "2:30 PM"
                // onto today's date, giving hour 14 and minute 30.
                if (CatalogShoppingPersonBasicDetails.TimeOfBirth != null)
                {
                    // Validate Time of Birth
                    DateTime Dt = DateTime.Now;
                    if (IsValidTime(CatalogShoppingPersonBasicDetails.TimeOfBirth, ref Dt))
                    {
                        isTimeFormatExist = true;

                        HRS = Convert.ToString(Dt.Hour);
                        // Hours from 12 up mark PM, and only hours above 12 are reduced: 14
                        // becomes "2" PM, 12 stays "12" PM and 0 stays "0" AM. Minutes are not
                        // padded, so 5 minutes gives "5".
                        if (Convert.ToInt32(HRS) >= 12)
                        {
                            IsPMChecked = true;
                        }
                        else
                        {
                            IsAMChecked = true;
                        }
                        if (Convert.ToInt32(HRS) > 12)
                        {
                            HRS = Convert.ToString(Convert.ToInt32(HRS) - 12);
                        }
                        MIN = Convert.ToString(Dt.Minute);
                    }
                    else
                    {
                        isTimeFormatExist = false;
                    }
                }


                // Used when the stored time is missing or unparsable: the same hour and minute
                // split is taken from DateOfBirth, and the time string is rebuilt, e.g. hour 14
                // and minute 30 give "2:30 PM". A null DateOfBirth converts to DateTime.MinValue,
                // giving "0:0 AM".
                if (isTimeFormatExist == false)
                {
                    HRS = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Hour);
                    if (Convert.ToInt32(HRS) >= 12)
                    {
                        IsPMChecked = true;
                    }
                    else
                    {
                        IsAMChecked = true;
                    }
                    if (Convert.ToInt32(HRS) > 12)
                    {
                        HRS = Convert.ToString(Convert.ToInt32(HRS) - 12);
                    }
                    MIN = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Minute);

                    CatalogShoppingPersonBasicDetails.TimeOfBirth = HRS + ":" + MIN;
                    if (IsAMChecked == true)
                    {
                        CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " " + "AM";
                    }
                    if (IsPMChecked == true)
                    {
                        CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " " + "PM";
                    }
                }



                // Puja date parts are split like the birth date. A stored year before 1970, such
                // as year 1 from DateTime.MinValue, is treated as no date, and all parts and
                // DateOfPuja are cleared.
                if (CatalogShoppingPersonBasicDetails.DateOfPuja != null)
                {
                    DDPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Day);
                    MMPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Month);
                    YYYYPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Year);

                    //This is a fail safe
                    if (Convert.ToInt32(YYYYPuja) < 1970)
                    {
                        DDPuja = "";
                        MMPuja = "";
                        YYYYPuja = "";
                        CatalogShoppingPersonBasicDetails.DateOfPuja = null;
                    }
                }





                // Matched by CountryId; null when no loaded country has the stored id.
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.CountryId == CatalogShoppingPersonBasicDetails.CountryId);

                // Fetches the service's InfoTypeId for the cart line; that command decides
                // IsServicePuja and RequestPujaDate in edit mode.
                GetInfoTypeIdCommand.Execute(null);
            }

            // Expert request: no item is shown, the message uses the readings wording, and the
            // record gets the same defaults as a new catalog order.
            if (_CatalogService == null && _CartItem == null && _ReadingDetails == null)
            {
                //AskExpert
                IsItemDetailsVisible = false;
                IsExpertAllocationCase = true;
                PlaceholderMessage = "Write your message/questions for the readings ...";
                IsItemEmailReading = false;
                CatalogShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                CatalogShoppingPersonBasicDetails.Gender = "M";
                TimeOfBirthDisplay = TimeOfBirth.ToString(@"hh\:mm");
                CatalogShoppingPersonBasicDetails.TimeOfBirth = TimeOfBirth.ToString(@"hh\:mm");
                IsMessageFormVisible = true;

                // Set country as the default one.
                CatalogShoppingPersonBasicDetails.CountryId = "-1";
            }

        }



        /// <summary>
        /// Month ids are the numbers 1 to 12 as strings, after a "-1" placeholder named "Month".
        /// </summary>
        private void InitializeMonths()
        {
            Months = new List<Month>
            {
                new Month { MonthName = "Month", MonthId="-1"},
                new Month { MonthName = "Jan", MonthId="1"},
                new Month { MonthName = "Feb", MonthId="2"},
                new Month { MonthName = "Mar", MonthId="3"},
                new Month { MonthName = "Apr", MonthId="4"},
                new Month { MonthName = "May", MonthId="5"},
                new Month { MonthName = "Jun", MonthId="6"},
                new Month { MonthName = "Jul", MonthId="7"},
                new Month { MonthName = "Aug", MonthId="8"},
                new Month { MonthName = "Sep", MonthId="9"},
                new Month { MonthName = "Oct", MonthId="10"},
                new Month { MonthName = "Nov", MonthId="11"},
                new Month { MonthName = "Dec", MonthId="12"}
            };
        }

        /// <summary>
        /// A "-1" placeholder followed by "1" to "31" for every month; the calendar check happens
        /// later in IsDateValid.
        /// </summary>
        private void InitializeDays()
        {
            Days = new List<Day>();


            Days.Add(new Day { DayName = "Day", DayId = "-1" });
            for (int i = 1; i < 32; i++)
            {
                Days.Add(new Day { DayName = Convert.ToString(i), DayId = Convert.ToString(i) });
            }
        }

        /// <summary>
        /// Holds only the "-1" placeholder.
        /// </summary>
        private void InitializeYears()
        {
            Years = new List<Year>();


            Years.Add(new Year { YearName = "Year", YearId = "-1" });
        }


        /// <summary>
        /// Picks one of four titles from IsUpdateMode and SelectedTabIndex; for a tab index other
        /// than "0" or "1" the title is left as it was. It awaits nothing, so it completes before
        /// returning.
        /// </summary>
        async void SetTitle()
        {
            if (IsUpdateMode == true)
            {
                if (SelectedTabIndex == "0")
                {
                    Title = "Edit your message";
                }
                if (SelectedTabIndex == "1")
                {
                    Title = "Edit your details";
                }
            }
            else
            {
                if (SelectedTabIndex == "0")
                {
                    Title = "Write your message";
                }
                if (SelectedTabIndex == "1")
                {
                    Title = "Enter your details";
                }
            }
        }


        /// <summary>
        /// Each command is created on first read and then cached, so ChangeCanExecute targets the
        /// same instance the view bound to.
        /// </summary>
        Command redirectToBasicDetailsFormCommand;
        public Command RedirectToBasicDetailsFormCommand
        {

            get { return redirectToBasicDetailsFormCommand ?? (redirectToBasicDetailsFormCommand = new Command(ExecuteRedirectToBasicDetailsFormCommand)); }
        }

        /// <summary>
        /// Gate from the message step to the details step. It measures the text the Message setter
        /// copied into the record and counts null or empty as length 0. Below 75 or above 500
        /// characters it stays on the message step and shows an error. On success it hides the
        /// message step and sets the title directly instead of through SetTitle.
        /// </summary>
        public async void ExecuteRedirectToBasicDetailsFormCommand(object parameter)
        {
            int messageLength = 0;
            if (CatalogShoppingPersonBasicDetails.Message == null || CatalogShoppingPersonBasicDetails.Message == "")
            {
                messageLength = 0;
            }
            else
            {
                messageLength = CatalogShoppingPersonBasicDetails.Message.Length;
            }
            if (messageLength < 75)
            {
                IsMessageLengthError = true;
                IsMessageLengthOK = false;
                MessageLengthError = "(Minimum 75 characters)";
                return;
            }
            else if (messageLength > 500)
            {
                IsMessageLengthError = true;
                IsMessageLengthOK = false;
                MessageLengthError = "(Maximum 500 characters allowed)";
                return;
            }
            IsMessageFormVisible = false;
            IsMessageLengthOK = true;
            Title = "Enter details";
            IsNextClickedForOnce = true;
            IsMessageLengthError = false;
        }

        Command onBackButtonClickCommand;
        public Command OnBackButtonClickCommand
        {
            get { return onBackButtonClickCommand ?? (onBackButtonClickCommand = new Command(ExecuteOnBackButtonClickCommand)); }
        }
        /// <summary>
        /// Invokes the event with no null check, so it throws when nothing has subscribed.
        /// </summary>
        private async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            OnTopPageBarBackButtonClicked();
        }




        /// <summary>
        /// Reads the embedded CountryList.xml from the assembly that holds MessageFormViewModel.
        /// Each string-array element becomes one country: the first item is CountryNo, the second
        /// CountryId and the third the display name. Any further items are ignored, and countries
        /// are added in file order.
        /// </summary>
        private void InitializeCountryList()
        {
            var assembly = typeof(MessageFormViewModel).GetTypeInfo().Assembly;
            XDocument data = new XDocument();
            using (var str = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.CountryList.xml"))
            {
                data = XDocument.Load(str);
            }

            ListCountry = new List<CountryListCountry>();
            foreach (XElement o in data.Descendants("string-array"))
            {
                CountryListCountry Country = new CountryListCountry();
                int Rowsnumber = 0;
                // Rowsnumber counts items within the current array only, since it restarts at 0
                // for each string-array.
                foreach (var p in o.Elements("item"))
                {
                    Rowsnumber = Rowsnumber + 1;
                    var Value = p.Value;
                    if (Rowsnumber == 1)
                    {
                        Country.CountryNo = Value;
                    }
                    else if (Rowsnumber == 2)
                    {
                        Country.CountryId = Value;
                    }
                    else if (Rowsnumber == 3)
                    {
                        Country.Country = Value;
                    }
                }
                ListCountry.Add(Country);

                // India, United States and Canada, matched on lower-cased CountryId, are also
                // inserted at index 0. Each therefore appears at the top as well as at its place
                // in file order, and of the three, the one read last ends up first. An array with
                // fewer than two items leaves CountryId null, and ToLower then throws.
                if (Country.CountryId.ToLower() == "india")
                {
                    ListCountry.Insert(0, Country);
                }
                else if (Country.CountryId.ToLower() == "united states")
                {
                    ListCountry.Insert(0, Country);
                }
                else if (Country.CountryId.ToLower() == "canada")
                {
                    ListCountry.Insert(0, Country);
                }
            }
        }

        Command proceedForPaymentCommand;
        public Command ProceedForPaymentCommand
        {

            get { return proceedForPaymentCommand ?? (proceedForPaymentCommand = new Command(ExecuteProceedForPaymentCommand)); }
        }



        /// <summary>
        /// Submits a new catalog order. It validates and normalizes the record, adds a cart line
        /// built from CatalogService, and stores the reading details against the returned cart id.
        /// It opens the transaction details page only if both calls return positive ids. Any other
        /// outcome leaves the user on this page, and only an exception sets an error message.
        /// </summary>
        private async void ExecuteProceedForPaymentCommand(object parameter)
        {
            string strErrorMessage = "";

            //Validate Form before posting anything
            if (IsFormFieldsValidForSubmittingBasicDetails(ref strErrorMessage) == false)
            {
                ErrorMessage = strErrorMessage;
                return;
            }
            ErrorMessage = "";


            // Validation runs before this check, so a tap during a running submit still refreshes
            // ErrorMessage and still rewrites the record's date and time fields.
            if (IsBusy)
                return;

            IsBusy = true;
            ProceedForPaymentCommand.ChangeCanExecute();


            try
            {


                obShoppingCart ShoppingCartItem = new obShoppingCart();
                clsShoppingCart shoppingCart = new clsShoppingCart();
                // The cart line is built for the logged-in member from CatalogService's INR and
                // USD list and offer prices, its id and its item type.
                ShoppingCartItem = shoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, CatalogService.PriceINR, CatalogService.OfferPriceINR, CatalogService.PriceUSD, CatalogService.OfferPriceUSD, CatalogService.Id, CatalogService.ItemIdType, 0M, 1, "",ShoppingCartRefIdType.Shopping);



                ShoppingCartItem.ItemName = CatalogService.Name;
                ShoppingCartItem.ScreenNameSupplier = CatalogService.ScreenNameSupplier;
                // A non-null supplier name, even an empty one, selects the supplier image;
                // otherwise the item image is used if present, and with neither the line keeps
                // whatever image the helper set.
                if (CatalogService.ScreenNameSupplier != null)
                {
                    ShoppingCartItem.ImageUrl = CatalogService.ImageUrlSupplier;
                }
                else if (CatalogService.ImageUrl != null)
                {
                    ShoppingCartItem.ImageUrl = CatalogService.ImageUrl;
                }





                //----------------------------------Add Cart Item --------------------------------------------

                obShoppingCart objResultShopCart = new obShoppingCart();
                objResultShopCart = await _DataService.AddCartItem(ShoppingCartItem);

                // A positive converted id means the cart line was created; anything else ends the
                // command with no navigation and no message.
                if (Convert.ToInt64(objResultShopCart.Id) > 0)
                {
                    ShoppingCartItem.Id = objResultShopCart.Id;
                    CatalogShoppingPersonBasicDetails.ShoppingCartId = objResultShopCart.Id;

                    //----------------------------------Add Reading Details --------------------------------------------
                    ShoppingPersonBasicDetails ObjReadingDetails = new ShoppingPersonBasicDetails();
                    ObjReadingDetails = CatalogShoppingPersonBasicDetails;

                    // The same record is sent, now carrying ShoppingCartId; the returned object
                    // replaces the local reference, and its Id is the stored reading-details id.
                    ObjReadingDetails = await _DataService.AddCartFirstPersonDetails(CatalogShoppingPersonBasicDetails);
                    //This function returns the ID of the reading details.

                    if (ObjReadingDetails.Id != "")
                    {
                        long res = 0;
                        if (long.TryParse(ObjReadingDetails.Id, out res))
                        {
                            // Ids arrive as text; an empty, non-numeric or non-positive id stops
                            // here without a message.
                            if (res > 0)
                            {
                                // Not awaited, so the finally block runs as soon as the page push
                                // starts instead of after it completes.
                                RedirectToTransDetailsPage(ShoppingCartItem);
                            }
                        }
                    }




                }

            }
            catch (Exception ex)
            {
                string Mess = ex.Message.ToString();
                // The exception text is not shown; the user gets a generic retry message.
                ErrorMessage = "Unable to complete the request. Please try again.";
                return;
            }
            finally
            {
                // Runs on every path, including the return from catch, so the command is always
                // re-enabled.
                IsBusy = false;
                ProceedForPaymentCommand.ChangeCanExecute();

            }
        }




        Command proceedForExpertAllocationCommand;
        public Command ProceedForExpertAllocationCommand
        {

            get { return proceedForExpertAllocationCommand ?? (proceedForExpertAllocationCommand = new Command(ExecuteProceedForExpertAllocationCommand)); }
        }
        /// <summary>
        /// Runs the expert request. It asks the service to allocate an expert for the message, then
        /// reads that expert's profile and display prices. It creates the post request, stores the
        /// reading details against it, and adds a cart line at the expert's email-reading price.
        /// Navigation happens in finally and only when a cart line came back, so a failed step or
        /// unsuccessful status leaves the user here, with a message only for exceptions.
        /// </summary>
        private async void ExecuteProceedForExpertAllocationCommand(object parameter)
        {
            string strErrorMessage = "";

            //Validate Form before posting anything
            if (IsFormFieldsValidForSubmittingBasicDetails(ref strErrorMessage) == false)
            {
                ErrorMessage = strErrorMessage;
                return;
            }


            ErrorMessage = "";


            if (IsBusy)
                return;

            IsBusy = true;

            Expert retExpert = new Expert();
            obPostRequest _PostedRequest = new obPostRequest();
            obReadingDetails _obReadingDetails = new obReadingDetails();
            obShoppingCart _retOrCartItem = null;
            ProceedForExpertAllocationCommand.ChangeCanExecute();


            try
            {
                //----------------------------------------Search -----------------------------------------------------------             

                obPostRequest PostRequest = new obPostRequest();

                // The logged-in member is both initiator and user, so App.member must be set.
                PostRequest.InitiatorUserId = App.member.Id;
                PostRequest.UserId = App.member.Id;
                PostRequest.SiteId = App.SiteId;
                PostRequest.SessionCommMode = SessionCommMode.EmailReadingMedium;
                // Uses the view-model Message, which its setter keeps equal to the record's
                // Message.
                PostRequest.Message = Message;

                Expert expert = await _DataService.AllocateExpertToPostRequest(PostRequest);


                if (expert.ReturnStatus == ReturnStatus.Success)
                {
                    Expert expertResult = await _DataService.ReadExpertProfile(expert);

                    ExpertFunctions EF = new ExpertFunctions();
                    // Each rate above zero gets display prices: INR from the rate in the expert's
                    // primary currency, then USD from that INR figure. A rate of zero or less
                    // keeps whatever display prices the profile returned. Of these, only the CCPE
                    // pair is used later, as the cart price.
                    if (expertResult.CCPM > 0)
                    {
                        expertResult.CCPMINR = EF.ReturnExpertDisplayPriceINR(expertResult.CCPM, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, expertResult.PrimaryCurrency);
                        expertResult.CCPMUSD = EF.ReturnExpertDisplayPriceUSD(expertResult.CCPMINR, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, "INR");
                    }

                    if (expertResult.CCPC > 0)
                    {
                        expertResult.CCPCINR = EF.ReturnExpertDisplayPriceINR(expertResult.CCPC, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, expertResult.PrimaryCurrency);
                        expertResult.CCPCUSD = EF.ReturnExpertDisplayPriceUSD(expertResult.CCPCINR, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, "INR");
                    }

                    if (expertResult.CCPE > 0)
                    {
                        expertResult.CCPEINR = EF.ReturnExpertDisplayPriceINR(expertResult.CCPE, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, expertResult.PrimaryCurrency);
                        expertResult.CCPEUSD = EF.ReturnExpertDisplayPriceUSD(expertResult.CCPEINR, expertResult.ExchangeRateUSDToINRSingle, expertResult.DollarLoad, "INR");
                    }

                    // The allocated id comes from the allocation result, not from the profile
                    // read.
                    PostRequest.AllocatedExpertId = expert.Id;
                    PostRequest.SubCategoryId = "10006";



                    // ------------------------ Create Post Request --------------------------
                    obPostRequest postRequestResult = await _DataService.AddPostRequest(PostRequest);


                    if (postRequestResult.ReturnStatus == ReturnStatus.Success)
                    {
                        // _PostedRequest now refers to the request carrying the server id;
                        // AddCartItemFromAllocatedExpert uses that id as the cart line's RefId.
                        _PostedRequest = PostRequest;
                        _PostedRequest.Id = postRequestResult.Id;



                        // The reading details are copied field by field from the validated record
                        // and linked to the post request as person "1". The outcome of that save
                        // does not decide whether the cart line is added next. The cart-line step
                        // returns null when either of its own calls fails.
                        obReadingDetails obReadingDetails = new obReadingDetails();

                        //----------------------------------Add Reading Details for the Posted Request--------------------------------------------
                        obReadingDetails.RefId = postRequestResult.Id;
                        obReadingDetails.RefIdType = ReadingDetailsRefIdType.PostRequest;
                        obReadingDetails.UserId = App.member.Id;
                        obReadingDetails.PersonNumber = "1";
                        obReadingDetails.FirstName = CatalogShoppingPersonBasicDetails.FirstName;
                        obReadingDetails.LastName = CatalogShoppingPersonBasicDetails.LastName;
                        obReadingDetails.Gender = CatalogShoppingPersonBasicDetails.Gender;
                        obReadingDetails.DateOfBirth = CatalogShoppingPersonBasicDetails.DateOfBirth;
                        obReadingDetails.DateOfBirthStr = CatalogShoppingPersonBasicDetails.DateOfBirthStr;
                        obReadingDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth;
                        obReadingDetails.PlaceOfBirth = CatalogShoppingPersonBasicDetails.PlaceOfBirth;
                        obReadingDetails.StateId = CatalogShoppingPersonBasicDetails.StateId;
                        obReadingDetails.CountryId = CatalogShoppingPersonBasicDetails.CountryId;
                        obReadingDetails.StateOther = CatalogShoppingPersonBasicDetails.StateOther;
                        obReadingDetails.RequestPujaDate = CatalogShoppingPersonBasicDetails.RequestPujaDate;
                        obReadingDetails.DateOfPuja = CatalogShoppingPersonBasicDetails.DateOfPuja;
                        obReadingDetails.DateOfPujaStr = CatalogShoppingPersonBasicDetails.DateOfPujaStr;
                        obReadingDetails.Message = CatalogShoppingPersonBasicDetails.Message;

                        obReadingDetails obResultReadingDetails = await _DataService.AddUserReadingDetails(obReadingDetails);


                        //----------------------------------Add Cart Item corresponding to the expert--------------------------------------------              
                        _retOrCartItem = await AddCartItemFromAllocatedExpert(expertResult, _PostedRequest);

                    }
                }





            }
            catch (Exception ex)
            {
                string Message = ex.Message.ToString();
                ErrorMessage = "Unable to complete the request. Please try again.";
                return;
            }
            finally
            {
                IsBusy = false;
                ProceedForExpertAllocationCommand.ChangeCanExecute();

                // Navigation awaits the page push and then removes the combo pages; the direct
                // RootPage cast requires the app's main page to be a RootPage at this point.
                if (_retOrCartItem != null)
                {
                    await RedirectToCartOrderItemPage(_retOrCartItem);

                    //Remove this page and the message form page from the stack
                    RootPage rp = ((RootPage)(Xamarin.Forms.Application.Current.MainPage));
                    await rp.RemoveMessageFormComboPagesIfExist();
                }


            }
        }


        /// <summary>
        /// Builds an Item for the allocated expert, with list and offer price both set to the
        /// expert's CCPE display prices, info type 1 and a reference to the post request. It turns
        /// the Item into a cart line, adds it, then stores the reading details against the new cart
        /// id. It returns the cart line only when both ids come back positive and null otherwise.
        /// Exceptions are rethrown to the caller, whose catch shows the generic error.
        /// </summary>
        async Task<obShoppingCart> AddCartItemFromAllocatedExpert(Expert _expert, obPostRequest _postedRequest)
        {
            try
            {
                Item item = new Item();
                item.PriceINR = _expert.CCPEINR;
                item.PriceUSD = _expert.CCPEUSD;
                item.OfferPriceINR = _expert.CCPEINR;
                item.OfferPriceUSD = _expert.CCPEUSD;
                item.Id = _expert.Id;
                item.ItemIdType = ShoppingCartItemIdType.Expert;
                item.ImageUrlSupplier = _expert.ImageUrl;
                item.Weight = 0;
                item.Name = "Email Reading";
                item.ScreenNameSupplier = _expert.ScreenName;
                item.InfoTypeId = 1; //Email Reading
                item.RefId = _postedRequest.Id;
                item.RefIdType = ShoppingCartRefIdType.PostRequest;



                obShoppingCart ShoppingCartItem = new obShoppingCart();
                clsShoppingCart shoppingCart = new clsShoppingCart();
                ShoppingCartItem = shoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, item.PriceINR, item.OfferPriceINR, item.PriceUSD, item.OfferPriceUSD, item.Id, item.ItemIdType, 0M, 1, item.RefId, item.RefIdType);
                ShoppingCartItem.ItemName = item.Name;
                ShoppingCartItem.ScreenNameSupplier = item.ScreenNameSupplier;
                // The screen name comes from the expert profile; when it is non-null, the expert's
                // image is used.
                if (item.ScreenNameSupplier != null)
                {
                    ShoppingCartItem.ImageUrl = item.ImageUrlSupplier;
                }
                else if (item.ImageUrl != null)
                {
                    ShoppingCartItem.ImageUrl = item.ImageUrl;
                }

                //----------------------------------Add Cart Item --------------------------------------------                
                obShoppingCart objResultShopCart = new obShoppingCart();
                objResultShopCart = await _DataService.AddCartItem(ShoppingCartItem);

                if (Convert.ToInt64(objResultShopCart.Id) > 0)
                {
                    ShoppingCartItem.Id = objResultShopCart.Id;

                    // Links the record to the new cart line before saving it, as in the catalog
                    // path.
                    CatalogShoppingPersonBasicDetails.ShoppingCartId = objResultShopCart.Id;


                    //----------------------------------Add Reading Details --------------------------------------------
                    ShoppingPersonBasicDetails ObjResultAddCartFirstPersonDetails = new ShoppingPersonBasicDetails();
                    ObjResultAddCartFirstPersonDetails = await _DataService.AddCartFirstPersonDetails(CatalogShoppingPersonBasicDetails);
                    //This function returns the ID of the reading details.

                    if (ObjResultAddCartFirstPersonDetails.Id != "")
                    {
                        long res = 0;
                        if (long.TryParse(ObjResultAddCartFirstPersonDetails.Id, out res))
                        {
                            if (res > 0)
                            {
                                return ShoppingCartItem;
                            }
                        }
                    }
                    return null;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message.ToString();
                throw ex;
            }
        }



        Command getInfoTypeIdCommand;
        public Command GetInfoTypeIdCommand
        {

            get { return getInfoTypeIdCommand ?? (getInfoTypeIdCommand = new Command(ExecuteGetInfoTypeIdCommand)); }
        }
        /// <summary>
        /// Looks up the service's InfoTypeId from the cart line's ItemId and writes it onto
        /// CatalogCartItem. The puja handling sits in finally, so it also runs after a failed
        /// lookup, using whatever InfoTypeId the cart line already had.
        /// </summary>
        private async void ExecuteGetInfoTypeIdCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GetInfoTypeIdCommand.ChangeCanExecute();


            try
            {
                // ItemId must convert to a long; a non-numeric value throws into catch and shows
                // the generic error.
                long CartItemId = System.Convert.ToInt64(CatalogCartItem.ItemId);
                Item retItem = await _DataService.GetInfoTypeIdForService(CartItemId);

                if (retItem.ReturnStatus == ReturnStatus.Success)
                {
                    CatalogCartItem.InfoTypeId = retItem.InfoTypeId;
                }
            }
            catch (Exception ex)
            {
                string Message = ex.Message.ToString();
                ErrorMessage = "Unable to complete the request. Please try again.";
                return;
            }
            finally
            {
                IsBusy = false;
                GetInfoTypeIdCommand.ChangeCanExecute();

                // Runs after IsBusy is cleared, which lets GetNearestPujaDateCommand pass its own
                // IsBusy check.
                if (CatalogCartItem.InfoTypeId == 3)
                {
                    IsServicePuja = true;

                    // A missing puja date, or one before 1970 as in the load-time check, turns on
                    // RequestPujaDate. A real stored date turns it off so that the typed date is
                    // validated. PropertyChanged is raised for the whole record so that bindings
                    // on it read it again.
                    if (CatalogShoppingPersonBasicDetails.DateOfPuja == null)
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    else if (Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Year<1970)
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    else
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = false;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    // Only puja services fetch the nearest allowed date.
                    GetNearestPujaDateCommand.Execute(null);

                }
            }
        }




        Command getNearestPujaDateCommand;
        public Command GetNearestPujaDateCommand
        {

            get { return getNearestPujaDateCommand ?? (getNearestPujaDateCommand = new Command(ExecuteGetNearestPujaDateCommand)); }
        }
        /// <summary>
        /// Fetches the earliest allowed puja date as text in the invariant pattern month/day/year
        /// with 24-hour time. Text that does not match exactly gives null, an unsuccessful status
        /// keeps the previous value, and exceptions are swallowed without a message.
        /// </summary>
        private async void ExecuteGetNearestPujaDateCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GetNearestPujaDateCommand.ChangeCanExecute();


            try
            {


                obString obResultNearestPujaDate = await _DataService.GetNearestPujaDate();
                if (obResultNearestPujaDate.ReturnStatus == ReturnStatus.Success)
                {
                    DateTime dtNearestPujaDate;
                    if (DateTime.TryParseExact(obResultNearestPujaDate.data, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtNearestPujaDate))
                    {
                        NearestPujaDate = dtNearestPujaDate;
                    }
                    else
                    {
                        NearestPujaDate = null;
                    }
                }

            }
            catch (Exception ex)
            {
                string Message = ex.Message.ToString();
                return;
            }
            finally
            {
                IsBusy = false;
                GetNearestPujaDateCommand.ChangeCanExecute();
            }
        }




        Command updateDetailsCommand;
        public Command UpdateDetailsCommand
        {

            get { return updateDetailsCommand ?? (updateDetailsCommand = new Command(ExecuteUpdateDetailsCommand)); }
        }
        /// <summary>
        /// Saves edits to an existing cart line. It validates the record, attaches the cart line's
        /// Id and saves it with the same AddCartFirstPersonDetails call used for new orders. On a
        /// positive returned id it removes older cart-order view models, shows the cart line again
        /// and removes the combo pages from the stack.
        /// </summary>
        private async void ExecuteUpdateDetailsCommand(object parameter)
        {
            string strErrorMessage = "";
            // StateId is nulled before validation, so every update saves it as null.
            CatalogShoppingPersonBasicDetails.StateId = null;

            //Validate Form before posting anything
            if (IsFormFieldsValidForSubmittingBasicDetails(ref strErrorMessage) == false)
            {
                ErrorMessage = strErrorMessage;
                return;
            }
            ErrorMessage = "";


            if (IsBusy)
                return;

            IsBusy = true;
            bool IsUpdated = false;
            UpdateDetailsCommand.ChangeCanExecute();


            try
            {
                CatalogShoppingPersonBasicDetails.ShoppingCartId = CatalogCartItem.Id;

                //---------------------------------Update Reading Details --------------------------------------------
                ShoppingPersonBasicDetails ObjReadingDetails = new ShoppingPersonBasicDetails();
                ObjReadingDetails = CatalogShoppingPersonBasicDetails;

                ObjReadingDetails = await _DataService.AddCartFirstPersonDetails(CatalogShoppingPersonBasicDetails);
                //This function returns the ID of the reading details.

                if (ObjReadingDetails.Id != "")
                {
                    long res = 0;
                    if (long.TryParse(ObjReadingDetails.Id, out res))
                    {
                        if (res > 0)
                        {
                            IsUpdated = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                string Mess = ex.Message.ToString();
                // Unlike the other submit commands, this catch does not return, but the outcome is
                // the same: IsUpdated stays false and finally skips navigation.
                ErrorMessage = "Unable to update the details. Please try again.";
            }
            finally
            {
                IsBusy = false;
                UpdateDetailsCommand.ChangeCanExecute();

                // Older cart-order view models are removed before a fresh CartOrderItemPage is
                // pushed for CatalogCartItem.
                if (IsUpdated == true)
                {
                    await RemoveCartOrderItemViewModelsIfExist();
                    await RedirectToCartOrderItemPage(CatalogCartItem);

                    //Remove this page and the message form page from the stack
                    RootPage rp = ((RootPage)(Xamarin.Forms.Application.Current.MainPage));
                    await rp.RemoveMessageFormComboPagesIfExist();
                }
            }
        }




        Command readCartItemCommand;
        public Command ReadCartItemCommand
        {

            get { return readCartItemCommand ?? (readCartItemCommand = new Command(ExecuteReadCartItemCommand)); }
        }
        /// <summary>
        /// Awaits nothing, so it completes synchronously and leaves IsBusy false by the time
        /// OnViewModelLoad continues.
        /// </summary>
        private async void ExecuteReadCartItemCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ReadCartItemCommand.ChangeCanExecute();


            try
            {


            }
            finally
            {
                IsBusy = false;
                ReadCartItemCommand.ChangeCanExecute();
            }
        }








        /// <summary>
        /// Casts the main page straight to RootPage, so it only works once the app shows a
        /// RootPage; it awaits nothing.
        /// </summary>
        public async Task RemoveCartOrderItemViewModelsIfExist()
        {
            RootPage rp = ((RootPage)(Xamarin.Forms.Application.Current.MainPage));
            rp.RemoveCartOrderItemViewModelsIfExist();
        }

        /// <summary>
        /// Same direct RootPage cast, for the reading details page.
        /// </summary>
        public async Task RemoveOrderReadingDetailsPageViewModelsIfExist()
        {
            RootPage rp = ((RootPage)(Xamarin.Forms.Application.Current.MainPage));
            rp.RemoveOrderReadingDetailsPageIfExists();
        }

        /// <summary>
        /// Finds the navigation stack: the main page itself when it is a CRMNavigationPage,
        /// otherwise the Detail of a RootPage main page. The new page gets a TransDetailsViewModel
        /// holding the cart line and is pushed without animation.
        /// </summary>
        private async void RedirectToTransDetailsPage(obShoppingCart _shoppingCartItem)
        {
            CRMNavigationPage navigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage; //For non login call
            if (navigationPage == null) //For call after login
            {
                navigationPage = (CRMNavigationPage)((Xamarin.Forms.Application.Current.MainPage as RootPage).Detail);
            }
            var navigation = navigationPage.Navigation;
            await navigation.PushAsync(new TransDetailsPage
            {
                BindingContext = new TransDetailsViewModel(navigation, null, _shoppingCartItem, null)
            },false);
        }

        /// <summary>
        /// Same stack lookup as RedirectToTransDetailsPage; callers await it so the push completes
        /// before the combo pages are removed.
        /// </summary>
        private async Task RedirectToCartOrderItemPage(obShoppingCart _OrderCartItem)
        {
            CRMNavigationPage navigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage; //For non login call
            if (navigationPage == null) //For call after login
            {
                navigationPage = (CRMNavigationPage)((Xamarin.Forms.Application.Current.MainPage as RootPage).Detail);
            }
            var navigation = navigationPage.Navigation;
            await navigation.PushAsync(new CartOrderItemPage
            {
                BindingContext = new CartOrderItemViewModel(_OrderCartItem)
            },false);
        }

        /// <summary>
        /// Same stack lookup, pushing OrderReadingDetailsPage for the order line and cart line
        /// without animation.
        /// </summary>
        private async Task RedirectToReadingDetails(obShoppingCart _OrderItem, obShoppingCart _CartItem)
        {
            CRMNavigationPage navigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage; //For non login call
            if (navigationPage == null) //For call after login
            {
                navigationPage = (CRMNavigationPage)((Xamarin.Forms.Application.Current.MainPage as RootPage).Detail);
            }
            var navigation = navigationPage.Navigation;
            await navigation.PushAsync(new OrderReadingDetailsPage
            {
                BindingContext = new OrderReadingDetailsViewModel(navigation, _OrderItem, _CartItem, true)
            },false);
        }

        #region Command: OnGenderCheckedCommand   ___________________
        Command onGenderCheckedCommand;
        public Command OnGenderCheckedCommand
        {

            get { return onGenderCheckedCommand ?? (onGenderCheckedCommand = new Command(ExecuteOnGenderCheckedCommand)); }
        }

        /// <summary>
        /// Writes the command parameter's text straight into the record; a null parameter becomes
        /// "" through Convert.ToString. IsGenderMale, IsGenderFemale and SelectedGender are not
        /// updated.
        /// </summary>
        private async void ExecuteOnGenderCheckedCommand(object parameter)
        {
            OnGenderCheckedCommand.ChangeCanExecute();


            try
            {
                CatalogShoppingPersonBasicDetails.Gender = Convert.ToString(parameter);


            }
            catch (Exception ex)
            {
                string Message = ex.Message.ToString();
                return;
            }
            finally
            {
                OnGenderCheckedCommand.ChangeCanExecute();
            }
        }

        #endregion



        /// <summary>
        /// Checks the details step in a fixed order and returns false with the first failing
        /// message. It also normalizes the shared record as it goes. DateOfBirth gets the parsed
        /// date and then date plus time, and TimeOfBirth gets an "H:M AM/PM" string. Puja date
        /// fields are cleared or parsed. ObjReadingDetails is the same object as
        /// CatalogShoppingPersonBasicDetails, so these writes stay even when a later check fails.
        /// </summary>
        private bool IsFormFieldsValidForSubmittingBasicDetails(ref string strErrorMessage)
        {
            ShoppingPersonBasicDetails ObjReadingDetails = CatalogShoppingPersonBasicDetails;
            strErrorMessage = "";


            if (string.IsNullOrEmpty(ObjReadingDetails.FirstName))
            {
                strErrorMessage = "Please enter the Name.";
                return false;
            }



            // The part setters always produce at least "//", so this only fails when no part was
            // ever set; the next check catches partly filled dates.
            if (string.IsNullOrEmpty(ObjReadingDetails.DateOfBirthStr))
            {
                strErrorMessage = "Please enter Date of Birth";
                return false;
            }



            if (string.IsNullOrEmpty(DD) || string.IsNullOrEmpty(MM) || string.IsNullOrEmpty(YYYY))
            {
                strErrorMessage = "Please enter Date of Birth";
                return false;
            }

            if ((YYYY.Length < 4) || (YYYY.Length > 4))
            {
                strErrorMessage = "Please enter valid Date of Birth (DD MM YYYY)";
                return false;
            }

            string strOutDate = null;
            if (IsDateValid(ObjReadingDetails.DateOfBirthStr.Trim(), ref strOutDate) == false)
            {
                strErrorMessage = "Please enter valid Date of Birth (DD MM YYYY)";
                return false;
            }
            // strOutDate is a DateTime written in the current culture and converted back in that
            // same culture.
            ObjReadingDetails.DateOfBirth = Convert.ToDateTime(strOutDate);




            if (string.IsNullOrEmpty(HRS) || string.IsNullOrEmpty(MIN))
            {
                strErrorMessage = "Please enter Time of Birth";
                return false;
            }

            if (IsAMChecked == false && IsPMChecked == false)
            {
                strErrorMessage = "Please enter valid Time of Birth";
                return false;
            }


            //Validate Format of Time of Birth
            DateTime Dt = DateTime.Now;
            // The time is checked as text such as "2:30 PM", with AM chosen whenever IsAMChecked
            // is true.
            if (IsValidTime(HRS + ":" + MIN + (IsAMChecked ? " AM" : " PM"), ref Dt) == false)
            {
                strErrorMessage = "Please enter valid Time of Birth";
                return false;
            }

            //Set Time of birth
            CatalogShoppingPersonBasicDetails.TimeOfBirth = HRS + ":" + MIN;
            if (IsAMChecked == true)
            {
                CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " " + "AM";
            }
            else
            {
                CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " " + "PM";
            }
            ObjReadingDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth;


            //Validate Date of Birth and Time of Birth
            DateTime dobDate = Convert.ToDateTime(ObjReadingDetails.DateOfBirth);
            DateTime result;
            // Joins the short birth date with the time string, e.g. the date followed by "2:30
            // PM"; when this parse fails, result holds DateTime.MinValue and that value is stored.
            DateTime.TryParse((dobDate.ToShortDateString() + " " + CatalogShoppingPersonBasicDetails.TimeOfBirth), out result);
            ObjReadingDetails.DateOfBirth = result;



            //Place of Birth
            if (string.IsNullOrEmpty(ObjReadingDetails.PlaceOfBirth))
            {
                strErrorMessage = "Please enter Place of Birth.";
                return false;
            }

            // "-1" and "-2" count as no country, as do null and empty.
            if (ObjReadingDetails.CountryId == "-1" | ObjReadingDetails.CountryId == "-2" | string.IsNullOrEmpty(ObjReadingDetails.CountryId))
            {
                strErrorMessage = "Please select the Country of Birth.";
                return false;
            }


            //Validation for Services
            if (IsServicePuja == true && CatalogShoppingPersonBasicDetails.RequestPujaDate == true)
            {
                // When the user asks for a puja date to be assigned, any typed date is dropped;
                // since both names point to one record, DateOfPujaStr ends as "" and DateOfPuja as
                // null.
                ObjReadingDetails.DateOfPujaStr = null;
                ObjReadingDetails.DateOfPuja = null;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = "";
                CatalogShoppingPersonBasicDetails.DateOfPuja = null;
            }

            // With a chosen date, all three parts empty switches back to RequestPujaDate true and
            // skips the date checks below.
            if (IsServicePuja == true && CatalogShoppingPersonBasicDetails.RequestPujaDate == false)
            {
                if (string.IsNullOrEmpty(DDPuja) && string.IsNullOrEmpty(MMPuja) && string.IsNullOrEmpty(YYYYPuja))
                {
                    ObjReadingDetails.DateOfPujaStr = null;
                    CatalogShoppingPersonBasicDetails.DateOfPujaStr = null;
                    CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                }

                // A partly filled date such as "5//" reaches IsDateValid here and fails.
                if (!string.IsNullOrEmpty(ObjReadingDetails.DateOfPujaStr))
                {
                    //Date of Puja
                    string strOutDatePuja = null;
                    if (IsDateValid(ObjReadingDetails.DateOfPujaStr, ref strOutDatePuja) == false)
                    {
                        strErrorMessage = "Please enter valid Date of Puja (DD MM YYYY).";
                        return false;
                    }

                    if ((YYYYPuja.Length < 4) || (YYYYPuja.Length > 4))
                    {
                        strErrorMessage = "Please enter valid Date of Puja (DD MM YYYY)";
                        return false;
                    }
                    ObjReadingDetails.DateOfPuja = Convert.ToDateTime(strOutDatePuja);



                    // Compares calendar dates only, so a puja on the nearest date itself passes;
                    // the error shows that date in "MMM d, yyyy" form.
                    if (NearestPujaDate != null)
                    {
                        if (Convert.ToDateTime(ObjReadingDetails.DateOfPuja).Date < Convert.ToDateTime(NearestPujaDate).Date)
                        {
                            var Date = NearestPujaDate.Value;
                            string DtPuja = Date.ToString("MMM d, yyyy");
                            strErrorMessage = "Date of Puja should be min " + DtPuja + " or more.";
                            return false;
                        }
                    }

                }

            }




            return true;
        }


        /// <summary>
        /// Accepts "D/M/YYYY" text with exactly three slash-separated parts. A one-digit day or
        /// month is padded with a zero, and the text is reparsed as "MM/dd/yyyy 00:00:00" in the
        /// invariant culture. Day 5, month 3 becomes "03/05/...", and an impossible date such as
        /// day 31 of month 2 fails. On success outdate is the parsed date in the current culture's
        /// default text form. A null input throws at Trim.
        /// </summary>
        private static bool IsDateValid(string dtDDsMMsYYYY, ref string outdate)
        {
            string strDate1 = dtDDsMMsYYYY;
            if (string.IsNullOrEmpty(strDate1.Trim()))
            {
                return false;
            }

            string[] strArray;
            string Dt = null;
            Dt = strDate1.Trim();
            if (Dt.Split('/').Length == 3)
            {
                string DD = Dt.Trim().Split('/')[0];
                if (DD.Length == 1)
                {
                    DD = "0" + DD;
                }

                string MM = Dt.Trim().Split('/')[1];
                if (MM.Length == 1)
                {
                    MM = "0" + MM;
                }

                string YYYY = Dt.Trim().Split('/')[2];

                string DtPass = YYYY + "-" + MM + "-" + DD;

                DateTime recDate;

                if (DateTime.TryParseExact((MM + "/" + DD + "/" + YYYY + " " + "00:00:00"), "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out recDate))
                {
                    DateTime retYear;
                    retYear = recDate;

                    outdate = Convert.ToString(retYear);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// TimeSpan parsing accepts forms such as "14:30" but not text carrying AM or PM.
        /// </summary>
        public bool IsValidTimeFormat(string input)
        {
            TimeSpan dummyOutput;
            return TimeSpan.TryParse(input, out dummyOutput);
        }


        /// <summary>
        /// Parses with the current culture: a time-only string gets today's date, and on failure dt
        /// becomes DateTime.MinValue. Callers read Hour and Minute from the ref result.
        /// </summary>
        public bool IsValidTime(string inputAMPM, ref DateTime dt)
        {

            return DateTime.TryParse(inputAMPM, out dt);
        }





        Command showMessageFormCommand;
        public Command ShowMessageFormCommand
        {

            get { return showMessageFormCommand ?? (showMessageFormCommand = new Command(ExecuteShowMessageFormCommand)); }
        }

        /// <summary>
        /// "1" shows the message step and "2" the details step; other values change nothing, and a
        /// null parameter throws inside try and is swallowed.
        /// </summary>
        private async void ExecuteShowMessageFormCommand(object parameter)
        {
            ShowMessageFormCommand.ChangeCanExecute();


            try
            {
                if (parameter.ToString() == "1")
                {
                    IsMessageFormVisible = true;
                }
                if (parameter.ToString() == "2")
                {
                    IsMessageFormVisible = false;
                }

            }
            catch (Exception ex)
            {
                string Mess = ex.Message.ToString();
                return;
            }
            finally
            {
                ShowMessageFormCommand.ChangeCanExecute();
            }
        }







    }
}

/*
 * Backs a two-step form where a user writes a message for a catalog service and then enters birth
 * details, either to add the service to the shopping cart or to edit details already attached to a
 * cart item. OnViewModelLoad fills the country and gender lists. With a catalog item it prepares a
 * blank ShoppingPersonBasicDetails; with an existing cart item and saved details it loads those
 * details into the day, month, year, hour and minute fields. Many property setters write straight
 * into CatalogShoppingPersonBasicDetails, so that object must be assigned before those setters
 * run. Submitting runs IsFormFieldsValidForSubmittingBasicDetails, which both checks and rewrites
 * the details. Then ProceedForPaymentCommand adds a cart item and person details and opens the
 * transaction page, or UpdateDetailsCommand saves the details and opens a fresh reading-details
 * page; the server commands share IsBusy, so one started while another runs returns at once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraroVan;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Splash;
using BraroVan.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.ViewModels
{
	public class MessageFormViewModel : BaseViewModel
    {

        /// <summary>
        /// Created in the constructor as a new DataService; every server call here (adding cart
        /// items and person details, reading the info type and the nearest puja date) goes through
        /// it.
        /// </summary>
        private readonly IDataService _DataService;

        Item _CatalogService;
        /// <summary>
        /// The catalog item being ordered; set only when one is passed in, and read by
        /// ProceedForPaymentCommand for prices, ids, name and images, and by
        /// IsScreenNameSupplierExist.
        /// </summary>
        public Item CatalogService
        {
            get => _CatalogService;
            set
            {
                _CatalogService = value;
                OnPropertyChanged("CatalogService");
            }
        }
        public bool NeedsRefresh { get; set; }
      
        string _Message;
        /// <summary>
        /// Besides storing the text, the setter copies it into CatalogShoppingPersonBasicDetails
        /// and recomputes the length flags, so that object must already exist when Message is
        /// assigned. Example: a 120-character message gives MessageLength 120, IsMessageLengthOK
        /// true and an empty MessageLengthError; 60 characters give the minimum error and 600 the
        /// maximum error. The same 75 to 500 bounds are checked again in
        /// ExecuteRedirectToBasicDetailsFormCommand, so a change to the limits has to be made in
        /// both places.
        /// </summary>
        public string Message
        {
            get => _Message;
            set
            {
                _Message = value;
                OnPropertyChanged("Message");

                CatalogShoppingPersonBasicDetails.Message = Message;

                MessageLength = Message.Length;
                if (MessageLength < 75)
                {
                    IsMessageLengthError = true;
                    IsMessageLengthOK = false;
                    MessageLengthError = "(Minimum 75 characters)";
                    return;
                }
                else if (MessageLength > 500)
                {
                    IsMessageLengthError = true;
                    IsMessageLengthOK = false;
                    MessageLengthError = "(Maximum 500 characters allowed)";
                    return;
                }
                else
                {
                    IsMessageLengthError = false;
                    IsMessageLengthOK = true;
                    MessageLengthError = "";
                }
            }
        }



        bool _IsLoadingDataOnLoad;
        public bool IsLoadingDataOnLoad
        {
            get { return _IsLoadingDataOnLoad; }
            set
            {
                _IsLoadingDataOnLoad = value;
                OnPropertyChanged("IsLoadingDataOnLoad");
            }
        }

        bool _IsLoadingMoreData;
        public bool IsLoadingMoreData
        {
            get { return _IsLoadingMoreData; }
            set
            {
                _IsLoadingMoreData = value;
                OnPropertyChanged("IsLoadingMoreData");
            }
        }

        bool _IsMoreDataExist;
        public bool IsMoreDataExist
        {
            get { return _IsMoreDataExist; }
            set
            {
                _IsMoreDataExist = value;
            }
        }

        bool _IsErrorMessageExist;
        public bool IsErrorMessageExist
        {
            get { return _IsErrorMessageExist; }
            set
            {
                _IsErrorMessageExist = value;
                OnPropertyChanged("IsErrorMessageExist");
            }
        }


        List<CountryListCountry> _ListCountry;
        /// <summary>
        /// Filled once by InitializeCountryList from an embedded XML resource; in update mode
        /// SelectedCountry is looked up in it by CountryId.
        /// </summary>
        public List<CountryListCountry> ListCountry
        {
            get => _ListCountry;
            set
            {
                _ListCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }

        CountryListCountry _SelectedCountry;
        /// <summary>
        /// In update mode this is set to the ListCountry entry whose CountryId matches the saved
        /// details, or null when none matches.
        /// </summary>
        public CountryListCountry SelectedCountry
        {
            get => _SelectedCountry;
            set
            {
                _SelectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }


        List<GenderObj> _ListGender;
        /// <summary>
        /// Holds two entries, "M"/Male and "F"/Female, built in OnViewModelLoad; the ids match the
        /// codes stored in ShoppingPersonBasicDetails.Gender.
        /// </summary>
        public List<GenderObj> ListGender
        {
            get => _ListGender;
            set
            {
                _ListGender = value;
                OnPropertyChanged("ListGender");
            }
        }

        GenderObj _SelectedGender;
        /// <summary>
        /// In update mode a new GenderObj is built from the saved gender code rather than taken
        /// from ListGender, so it is a different instance from the list entry with the same id.
        /// </summary>
        public GenderObj SelectedGender
        {
            get => _SelectedGender;
            set
            {
                _SelectedGender = value;
                OnPropertyChanged("SelectedGender");
            }
        }




        //---------------------errors-------------------------
        string _ErrorFirstName;
        /// <summary>
        /// Validation in this class reports problems through ErrorMessage, not through these
        /// per-field error strings.
        /// </summary>
        public string ErrorFirstName
        {
            set
            {
                _ErrorFirstName = value;
                OnPropertyChanged("ErrorFirstName");
            }
            get
            {
                return _ErrorFirstName;
            }
        }

        string _ErrorGender;
        public string ErrorGender
        {
            set
            {
                _ErrorGender = value;
                OnPropertyChanged("ErrorGender");
            }
            get
            {
                return _ErrorGender;
            }

        }

        string _ErrorDateOfBirth;
        public string ErrorDateOfBirth
        {
            set
            {
                _ErrorDateOfBirth = value;
                OnPropertyChanged("ErrorDateOfBirth");
            }
            get
            {
                return _ErrorDateOfBirth;
            }

        }

        string _ErrorTimeOfBirth;
        public string ErrorTimeOfBirth
        {
            set
            {
                _ErrorTimeOfBirth = value;
                OnPropertyChanged("ErrorTimeOfBirth");
            }
            get
            {
                return _ErrorTimeOfBirth;
            }

        }

        string _ErrorDateOfPuja;
        public string ErrorDateOfPuja
        {
            set
            {
                _ErrorDateOfPuja = value;
                OnPropertyChanged("ErrorDateOfPuja");
            }
            get
            {
                return _ErrorDateOfPuja;
            }

        }

        ShoppingPersonBasicDetails _catalogShoppingPersonBasicDetails;
        /// <summary>
        /// The record for the person the message is about: Message, TimeOfBirth and the date part
        /// setters write into it, validation rewrites it, and it is what AddCartFirstPersonDetails
        /// receives. Those setters use it without a null check; OnViewModelLoad assigns it before
        /// setting any of them.
        /// </summary>
        public ShoppingPersonBasicDetails CatalogShoppingPersonBasicDetails
        {
            get => _catalogShoppingPersonBasicDetails;
            set
            {
                _catalogShoppingPersonBasicDetails = value;
                OnPropertyChanged("CatalogShoppingPersonBasicDetails");
            }
        }



        bool _IsMessageFormVisible;
        /// <summary>
        /// True shows the message step and false the details step; switched by SelectedTabIndex,
        /// ShowMessageFormCommand and a successful Next command.
        /// </summary>
        public bool IsMessageFormVisible
        {
            get => _IsMessageFormVisible;
            set
            {
                _IsMessageFormVisible = value;
                OnPropertyChanged("IsMessageFormVisible");
            }
        }

        bool _IsServicePuja;
        /// <summary>
        /// True when the item is info type 3, which brings the puja date rules in validation into
        /// play.
        /// </summary>
        public bool IsServicePuja
        {
            get => _IsServicePuja;
            set
            {
                _IsServicePuja = value;
                OnPropertyChanged("IsServicePuja");
            }
        }

        string _ErrorMessage;
        /// <summary>
        /// Single message shown for the first failed validation rule or for an exception caught
        /// during a save; set to empty when validation passes.
        /// </summary>
        public string ErrorMessage
        {
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
            get
            {
                return _ErrorMessage;
            }

        }


        string _ErrorPlaceOfBirth;
        public string ErrorPlaceOfBirth
        {
            set
            {
                _ErrorPlaceOfBirth = value;
                OnPropertyChanged("ErrorPlaceOfBirth");
            }
            get
            {
                return _ErrorPlaceOfBirth;
            }

        }

        string _ErrorStateOfBirthOther;
        public string ErrorStateOfBirthOther
        {
            set
            {
                _ErrorStateOfBirthOther = value;
                OnPropertyChanged("ErrorStateOfBirthOther");
            }
            get
            {
                return _ErrorStateOfBirthOther;
            }

        }

        string _PlaceholderMessage;
        /// <summary>
        /// Hint text chosen in OnViewModelLoad from the catalog item's InfoTypeId: readings text
        /// for null, 1 or 2, puja text for 3; any other value leaves it unset.
        /// </summary>
        public string PlaceholderMessage
        {
            get => _PlaceholderMessage;
            set
            {
                _PlaceholderMessage = value;
                OnPropertyChanged("PlaceholderMessage");
            }
        }

        bool _IsItemEmailReading;
        /// <summary>
        /// True for readings (InfoTypeId null, 1 or 2) and false for info type 3, set together with
        /// PlaceholderMessage.
        /// </summary>
        public bool IsItemEmailReading
        {
            get => _IsItemEmailReading;
            set
            {
                _IsItemEmailReading = value;
                OnPropertyChanged("IsItemEmailReading");
            }
        }

        bool _IsDateOfPujaVisible;
        public bool IsDateOfPujaVisible
        {
            get => _IsDateOfPujaVisible;
            set
            {
                _IsDateOfPujaVisible = value;
                OnPropertyChanged("IsDateOfPujaVisible");
            }
        }

        public BraroVan.classes.EventAggregator eventAggregator;

        /// <summary>
        /// Set from DateTime.Now when the view model is created and not changed by this class
        /// afterwards.
        /// </summary>
        DateTime startDate = DateTime.Now;
        public DateTime StartDate
        {
            get => startDate;
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");

            }
        }

        TimeSpan timeOfBirth = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Storing a TimeSpan also writes its "hh:mm" text to TimeOfBirthDisplay and to the details
        /// record; for example 5 hours 30 minutes becomes "05:30". The custom format escapes the
        /// colon and shows only the hours component, so any days part of the TimeSpan does not
        /// appear.
        /// </summary>
        public TimeSpan TimeOfBirth
        {
            get => timeOfBirth;
            set
            {
                timeOfBirth = value;
                OnPropertyChanged("TimeOfBirth");

                TimeOfBirthDisplay = TimeOfBirth.ToString("hh\\:mm");
                CatalogShoppingPersonBasicDetails.TimeOfBirth = TimeOfBirth.ToString("hh\\:mm");
            }
        }

        /// <summary>
        /// Text form of TimeOfBirth, kept in step by that setter and by OnViewModelLoad.
        /// </summary>
        string _timeOfBirthDisplay;
        public string TimeOfBirthDisplay
        {
            get => _timeOfBirthDisplay;
            set
            {
                _timeOfBirthDisplay = value;
                OnPropertyChanged("TimeOfBirthDisplay");
            }
        }


        /// <summary>
        /// Picker bounds evaluated once at construction: birth dates from a hundred years back up
        /// to now, and puja dates from tomorrow to sixty days ahead. They do not move if the page
        /// stays open across midnight.
        /// </summary>
        DateTime minDOB = DateTime.Now.AddYears(-100);
        public DateTime MinDOB
        {
            get => minDOB;
            set
            {
                minDOB = value;
                OnPropertyChanged("MinDOB");

            }
        }

        DateTime maxDOB = DateTime.Now;
        public DateTime MaxDOB
        {
            get => maxDOB;
            set
            {
                maxDOB = value;
                OnPropertyChanged("MaxDOB");

            }
        }

        DateTime minDOP = DateTime.Now.AddDays(+1);
        public DateTime MinDOP
        {
            get => minDOP;
            set
            {
                minDOP = value;
                OnPropertyChanged("MinDOP");

            }
        }

        DateTime maxDOP = DateTime.Now.AddDays(60);
        public DateTime MaxDOP
        {
            get => maxDOP;
            set
            {
                maxDOP = value;
                OnPropertyChanged("MaxDOP");

            }
        }


        /// <summary>
        /// Fixed name for this view model; the getter always returns "Message Form".
        /// </summary>
        public string Name
        {
            get => "Message Form";
        }

        /// <summary>
        /// Falls back to "Pujas" only while the base title is null; the constructor sets a title
        /// straight away, after which SetTitle and the Next command decide the text.
        /// </summary>
        public string Title
        {
            set { base.Title = value; }
            get
            {
                return base.Title ?? "Pujas";
            }
        }

        /// <summary>
        /// True for any ScreenNameSupplier other than the empty string, so a null value also yields
        /// true; CatalogService must be set before this is read.
        /// </summary>
        public bool IsScreenNameSupplierExist
        {
            get
            {
                if (CatalogService.ScreenNameSupplier != "")
                {
                    return true;
                }
                return false;
            }
        }

        bool _IsNextClickedForOnce;
        /// <summary>
        /// Set to true by the Next command once the message passes the length check and the details
        /// step is shown.
        /// </summary>
        public bool IsNextClickedForOnce
        {
            get => _IsNextClickedForOnce;
            set
            {
                _IsNextClickedForOnce = value;
                OnPropertyChanged("IsNextClickedForOnce");
            }
        }

        int _MessageLength;
        /// <summary>
        /// Length of the last Message assigned, updated by the Message setter.
        /// </summary>
        public int MessageLength
        {
            get => _MessageLength;
            set
            {
                _MessageLength = value;
                OnPropertyChanged("MessageLength");
            }
        }

        bool _IsMessageLengthOK;
        public bool IsMessageLengthOK
        {
            get => _IsMessageLengthOK;
            set
            {
                _IsMessageLengthOK = value;
                OnPropertyChanged("IsMessageLengthOK");
            }
        }

        bool _IsMessageLengthError;
        public bool IsMessageLengthError
        {
            get => _IsMessageLengthError;
            set
            {
                _IsMessageLengthError = value;
                OnPropertyChanged("IsMessageLengthError");
            }
        }

        string _MessageLengthError;
        public string MessageLengthError
        {
            get => _MessageLengthError;
            set
            {
                _MessageLengthError = value;
                OnPropertyChanged("MessageLengthError");
            }
        }

        bool _InitializingDOBPickerOnPageLoad;
        public bool InitializingDOBPickerOnPageLoad
        {
            get => _InitializingDOBPickerOnPageLoad;
            set
            {
                _InitializingDOBPickerOnPageLoad = value;
                OnPropertyChanged("InitializingDOBPickerOnPageLoad");
            }
        }


        bool _IsUpdateMode;
        /// <summary>
        /// True when an existing cart item and its saved details were passed in; it switches
        /// SetTitle to the edit wording.
        /// </summary>
        public bool IsUpdateMode
        {
            get => _IsUpdateMode;
            set
            {
                _IsUpdateMode = value;
                OnPropertyChanged("IsUpdateMode");
            }
        }

        bool _IsGenderMale;
        public bool IsGenderMale
        {
            get => _IsGenderMale;
            set
            {
                _IsGenderMale = value;
                OnPropertyChanged("IsGenderMale");
            }
        }

        bool _IsGenderFemale;
        public bool IsGenderFemale
        {
            get => _IsGenderFemale;
            set
            {
                _IsGenderFemale = value;
                OnPropertyChanged("IsGenderFemale");
            }
        }

        string _SelectedTabIndex;
        /// <summary>
        /// Tab index as text: "0" shows the message step and "1" the details step; any other value
        /// leaves visibility unchanged but still refreshes the title through SetTitle.
        /// </summary>
        public string SelectedTabIndex
        {
            get => _SelectedTabIndex;
            set
            {
                _SelectedTabIndex = value;
                OnPropertyChanged("SelectedTabIndex");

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

        obShoppingCart _CatalogCartItem;
        /// <summary>
        /// The cart item being edited in update mode; its ItemId is used to fetch the info type and
        /// its Id becomes ShoppingCartId on save.
        /// </summary>
        public obShoppingCart CatalogCartItem
        {
            get => _CatalogCartItem;
            set
            {
                _CatalogCartItem = value;
                OnPropertyChanged("CatalogCartItem");
            }
        }

        string _DD;
        /// <summary>
        /// Each of DD, MM and YYYY rebuilds DateOfBirthStr as day/month/year from all three parts,
        /// and null parts concatenate as empty, so day "5" with month and year still unset gives
        /// "5//". IsDateValid later splits this text on '/'.
        /// </summary>
        public string DD
        {
            get => _DD;
            set
            {
                _DD = value;
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("DD");
            }
        }

        string _MM;
        public string MM
        {
            get => _MM;
            set
            {
                _MM = value;
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("MM");
            }
        }

        string _YYYY;
        public string YYYY
        {
            get => _YYYY;
            set
            {
                _YYYY = value;
                CatalogShoppingPersonBasicDetails.DateOfBirthStr = DD + "/" + MM + "/" + YYYY;
                OnPropertyChanged("YYYY");
            }
        }

        string _HRS;
        /// <summary>
        /// Hour and minute of birth as typed text in 12-hour form; validation joins them with the
        /// AM/PM choice as "HRS:MIN AM" or "HRS:MIN PM".
        /// </summary>
        public string HRS
        {
            get => _HRS;
            set
            {
                _HRS = value;
                OnPropertyChanged("HRS");
            }
        }

        string _MIN;
        public string MIN
        {
            get => _MIN;
            set
            {
                _MIN = value;
                OnPropertyChanged("MIN");
            }
        }

        bool _IsAMChecked;
        /// <summary>
        /// The AM/PM pair is set independently; validation requires at least one of them and uses
        /// AM when IsAMChecked is true, otherwise PM.
        /// </summary>
        public bool IsAMChecked
        {
            get => _IsAMChecked;
            set
            {
                _IsAMChecked = value;
                OnPropertyChanged("IsAMChecked");
            }
        }

        bool _IsPMChecked;
        public bool IsPMChecked
        {
            get => _IsPMChecked;
            set
            {
                _IsPMChecked = value;
                OnPropertyChanged("IsPMChecked");
            }
        }

        string _DDPuja;
        /// <summary>
        /// Same rebuilding as the birth date parts, but into DateOfPujaStr; validation checks it
        /// only when IsServicePuja is true and RequestPujaDate is false.
        /// </summary>
        public string DDPuja
        {
            get => _DDPuja;
            set
            {
                _DDPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("DDPuja");
            }
        }

        string _MMPuja;
        public string MMPuja
        {
            get => _MMPuja;
            set
            {
                _MMPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("MMPuja");
            }
        }

        string _YYYYPuja;
        public string YYYYPuja
        {
            get => _YYYYPuja;
            set
            {
                _YYYYPuja = value;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = DDPuja + "/" + MMPuja + "/" + YYYYPuja;
                OnPropertyChanged("YYYYPuja");
            }
        }

        List<Month> _Months;
        /// <summary>
        /// Choice lists for day, month and year pickers, each starting with a placeholder entry
        /// whose id is "-1".
        /// </summary>
        public List<Month> Months
        {
            get => _Months;
            set
            {
                _Months = value;
                OnPropertyChanged("Months");
            }
        }

        List<Day> _Days;
        public List<Day> Days
        {
            get => _Days;
            set
            {
                _Days = value;
                OnPropertyChanged("Days");
            }
        }

        List<Year> _Years;
        public List<Year> Years
        {
            get => _Years;
            set
            {
                _Years = value;
                OnPropertyChanged("Years");
            }
        }

        /// <summary>
        /// OnViewModelLoad contains no await, so although its Task is not awaited it runs to the
        /// end before the constructor returns; only the server call started through GetInfoTypeId
        /// in update mode continues afterwards. A catalog item prepares a new entry, while a cart
        /// item and saved details passed together select update mode.
        /// </summary>
        public MessageFormViewModel(INavigation navigation, Item _CatalogService = null, BraroVan.Models.obShoppingCart _CartItem = null, BraroVan.Models.ShoppingPersonBasicDetails _ReadingDetails = null) : base(navigation)
        {
            string strLanguageCode = CultureInfo.CurrentCulture.Name;
            // Starts empty; validation skips the minimum puja date check while this stays null.
            NearestPujaDate = null;

            Navigation = navigation;
            this.Title = "Write your message";

            _DataService = new DataService();
            OnViewModelLoad(_CatalogService, _CartItem, _ReadingDetails);
        }

        /// <summary>
        /// Sets up the lists and then follows up to two independent branches: with a catalog item
        /// it builds a blank details record for a new entry, and with both a cart item and saved
        /// details it loads those details into the editable fields. If all three are passed, the
        /// second branch replaces the record built by the first.
        /// </summary>
        public async Task OnViewModelLoad(Item _CatalogService = null, BraroVan.Models.obShoppingCart _CartItem = null, BraroVan.Models.ShoppingPersonBasicDetails _ReadingDetails = null)
        {
            IsIconBackVisible = true;
            IsIconHamburgerVisible = false;
            IsHomeMenuVisible = false;

            InitializeCountryList();

            ListGender = new List<GenderObj>();
            GenderObj objGender = new GenderObj();
            objGender.GenderId = "M";
            objGender.Gender = "Male";
            ListGender.Add(objGender);

            objGender = new GenderObj();
            objGender.GenderId = "F";
            objGender.Gender = "Female";
            ListGender.Add(objGender);


            // Chooses hint text and mode from InfoTypeId: null, 1 and 2 are treated as readings, 3
            // as a puja ritual.
            if (_CatalogService != null)
            {
                if (_CatalogService.InfoTypeId == null)
                {
                    PlaceholderMessage = "Write your message/questions for the readings ...";
                    IsItemEmailReading = true;
                }
                else
                {
                    if (_CatalogService.InfoTypeId == 1 || _CatalogService.InfoTypeId == 2)
                    {
                        PlaceholderMessage = "Write your message/questions for the readings ...";
                        IsItemEmailReading = true;
                    }
                    else if (_CatalogService.InfoTypeId == 3)
                    {
                        PlaceholderMessage = "Write your message/wish for the puja ritual...";
                        IsItemEmailReading = false;
                    }
                }


                CatalogService = _CatalogService;
                // New entry defaults: gender "M", time of birth from the zero TimeSpan ("00:00"),
                // and CountryId "-1", which validation rejects until a real country is chosen.
                CatalogShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                CatalogShoppingPersonBasicDetails.Gender = "M";

                TimeOfBirthDisplay = TimeOfBirth.ToString("hh\\:mm");
                CatalogShoppingPersonBasicDetails.TimeOfBirth = TimeOfBirth.ToString("hh\\:mm");

                IsMessageFormVisible = true;
                CatalogShoppingPersonBasicDetails.CountryId = "-1";

                // For info type 3 the record starts with RequestPujaDate true, so validation
                // clears any typed puja date until that flag is switched off.
                if (CatalogService.InfoTypeId == 3)
                {
                    IsServicePuja = true;
                    CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                }

            }

            if (_CartItem != null && _ReadingDetails != null)
            {
                // The SelectedTabIndex setter runs SetTitle while IsUpdateMode is still false,
                // giving "Write your message"; the explicit SetTitle after IsUpdateMode is set
                // changes it to "Edit your message".
                SelectedTabIndex = "0";
                IsUpdateMode = true;
                SetTitle();

                this.CatalogCartItem = _CartItem;
                CatalogShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                CatalogShoppingPersonBasicDetails = _ReadingDetails;

                // Runs only after the saved record is assigned, because the setter copies the text
                // back into CatalogShoppingPersonBasicDetails and recalculates the length flags
                // for the loaded message.
                this.Message = CatalogShoppingPersonBasicDetails.Message;

                // Builds the selected gender and matching radio flags from the saved code; a value
                // other than "M" or "F" leaves both flags false and the object's fields empty.
                SelectedGender = new GenderObj();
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

                // Splits the saved birth date into text parts; each part setter rebuilds
                // DateOfBirthStr, so after the third assignment it reads day/month/year without
                // leading zeros.
                if (CatalogShoppingPersonBasicDetails.DateOfBirth != null)
                {
                    DD = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Day);
                    MM = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Month);
                    YYYY = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfBirth).Year);
                }


                // Recovers hour, minute and AM/PM, first from the saved TimeOfBirth text and, if
                // that is null or does not parse, from the time part of DateOfBirth.
                bool blnTime = false;
                if (CatalogShoppingPersonBasicDetails.TimeOfBirth != null)
                {
                    DateTime dtHRS = DateTime.Now;
                    // IsValidTime parses with the current culture; a text like "17:45" gives hour
                    // 17, so IsPMChecked is set, HRS becomes "5" and MIN "45". Hour 12 stays "12"
                    // with PM, and hour 0 stays "0" with AM.
                    if (IsValidTime(CatalogShoppingPersonBasicDetails.TimeOfBirth, ref dtHRS))
                    {
                        blnTime = true;
                        HRS = Convert.ToString(dtHRS.Hour);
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
                        MIN = Convert.ToString(dtHRS.Minute);


                    }
                    else
                    {
                        blnTime = false;
                    }

                }
                // Fallback branch: a null DateOfBirth converts to DateTime.MinValue, giving hour 0
                // and AM. Example: a stored birth time of 14:05 gives HRS "2", MIN "5" and
                // rebuilds TimeOfBirth as "2:5 PM", with no zero padding.
                if (!blnTime)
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
                        CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " AM";
                    }
                    if (IsPMChecked == true)
                    {
                        CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " PM";
                    }
                }


                // Years before 1970 are treated as no puja date: the text parts are blanked and
                // DateOfPuja set to null, so the edit starts with an empty date.
                if (CatalogShoppingPersonBasicDetails.DateOfPuja != null)
                {
                    DDPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Day);
                    MMPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Month);
                    YYYYPuja = Convert.ToString(Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Year);

                    if (Convert.ToInt32(YYYYPuja) < 1970)
                    {
                        DDPuja = "";
                        MMPuja = "";
                        YYYYPuja = "";
                        CatalogShoppingPersonBasicDetails.DateOfPuja = null;
                    }
                }

                // FirstOrDefault gives null when no country has the saved CountryId.
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.CountryId == CatalogShoppingPersonBasicDetails.CountryId);



                // Fetches the edited item's info type from the server; for info type 3 that in
                // turn sets IsServicePuja, the RequestPujaDate flag and the nearest allowed puja
                // date.
                GetInfoTypeId();
            }


            


            
        }

        /// <summary>
        /// Only triggers GetInfoTypeIdCommand, whose handler is async void, so the returned Task
        /// completes before the server call does.
        /// </summary>
        public async Task GetInfoTypeId()
        {
            GetInfoTypeIdCommand.Execute(null);
        }

        /// <summary>
        /// Month ids are the month numbers as text, with "-1" for the placeholder.
        /// </summary>
        private void InitializeMonths()
        {
            Months = new List<Month>(){
                new Month { MonthName = "Month", MonthId = "-1"},
                new Month { MonthName = "Jan", MonthId = "1"},
                new Month { MonthName = "Feb", MonthId = "2"},
                new Month { MonthName = "Mar", MonthId = "3"},
                new Month { MonthName = "Apr", MonthId = "4"},
                new Month { MonthName = "May", MonthId = "5"},
                new Month { MonthName = "Jun", MonthId = "6"},
                new Month { MonthName = "Jul", MonthId = "7"},
                new Month { MonthName = "Aug", MonthId = "8"},
                new Month { MonthName = "Sep", MonthId = "9"},
                new Month { MonthName = "Oct", MonthId = "10"},
                new Month { MonthName = "Nov", MonthId = "11"},
                new Month { MonthName = "Dec", MonthId = "12"}
            };

        }

        /// <summary>
        /// Adds "Day"/-1 followed by "1" to "31", 32 entries in all; days are not limited by month
        /// here, so a day 31 in month 2 is caught only by IsDateValid.
        /// </summary>
        private void InitializeDays()
        {
            Days = new List<Day>();
            Days.Add(new Day() { DayName = "Day", DayId = "-1" });

            for (int i = 1; i < 32; i++)
            {
                Days.Add(new Day() { DayName = Convert.ToString(i), DayId = Convert.ToString(i) });
            }
        }

        /// <summary>
        /// Only the placeholder year entry is created.
        /// </summary>
        private void InitializeYears()
        {
            Years = new List<Year>();
            Years.Add(new Year() { YearName = "Year", YearId = "-1" });
        }

        /// <summary>
        /// Picks the title from IsUpdateMode and SelectedTabIndex; for a tab other than "0" or "1"
        /// the title is left as it was.
        /// </summary>
        private async void SetTitle()
        {
            if (IsUpdateMode == true)
            {
                if (SelectedTabIndex == "0")
                {
                    this.Title = "Edit your message";
                }
                if (SelectedTabIndex == "1")
                {
                    this.Title = "Edit your details";
                }
            }
            else
            {
                if (SelectedTabIndex == "0")
                {
                    this.Title = "Write your message";
                }
                if (SelectedTabIndex == "1")
                {
                    this.Title = "Enter your details";
                }
            }
        }

        Command redirectToBasicDetailsFormCommand;
        /// <summary>
        /// Created on first access and then reused, so bindings and ChangeCanExecute calls see the
        /// same instance; the other commands here follow the same pattern.
        /// </summary>
        public Command RedirectToBasicDetailsFormCommand
        {
            get
            {
                return redirectToBasicDetailsFormCommand ?? (redirectToBasicDetailsFormCommand = new Command(ExecuteRedirectToBasicDetailsFormCommand));
            }
        }

        /// <summary>
        /// Moves from the message step to the details step only when the message in the details
        /// record is 75 to 500 characters long; a null or empty message counts as zero. On failure
        /// it sets the same error flags and text as the Message setter and stays on the message
        /// step.
        /// </summary>
        public async void ExecuteRedirectToBasicDetailsFormCommand(object parameter)
        {
            int intMessageLength = 0;

            if (this.CatalogShoppingPersonBasicDetails.Message == null || this.CatalogShoppingPersonBasicDetails.Message=="")
            {
                intMessageLength = 0;
            }
            else
            {
                intMessageLength = this.CatalogShoppingPersonBasicDetails.Message.Length;
            }

            if (intMessageLength < 75)
            {
                IsMessageLengthError = true;
                IsMessageLengthOK = false;
                MessageLengthError = "(Minimum 75 characters)";
                return;
            }
            else if (intMessageLength > 500)
            {
                IsMessageLengthError = true;
                IsMessageLengthOK = false;
                MessageLengthError = "(Maximum 500 characters allowed)";
                return;
            }


            this.IsMessageFormVisible = false;
            IsMessageLengthOK = true;
            // This text differs from "Enter your details", which SetTitle uses for tab "1".
            this.Title = "Enter details";
            this.IsNextClickedForOnce = true;
            IsMessageLengthError = false;
        }



        Command onBackButtonClickCommand;
        public Command OnBackButtonClickCommand
        {
            get
            {
                return onBackButtonClickCommand ?? (onBackButtonClickCommand = new Command(ExecuteOnBackButtonClickCommand));
            }
        }

        /// <summary>
        /// Raised by the back-button command; the page has to subscribe before the command runs,
        /// since the event is invoked directly without a null check and invoking a null delegate
        /// throws.
        /// </summary>
        public event Action OnTopPageBarBackButtonClicked;

        private async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            this.OnTopPageBarBackButtonClicked();
        }




        /// <summary>
        /// Reads the embedded CountryList.xml resource; each string-array element becomes one
        /// country whose first three item children are taken in order as CountryNo, CountryId and
        /// Country, and further items are ignored. CountryId holds the name compared below, so
        /// every array needs at least two items for ToLower to have a value.
        /// </summary>
        void InitializeCountryList()
        {
            var assembly = typeof(MessageFormViewModel).GetTypeInfo().Assembly;
            System.Xml.Linq.XDocument xDoc = new System.Xml.Linq.XDocument();

            Stream stream1 = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.CountryList.xml");
            // The using block disposes the resource stream once the document is loaded.
            using (stream1)
            {
                xDoc = System.Xml.Linq.XDocument.Load(stream1);
            }

            ListCountry = new List<CountryListCountry>();

            foreach (System.Xml.Linq.XElement xelement in xDoc.Descendants("string-array"))
            {
                CountryListCountry objCountry = new CountryListCountry();
                int i = 0;
                foreach (System.Xml.Linq.XElement xelementInner in xelement.Elements("item"))
                {
                    i++;
                    var strValue = xelementInner.Value;
                    if (i == 1)
                    {
                        objCountry.CountryNo = strValue;
                    }
                    else if (i == 2)
                    {
                        objCountry.CountryId = strValue;
                    }
                    else if (i == 3)
                    {
                        objCountry.Country = strValue;
                    }
                }

                // Every country is appended in XML order; India, United States and Canada are also
                // inserted at index 0, so they appear at the top as well as in their XML position,
                // and whichever of the three comes last in the XML ends up first.
                ListCountry.Add(objCountry);
                if (objCountry.CountryId.ToLower() == "india")
                {
                    ListCountry.Insert(0, objCountry);
                }
                else if (objCountry.CountryId.ToLower() == "united states")
                {
                    ListCountry.Insert(0, objCountry);
                }
                else if (objCountry.CountryId.ToLower() == "canada")
                {
                    ListCountry.Insert(0, objCountry);
                }

            }
        }


        Command proceedForPaymentCommand;
        public Command ProceedForPaymentCommand
        {
            get
            {
                return proceedForPaymentCommand ?? (proceedForPaymentCommand = new Command(ExecuteProceedForPaymentCommand));
            }
        }

        /// <summary>
        /// Validates the details, then adds the catalog item to the cart, stores the person details
        /// against the new cart id, and opens the transaction details page only if both server
        /// calls return positive ids. Validation runs before the IsBusy check, so a second tap
        /// while busy can still update ErrorMessage.
        /// </summary>
        private async void ExecuteProceedForPaymentCommand(object parameter)
        {
            string strErrorMessage = "";
            if (!IsFormFieldsValidForSubmittingBasicDetails(ref strErrorMessage))
            {
                this.ErrorMessage = strErrorMessage;
                return;
            }
            else
            {
                this.ErrorMessage = "";
            }

            // Returns at once while any command sharing IsBusy is running.
            if (IsBusy)
                return;

            IsBusy = true;
            // ChangeCanExecute tells bound controls to requery the command; it is repeated in
            // finally so the state is refreshed however the call ends.
            ProceedForPaymentCommand.ChangeCanExecute();

            try
            {

                obShoppingCart _CartItem = new obShoppingCart();


                clsShoppingCart clsShopingCart = new clsShoppingCart();
                // Builds the cart entry for the current member from the catalog item's INR and USD
                // prices and offer prices, its id and id type, with the remaining arguments fixed
                // to 0, 1, an empty string and ShoppingCartRefIdType.NA_0.
                _CartItem = clsShopingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, CatalogService.PriceINR,
                    CatalogService.OfferPriceINR, CatalogService.PriceUSD, CatalogService.OfferPriceUSD,
                    CatalogService.Id, CatalogService.ItemIdType, 0, 1, "", ShoppingCartRefIdType.NA_0);

                _CartItem.ItemName = CatalogService.Name;
                _CartItem.ScreenNameSupplier = CatalogService.ScreenNameSupplier;

                // A non-null ScreenNameSupplier selects the supplier image even when that name is
                // empty; otherwise the item's own image is used when present.
                if (CatalogService.ScreenNameSupplier != null)
                {
                    _CartItem.ImageUrl = CatalogService.ImageUrlSupplier;
                }
                else if (CatalogService.ImageUrl != null)
                {
                    _CartItem.ImageUrl = CatalogService.ImageUrl;
                }


                obShoppingCart _CartItemAdded = new obShoppingCart();
                _CartItemAdded = await _DataService.AddCartItem(_CartItem);

                // The server returns the saved item, and an Id above zero is taken as success; if
                // Id cannot be converted, the exception lands in the catch below and its message
                // is shown.
                if (Convert.ToInt64(_CartItemAdded.Id) > 0)
                {
                    _CartItem.Id = _CartItemAdded.Id;
                    CatalogShoppingPersonBasicDetails.ShoppingCartId = _CartItemAdded.Id;

                    ShoppingPersonBasicDetails _CartItemAddedFirstPersonBasicDet = new ShoppingPersonBasicDetails();
                    _CartItemAddedFirstPersonBasicDet = CatalogShoppingPersonBasicDetails;

                    // The returned details replace the local reference; an Id that is empty,
                    // non-numeric or not positive ends the method without navigation and without
                    // an error message.
                    _CartItemAddedFirstPersonBasicDet = await _DataService.AddCartFirstPersonDetails(CatalogShoppingPersonBasicDetails);

                    if (_CartItemAddedFirstPersonBasicDet.Id != "")
                    {
                        long longCartItemId = 0;
                        if (long.TryParse(_CartItemAddedFirstPersonBasicDet.Id, out longCartItemId))
                        {
                            if (longCartItemId > 0)
                            {
                                RedirectToTransDetailsPage(_CartItem);
                            }
                        }
                    }
                }              

            }
            catch (Exception ex)
            {
                // Any exception from building or saving shows its message in ErrorMessage, and the
                // finally block clears IsBusy in every case.
                var msg = ex.Message.ToString();
                this.ErrorMessage = msg;
            }
            finally
            {
                IsBusy = false;
                ProceedForPaymentCommand.ChangeCanExecute();
            }
        }

        Command getInfoTypeIdCommand;
        public Command GetInfoTypeIdCommand
        {
            get
            {
                return getInfoTypeIdCommand ?? (getInfoTypeIdCommand = new Command(ExecuteGetInfoTypeIdCommand));
            }
        }

        /// <summary>
        /// Runs in update mode: fetches the info type for the edited cart item's ItemId and copies
        /// it onto CatalogCartItem when the call succeeds. The follow-up runs in finally after
        /// IsBusy is cleared, because GetNearestPujaDateCommand checks IsBusy and would otherwise
        /// return at once.
        /// </summary>
        private async void ExecuteGetInfoTypeIdCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GetInfoTypeIdCommand.ChangeCanExecute();

            try
            {

                // A non-numeric ItemId throws here, and the catch shows the message; the finally
                // block then still uses the InfoTypeId already on CatalogCartItem.
                long longDaysWasLastPosted = Convert.ToInt64(CatalogCartItem.ItemId);
                var ItemsList = await _DataService.GetInfoTypeIdForService(longDaysWasLastPosted);

                if (ItemsList.ReturnStatus == ReturnStatus.Success)
                {
                    this.CatalogCartItem.InfoTypeId = ItemsList.InfoTypeId;
                }

            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                this.ErrorMessage = msg;
            }
            finally
            {
                IsBusy = false;
                GetInfoTypeIdCommand.ChangeCanExecute();
                // For info type 3, a missing puja date or one before 1970 sets RequestPujaDate
                // true, and a real date sets it false so the saved date stays in use. Raising
                // OnPropertyChanged for the whole record makes bindings reread the changed flag.
                if (CatalogCartItem.InfoTypeId == 3)
                {
                    #region DateOfPuja on Update mode
                    IsServicePuja = true;

                    if (!CatalogShoppingPersonBasicDetails.DateOfPuja.HasValue)
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    else if (Convert.ToDateTime(CatalogShoppingPersonBasicDetails.DateOfPuja).Year < 1970)
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    else
                    {
                        CatalogShoppingPersonBasicDetails.RequestPujaDate = false;
                        OnPropertyChanged("CatalogShoppingPersonBasicDetails");
                    }
                    #endregion

                    GetNearestPujaDateCommand.Execute(null);
                }
            }
        }

        DateTime? _nearestPujaDate;
        /// <summary>
        /// Earliest allowed puja date from the server; null at construction and when the server
        /// text does not parse, in which case validation accepts any valid puja date.
        /// </summary>
        public DateTime? NearestPujaDate
        {
            get => _nearestPujaDate;
            set
            {
                _nearestPujaDate = value;
                OnPropertyChanged("NearestPujaDate");

            }
        }

        Command getNearestPujaDateCommand;
        public Command GetNearestPujaDateCommand
        {
            get
            {
                return getNearestPujaDateCommand ?? (getNearestPujaDateCommand = new Command(ExecuteGetNearestPujaDateCommand));
            }
        }

        /// <summary>
        /// Asks the server for the nearest puja date and parses its text exactly as "MM/dd/yyyy
        /// HH:mm:ss" with the invariant culture, month first, then day, four-digit year and 24-hour
        /// time; text in another layout sets NearestPujaDate to null. A failed status or an
        /// exception leaves the previous value unchanged, and the exception is not reported.
        /// </summary>
        private async void ExecuteGetNearestPujaDateCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            GetNearestPujaDateCommand.ChangeCanExecute();

            try
            {

                var itemsList = await _DataService.GetNearestPujaDate();

                if (itemsList.ReturnStatus == ReturnStatus.Success)
                {
                    DateTime dtDisplayDate;
                    if (DateTime.TryParseExact(itemsList.data, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtDisplayDate))
                    {
                        NearestPujaDate = dtDisplayDate;
                    }
                    else
                    {
                        NearestPujaDate = null;
                    }
                }

            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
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
            get
            {
                return updateDetailsCommand ?? (updateDetailsCommand = new Command(ExecuteUpdateDetailsCommand));
            }
        }

        /// <summary>
        /// Saves edited details for an existing cart item. StateId is cleared before validation so
        /// the saved record carries no state value. On success it removes any open reading-details
        /// page, pushes a new one for the cart item, and then asks RootPage to remove the message
        /// form pages, in that order.
        /// </summary>
        private async void ExecuteUpdateDetailsCommand(object parameter)
        {
            string strErrorMessage = "";
            CatalogShoppingPersonBasicDetails.StateId = null;

            if (!IsFormFieldsValidForSubmittingBasicDetails(ref strErrorMessage))
            {
                this.ErrorMessage = strErrorMessage;
                return;
            }
            else
            {
                this.ErrorMessage = "";
            }

            if (IsBusy)
                return;

            IsBusy = true;
            bool blnUpdated = false;
            UpdateDetailsCommand.ChangeCanExecute();

            try
            {
                // The details are linked to the edited cart item by its Id before being sent
                // through AddCartFirstPersonDetails.
                CatalogShoppingPersonBasicDetails.ShoppingCartId = CatalogCartItem.Id;

                ShoppingPersonBasicDetails _CartItemAddedFirstPersonBasicDet = new ShoppingPersonBasicDetails();
                _CartItemAddedFirstPersonBasicDet = CatalogShoppingPersonBasicDetails;

                _CartItemAddedFirstPersonBasicDet = await _DataService.AddCartFirstPersonDetails(CatalogShoppingPersonBasicDetails);

                if (_CartItemAddedFirstPersonBasicDet.Id != "")
                {
                    long longCartItemId = 0;
                    if (long.TryParse(_CartItemAddedFirstPersonBasicDet.Id, out longCartItemId))
                    {
                        if (longCartItemId > 0)
                        {
                            blnUpdated = true;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                this.ErrorMessage = msg;
            }
            finally
            {
                IsBusy = false;
                UpdateDetailsCommand.ChangeCanExecute();
                // Navigation runs in finally only when the save returned a positive id; the casts
                // require the main page to be a RootPage.
                if (blnUpdated == true)
                {
                    await RemoveOrderReadingDetailsPageViewModelsIfExist();
                    await RedirectToReadingDetails(null, CatalogCartItem);
                    await (Application.Current.MainPage as RootPage).RemoveMessageFormPagesIfExist();
                }                
            }
        }

        /// <summary>
        /// Delegates to RootPage to drop any existing reading-details page; the method has no
        /// await, so its Task is already complete when returned.
        /// </summary>
        public async Task RemoveOrderReadingDetailsPageViewModelsIfExist()
        {
            (Application.Current.MainPage as RootPage).RemoveOrderReadingDetailsPageIfExists();
        }

          Command onGenderCheckedCommand;
        public Command OnGenderCheckedCommand
        {
            get
            {
                return onGenderCheckedCommand ?? (onGenderCheckedCommand = new Command(ExecuteOnGenderCheckedCommand));
            }
        }
        
      

        /// <summary>
        /// Stores the command parameter as the gender code, such as "M" or "F"; a null parameter
        /// becomes an empty string through Convert.ToString.
        /// </summary>
        private async void ExecuteOnGenderCheckedCommand(object parameter)
        {            
            OnGenderCheckedCommand.ChangeCanExecute();
            try
            {
                this.CatalogShoppingPersonBasicDetails.Gender = Convert.ToString(parameter); 
                
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }
            finally
            {
                OnGenderCheckedCommand.ChangeCanExecute();
            }
        }


        /// <summary>
        /// Checks fields in a fixed order and stops at the first failure, writing its text into
        /// strErrorMessage. It also rewrites the record: it stores the parsed DateOfBirth with the
        /// birth time added, rebuilds TimeOfBirth as "HRS:MIN AM" or "PM", and clears or sets the
        /// puja date, so both submit commands call it before saving.
        /// </summary>
        bool IsFormFieldsValidForSubmittingBasicDetails(ref string strErrorMessage)
        {
            // Refers to the same object as CatalogShoppingPersonBasicDetails; writes through
            // either name change one record.
            ShoppingPersonBasicDetails _CatalogShoppingPersonBasicDetails = this.CatalogShoppingPersonBasicDetails;
            strErrorMessage = "";

            #region
            if (string.IsNullOrEmpty(_CatalogShoppingPersonBasicDetails.FirstName))
            {
                strErrorMessage = "Please enter the Name.";
                return false;
            }

            if (string.IsNullOrEmpty(_CatalogShoppingPersonBasicDetails.DateOfBirthStr))
            {
                strErrorMessage = "Please enter Date of Birth";
                return false;
            }

            // Besides the combined text, each part must be filled and the year text exactly four
            // characters long.
            if (string.IsNullOrEmpty(DD) || string.IsNullOrEmpty(MM) || string.IsNullOrEmpty(YYYY))
            {
                strErrorMessage = "Please enter Date of Birth";
                return false;
            }

            if (YYYY.Length < 4 || YYYY.Length > 4)
            {
                strErrorMessage = "Please enter valid Date of Birth (DD MM YYYY)";
                return false;
            }

            String outDate = null;
            // IsDateValid returns the date as current-culture text, which Convert.ToDateTime reads
            // back with the same culture.
            if (!IsDateValid(_CatalogShoppingPersonBasicDetails.DateOfBirthStr.Trim(), ref outDate))
            {
                strErrorMessage = "Please enter valid Date of Birth (DD MM YYYY)";
                return false;
            }
            _CatalogShoppingPersonBasicDetails.DateOfBirth = Convert.ToDateTime(outDate);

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

            // Rejects a time the current culture cannot parse, such as "7:75 AM".
            DateTime dtHRS = DateTime.Now;
            if (!IsValidTime(HRS + ":" + MIN + (IsAMChecked ? " AM" : " PM"), ref dtHRS))
            {
                strErrorMessage = "Please enter valid Time of Birth";
                return false;
            }

            // Rebuilt from the parts that just passed IsValidTime, for example "5:30 PM", so the
            // record carries exactly the checked text.
            CatalogShoppingPersonBasicDetails.TimeOfBirth = HRS + ":" + MIN;
            if (IsAMChecked == true)
            {
                CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " AM";
            }
            else
            {
                CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth + " PM";

            }

            _CatalogShoppingPersonBasicDetails.TimeOfBirth = CatalogShoppingPersonBasicDetails.TimeOfBirth;
            DateTime DateOfBirthDateOnly = Convert.ToDateTime(_CatalogShoppingPersonBasicDetails.DateOfBirth);
 
            DateTime dtDOB;
            // The date part and the new time text are joined and parsed with the current culture;
            // for example a birth date with "5:30 PM" yields that date at 17:30. If the joined
            // text does not parse, TryParse leaves dtDOB at DateTime.MinValue and that value is
            // stored.
            DateTime.TryParse((DateOfBirthDateOnly.ToShortDateString() + " " + CatalogShoppingPersonBasicDetails.TimeOfBirth), out dtDOB);
            _CatalogShoppingPersonBasicDetails.DateOfBirth = dtDOB;


            if (string.IsNullOrEmpty(_CatalogShoppingPersonBasicDetails.PlaceOfBirth))
            {
                strErrorMessage = "Please enter Place of Birth.";
                return false;
            }

            // "-1" is the value set for new entries; "-1", "-2" and an empty id are all rejected.
            if (_CatalogShoppingPersonBasicDetails.CountryId == "-1" | _CatalogShoppingPersonBasicDetails.CountryId == "-2" | string.IsNullOrEmpty(_CatalogShoppingPersonBasicDetails.CountryId))
            {
                strErrorMessage = "Please select the Country of Birth.";
                return false;
            }
            #endregion


            // When RequestPujaDate is set, any typed puja date is cleared so none is saved.
            if (IsServicePuja == true && CatalogShoppingPersonBasicDetails.RequestPujaDate == true)
            {
                _CatalogShoppingPersonBasicDetails.DateOfPujaStr = null;
                _CatalogShoppingPersonBasicDetails.DateOfPuja = null;
                CatalogShoppingPersonBasicDetails.DateOfPujaStr = "";
                CatalogShoppingPersonBasicDetails.DateOfPuja = null;
            }
            #region 
            if (IsServicePuja == true && CatalogShoppingPersonBasicDetails.RequestPujaDate == false)
            {
                // Leaving all three puja parts empty is treated as requesting a date: the text is
                // cleared and RequestPujaDate switched to true, so the check below is skipped. A
                // partly filled date, such as only day "12", leaves "12//", which fails
                // IsDateValid.
                if (string.IsNullOrEmpty(DDPuja) && string.IsNullOrEmpty(MMPuja) && string.IsNullOrEmpty(YYYYPuja))
                {
                    _CatalogShoppingPersonBasicDetails.DateOfPujaStr = null;
                    CatalogShoppingPersonBasicDetails.DateOfPujaStr = null;
                    CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                }

                if (!string.IsNullOrEmpty(_CatalogShoppingPersonBasicDetails.DateOfPujaStr))
                {
                    outDate = null;
                    if (!IsDateValid(_CatalogShoppingPersonBasicDetails.DateOfPujaStr, ref outDate))
                    {
                        strErrorMessage = "Please enter valid Date of Puja (DD MM YYYY).";
                        return false;
                    }

                    // Unlike the birth date, the year length is checked after parsing here; either
                    // way a year that is not four characters long is rejected.
                    if (YYYYPuja.Length < 4 || YYYYPuja.Length > 4)
                    {
                        strErrorMessage = "Please enter valid Date of Puja (DD MM YYYY)";
                        return false;
                    }

                    _CatalogShoppingPersonBasicDetails.DateOfPuja = Convert.ToDateTime(outDate);


                    // Compares calendar days only, so a puja on the nearest date itself passes; an
                    // earlier date is rejected with the nearest date written as "MMM d, yyyy" in
                    // the current culture.
                    if (NearestPujaDate != null)
                    {
                        if (Convert.ToDateTime(_CatalogShoppingPersonBasicDetails.DateOfPuja).Date < Convert.ToDateTime(NearestPujaDate).Date)
                        {
                            DateTime t = NearestPujaDate.Value;
                            string date = t.ToString("MMM d, yyyy");
                            strErrorMessage = "Date of Puja should be min " + date + " or more.";
                            return false;
                        }
                    }
                }
            }
            #endregion

            return true;
        }


        /// <summary>
        /// Accepts "D/M/YYYY" text with one- or two-digit day and month, pads single digits with a
        /// zero and rearranges to month/day/year for an exact invariant parse, so impossible dates
        /// such as day 31 in month 2 fail. Example: "5/3/YYYY" becomes "03/05/YYYY 00:00:00", the
        /// fifth day of the third month. On success outdate gets the date at midnight as
        /// current-culture text.
        /// </summary>
        static bool IsDateValid(string dtDDsMMsYYYY, ref String outdate)
        {
            string inputDate = dtDDsMMsYYYY;
            if (System.String.IsNullOrEmpty(inputDate.Trim()))
                return false;


            String dt = null;
            dt = inputDate.Trim();

            String[] strvalue = dt.Split('/');
            if (strvalue.Length != 3)
            {
                return false;//wrong date format ,expected DD/MM/YYYY
            }


            string strDay = strvalue[0];
            if (strDay.Length == 1)
            {
                strDay = "0" + strDay;
            }


            string strMonth = strvalue[1];
            if (strMonth.Length == 1)
            {
                strMonth = "0" + strMonth;
            }


            string strYear = strvalue[2];

            string dateStr = strMonth + "/" + strDay + "/" + strYear + " 00:00:00";
            DateTime DateValue;

            if (DateTime.TryParseExact(dateStr, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateValue))
            {
                DateTime dtDate = DateValue;
                outdate = Convert.ToString(dtDate);
                return true;
            }
            return false; //wrong date format 

        }





        /// <summary>
        /// Accepts anything TimeSpan.TryParse accepts, such as "5:30" or "17:45"; the parsed value
        /// is discarded.
        /// </summary>
        public bool IsValidTimeFormat(string input)
        {
            return TimeSpan.TryParse(input, out TimeSpan dt);
        }

        /// <summary>
        /// DateTime.TryParse with the current culture overwrites dt; a time-only text such as "5:30
        /// PM" yields today's date at 17:30, and on failure dt becomes DateTime.MinValue.
        /// </summary>
        public bool IsValidTime(string inputAMPM, ref DateTime dt)
        {
            return DateTime.TryParse(inputAMPM, out dt);
        }





        /// <summary>
        /// Finds the navigation stack either from a CRMNavigationPage main page or from the Detail
        /// of a RootPage main page, then pushes the transaction page for the new cart item without
        /// animation. The main page has to be one of these two shapes for the lookup to find a
        /// stack.
        /// </summary>
        private async void RedirectToTransDetailsPage(obShoppingCart _shoppingCartItem)
        {
            var masterDetailPage = Application.Current.MainPage as CRMNavigationPage;

            if (masterDetailPage == null)
                masterDetailPage = (Application.Current.MainPage as RootPage).Detail as CRMNavigationPage;

            var navigation = masterDetailPage.Navigation;



            await navigation.PushAsync(new TransDetailsPage()
            {
                BindingContext = new TransDetailsViewModel(navigation, null, _shoppingCartItem)
            }, false);
        }


        /// <summary>
        /// Same navigation lookup, then pushes a reading-details page bound to the cart item with
        /// no order item and a true flag, without animation.
        /// </summary>
        private async Task RedirectToReadingDetails(obShoppingCart _OrderItem, obShoppingCart _CartItem)
        {
            var masterDetailPage = Application.Current.MainPage as CRMNavigationPage;

            if (masterDetailPage == null)
                masterDetailPage = (Application.Current.MainPage as RootPage).Detail as CRMNavigationPage;

            var navigation = masterDetailPage.Navigation;

            await navigation.PushAsync(new OrderReadingDetailsPage()
            {
                BindingContext = new OrderReadingDetailsViewModel(navigation, _OrderItem, _CartItem, true)
            }, false);
        }


        Command showMessageFormCommand;
        public Command ShowMessageFormCommand
        {
            get
            {
                return showMessageFormCommand ?? (showMessageFormCommand = new Command(ExecuteShowMessageFormCommand));
            }
        }

        /// <summary>
        /// Parameter "1" shows the message step and "2" the details step; other values change
        /// nothing, and a null parameter throws in ToString and is swallowed by the catch.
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
                var msg = ex.Message.ToString();
            }
            finally
            {
                ShowMessageFormCommand.ChangeCanExecute();
            }
        }

    }



}

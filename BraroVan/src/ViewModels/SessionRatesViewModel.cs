/*
 * Shows and edits an expert's own session pricing: a per-session charge with its duration, and a
 * per-minute charge. The constructor seeds CatalogExpert with the signed-in member's id and starts
 * a load through IDataService. CatalogExpert keeps durations in seconds, while the entry fields
 * work in minutes. The edit, cancel and save commands each take "CCPC" or "CCPM" to pick a
 * section. They copy the current values into the string fields CCPCNew, CCTNew and CCPMNew,
 * validate them, send them, and write back only what the service confirms. All of these share the
 * inherited IsBusy flag, so only one operation runs at a time.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Experts;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class SessionRatesViewModel : BaseViewModel
    {
        string pageTitle;
        /// <summary>
        /// Name is stored in the field pageTitle and is separate from Title; the constructor sets
        /// Title only.
        /// </summary>
        public string Name
        {
            get => pageTitle;
            set
            {
                pageTitle = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Hides the base Title and returns "Expert" when the base value is null. Code that reaches
        /// Title through the base type sees the raw base value, without the fallback.
        /// </summary>
        public new string Title
        {
            get => base.Title ?? "Expert";
            set => base.Title = value;
        }

        readonly IDataService _DataService;
        /// <summary>
        /// After an edit command, at most one of the two edit flags is true, so only one section is
        /// editable at a time.
        /// </summary>
        public bool isCCPMInEditMode;
        public bool IsCCPMInEditMode
        {
            get => isCCPMInEditMode;
            set
            {
                isCCPMInEditMode = value;
                OnPropertyChanged(nameof(IsCCPMInEditMode));
            }
        }

        public bool isCCPCInEditMode;
        public bool IsCCPCInEditMode
        {
            get => isCCPCInEditMode;
            set
            {
                isCCPCInEditMode = value;
                OnPropertyChanged(nameof(IsCCPCInEditMode));
            }
        }

        /// <summary>
        /// Holds the confirmed rates that are displayed. Edits go into the *New strings and reach
        /// this object only after the service accepts a save.
        /// </summary>
        public Expert catalogExpert;
        public Expert CatalogExpert
        {
            get => catalogExpert;
            set
            {
                catalogExpert = value;
                OnPropertyChanged(nameof(CatalogExpert));
            }
        }

        string cCPCNew;
        public string CCPCNew
        {
            get => cCPCNew;
            set
            {
                cCPCNew = value;
                OnPropertyChanged(nameof(CCPCNew));
            }
        }

        string cCPMNew;
        public string CCPMNew
        {
            get => cCPMNew;
            set
            {
                cCPMNew = value;
                OnPropertyChanged(nameof(CCPMNew));
            }
        }

        /// <summary>
        /// Duration text in minutes, as the user types it; save converts it to seconds.
        /// </summary>
        string cCTNew;
        public string CCTNew
        {
            get => cCTNew;
            set
            {
                cCTNew = value;
                OnPropertyChanged(nameof(CCTNew));
            }
        }

        /// <summary>
        /// The session duration in minutes, derived from CatalogExpert.CCT in seconds. For example,
        /// a CCT of 1800 gives 30.
        /// </summary>
        short cCTMin;
        public short CCTMin
        {
            get => cCTMin;
            set
            {
                cCTMin = value;
                OnPropertyChanged(nameof(CCTMin));
            }
        }

        string primaryCurrencyDisplay;
        public string PrimaryCurrencyDisplay
        {
            get => primaryCurrencyDisplay;
            set
            {
                primaryCurrencyDisplay = value;
                OnPropertyChanged(nameof(PrimaryCurrencyDisplay));
            }
        }

        /// <summary>
        /// Each field has a long and a short error text. Validation sets both or clears both
        /// together.
        /// </summary>
        string cCPCError;
        public string CCPCError
        {
            get => cCPCError;
            set
            {
                cCPCError = value;
                OnPropertyChanged(nameof(CCPCError));
            }
        }

        string cCPCErrorShort;
        public string CCPCErrorShort
        {
            get => cCPCErrorShort;
            set
            {
                cCPCErrorShort = value;
                OnPropertyChanged(nameof(CCPCErrorShort));
            }
        }

        string cCTMinError;
        public string CCTMinError
        {
            get => cCTMinError;
            set
            {
                cCTMinError = value;
                OnPropertyChanged(nameof(CCTMinError));
            }
        }

        string cCTMinErrorShort;
        public string CCTMinErrorShort
        {
            get => cCTMinErrorShort;
            set
            {
                cCTMinErrorShort = value;
                OnPropertyChanged(nameof(CCTMinErrorShort));
            }
        }

        string cCPMError;
        public string CCPMError
        {
            get => cCPMError;
            set
            {
                cCPMError = value;
                OnPropertyChanged(nameof(CCPMError));
            }
        }

        string cCPMErrorShort;
        public string CCPMErrorShort
        {
            get => cCPMErrorShort;
            set
            {
                cCPMErrorShort = value;
                OnPropertyChanged(nameof(CCPMErrorShort));
            }
        }

        /// <summary>
        /// The order matters here. InitializeVariables resets the flags and minutes, CatalogExpert
        /// gets the member id that the load compares against, and the data service is created
        /// before the load uses it. App.member must already be set. The load is async void, so the
        /// constructor returns before any rates arrive.
        /// </summary>
        public SessionRatesViewModel() : base(null, null)
        {
            Title = "Expert Session Rates";

            InitializeVariables();

            CatalogExpert = new Expert();
            CatalogExpert.UserId = App.member.Id;
            _DataService = new DataService();
            ExecuteGetSessionRatesCommand();
        }

        public EventAggregator eventAggregator;

        void InitializeVariables()
        {
            IsCCPMInEditMode = false;
            IsCCPCInEditMode = false;
            CCTMin = 0;
        }

        /// <summary>
        /// Loads the stored rates once and copies them into CatalogExpert. A second call while busy
        /// returns without doing anything.
        /// </summary>
        async void ExecuteGetSessionRatesCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            bool loadFailed = false;

            try
            {
                var expert = await _DataService.GetExpertSessionRates(CatalogExpert.UserId, App.member.AccessToken);
                // The result is applied only when it is for the same user. A mismatched id leaves
                // CatalogExpert unchanged, and no error is shown.
                if (expert.UserId == CatalogExpert.UserId)
                {
                    CatalogExpert.PrimaryCurrency = expert.PrimaryCurrency;
                    // "INR" shows as "Rs" and "USD" as "$". Any other currency code leaves
                    // PrimaryCurrencyDisplay at its previous value.
                    if (CatalogExpert.PrimaryCurrency == "INR")
                        PrimaryCurrencyDisplay = "Rs";
                    else if (CatalogExpert.PrimaryCurrency == "USD")
                        PrimaryCurrencyDisplay = "$";

                    CatalogExpert.CCPC = expert.CCPC;
                    CatalogExpert.CCT = expert.CCT;
                    // A CCT of zero or less leaves CCTMin unchanged, which after construction is
                    // the 0 set by InitializeVariables.
                    if (CatalogExpert.CCT > 0)
                        CCTMin = System.Convert.ToInt16(CatalogExpert.CCT / 60);
                    CatalogExpert.CCPM = expert.CCPM;
                    OnPropertyChanged(nameof(CatalogExpert));
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here, including a null result, and leaves the displayed rates
                // as they were; the user is told that the rates could not be loaded.
                ex.Message.ToString();
                loadFailed = true;
            }
            finally
            {

            }
            // IsBusy is cleared before the alert is raised. The alert call is not awaited, so the
            // method ends while the dialog is still open.
            IsBusy = false;
            if (loadFailed && Application.Current?.MainPage != null)
                Application.Current.MainPage.DisplayAlert("Error", "Could not load session rates.", "OK");
        }


        #region Commands
        Command initiateEditCommand;
        public Command InitiateEditCommand => initiateEditCommand ?? (initiateEditCommand = new Command<object>(ExecuteInitiateEditCommand));

        /// <summary>
        /// Opens one section for editing and seeds its text fields from the confirmed values. A
        /// parameter other than "CCPC" or "CCPM" changes nothing.
        /// </summary>
        async void ExecuteInitiateEditCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            InitiateEditCommand.ChangeCanExecute();

            try
            {
                if (parameter.ToString() == "CCPC")
                {
                    IsCCPCInEditMode = true;
                    IsCCPMInEditMode = false;
                    CCPCNew = System.Convert.ToString(CatalogExpert.CCPC);
                    // The duration field is seeded from CCTMin in minutes, not from CCT in
                    // seconds. For example, a stored CCT of 2700 shows as "45".
                    CCTNew = System.Convert.ToString(CCTMin);
                }
                else if (parameter.ToString() == "CCPM")
                {
                    IsCCPCInEditMode = false;
                    IsCCPMInEditMode = true;
                    CCPMNew = System.Convert.ToString(CatalogExpert.CCPM);
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {

            }
            IsBusy = false;
            initiateEditCommand.ChangeCanExecute();
        }


        Command initiateCancelCommand;
        public Command InitiateCancelCommand => initiateCancelCommand ?? (initiateCancelCommand = new Command<object>(ExecuteInitiateCancelCommand));
        /// <summary>
        /// Closes the chosen section and clears its long error texts. The typed values stay in the
        /// *New fields, but the next edit overwrites them from CatalogExpert.
        /// </summary>
        async void ExecuteInitiateCancelCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            InitiateCancelCommand.ChangeCanExecute();

            try
            {
                if (parameter.ToString() == "CCPC")
                {
                    IsCCPCInEditMode = false;
                    CCPCError = "";
                    CCTMinError = "";
                }
                else if (parameter.ToString() == "CCPM")
                {
                    IsCCPMInEditMode = false;
                    CCPMError = "";
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {

            }
            IsBusy = false;
            InitiateCancelCommand.ChangeCanExecute();
        }

        Command initiateSaveCommand;
        public Command InitiateSaveCommand => initiateSaveCommand ?? (initiateSaveCommand = new Command<object>(ExecuteInitiateSaveCommand));

        /// <summary>
        /// Validates and sends one section. CatalogExpert changes only when the service returns a
        /// result for the same user. On a validation failure the section stays in edit mode with
        /// its error texts set, and nothing is sent.
        /// </summary>
        async void ExecuteInitiateSaveCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            InitiateSaveCommand.ChangeCanExecute();
            bool saveFailed = false;

            try
            {
                // The request carries only the member id and the edited section's fields. The
                // untouched section's values are not sent.
                Expert expert = new Expert();
                expert.UserId = App.member.Id;

                if (parameter.ToString() == "CCPC")
                {
                    if (IsCCPCDataValid())
                    {
                        expert.CCPC = System.Convert.ToDecimal(CCPCNew);
                        // Minutes become seconds here, so "45" is sent as a CCT of 2700.
                        // Validation has already limited the value to 600–7200 seconds, which fits
                        // in a short.
                        expert.CCT = System.Convert.ToInt16(System.Convert.ToInt16(CCTNew) * 60);

                        var rslt = await _DataService.UpdateExpertSessionRateCCPC(expert);

                        // A null result throws on this id check and is reported through
                        // saveFailed. A result for another user leaves the section open with no
                        // message.
                        if (rslt.UserId == expert.UserId)
                        {

                            CatalogExpert.CCT = expert.CCT;
                            CatalogExpert.CCPC = expert.CCPC;
                            // CCTMin is recomputed from the stored seconds, so the display shows
                            // what was saved. For example, 2700 becomes 45.
                            CCTMin = System.Convert.ToInt16(CatalogExpert.CCT / 60);
                            OnPropertyChanged(nameof(CatalogExpert));

                            IsCCPCInEditMode = false;
                            IsCCPMInEditMode = false;
                        }
                    }
                }
                else if (parameter.ToString() == "CCPM")
                {
                    if (IsCCPMValid())
                    {
                        expert.CCPM = System.Convert.ToDecimal(CCPMNew);

                        var rslt = await _DataService.UpdateExpertSessionRateCCPM(expert);

                        if (rslt.UserId == expert.UserId)
                        {
                            CatalogExpert.CCPM = expert.CCPM;
                            OnPropertyChanged(nameof(CatalogExpert));

                            IsCCPCInEditMode = false;
                            IsCCPMInEditMode = false;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // This catch is reached both by text that is not a number (from the conversions in
                // validation or here) and by failures in the service call.
                saveFailed = true;
            }
            finally
            {

            }
            IsBusy = false;
            InitiateSaveCommand.ChangeCanExecute();
            if (saveFailed && Application.Current?.MainPage != null)
                Application.Current.MainPage.DisplayAlert("Error", "Could not save. Check the values and try again.", "OK");
        }
        #endregion

        #region Auxiliary
        /// <summary>
        /// Validation stops at the first failure, so when the price fails, the duration errors keep
        /// their previous text. A null CCPCNew or CCTNew converts to 0. Text that is not a number
        /// throws out to the save command's catch.
        /// </summary>
        bool IsCCPCDataValid()
        {
            // The minimum is inclusive: "50" passes, while "49.99" fails and sets both price error
            // texts.
            if (System.Convert.ToDecimal(CCPCNew) < 50)
            {
                CCPCError = "Charges per session should be minimum Rs 50.";
                CCPCErrorShort = "Minimum Rs 50.";
                return false;
            }
            else
            {
                CCPCError = "";
                CCPCErrorShort = "";
            }

            // The duration is checked in seconds as a 64-bit value, so very large minute counts
            // are rejected here before save narrows them to a short. For example, "1000" gives
            // 60000, which is above 7200 and fails. "120" gives exactly 7200 and passes, and "5"
            // gives 300, which is below 600 and fails.
            if (System.Convert.ToInt64(System.Convert.ToInt64(CCTNew) * 60) > 7200)
            {
                CCTMinError = "Duration per session can not be more than 120 minutes.";
                CCTMinErrorShort = "Maximum 120 minutes.";
                return false;
            }
            else if (System.Convert.ToInt64(System.Convert.ToInt64(CCTNew) * 60) < 600)
            {
                CCTMinError = "Duration per session can not be less than 10 minutes.";
                CCTMinErrorShort = "Minimum 10 minutes.";
                return false;
            }
            else
            {
                CCTMinError = "";
                CCTMinErrorShort = "";
            }
            return true;
        }

        bool IsCCPMValid()
        {
            // The per-minute minimum is inclusive: "20" passes, while "19.5" fails and sets both
            // error texts.
            if (System.Convert.ToDecimal(CCPMNew) < 20)
            {
                CCPMError = "Charges per minute should be minimum Rs 20.";
                CCPMErrorShort = "Minimum Rs 20";
                return false;
            }
            else
            {
                CCPMError = "";
                CCPMErrorShort = "";
            }

            return true;
        }
        #endregion

    }
}

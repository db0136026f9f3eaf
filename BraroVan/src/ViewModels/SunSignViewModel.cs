/*
 * Shows one sun sign's horoscope and lets the user switch among daily, weekly, monthly and yearly
 * forecasts. The constructor either loads the full list of signs through LoadSunSignsCommand,
 * whose finally step then requests the daily forecast, or takes a supplied list and requests that
 * forecast at once. ShowForecastCommand fetches the forecast for SelectedSunSign's id and the
 * chosen type, replaces SelectedSunSign with the result, formats ForecastDateHeading and rebuilds
 * Title. IsBusy is shared by both commands, and each returns immediately while it is set, so their
 * order matters.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class SunSignViewModel : BaseViewModel
    {
        #region Variables

        public string Name => "SunSign";

        ObservableCollection<obSunSign> sunSigns;
        bool isLoadingSunSigns;
        bool isDailyForecastSelected;
        bool isWeeklyForecastSelected;
        bool isMonthlyForecastSelected;
        bool isYearlyForecastSelected;
        private obSunSign selectedSunSign;
        private string forecastDateHeading;

        private readonly IDataService _DataService;

        public EventAggregator eventAggregator;
        public Action CreateSunSignsUI;
        public Action ScrollToSelectedElementInScrollView;
        #endregion

        #region Constructors
        public SunSignViewModel(INavigation navigation, obSunSign _sunsign, ObservableCollection<obSunSign> _sunSigns = null) : base()
        {
            Title = "My Horoscopes";

            SunSigns = new ObservableCollection<obSunSign>();
            IsDailyForecastSelected = false;
            IsWeeklyForecastSelected = false;
            IsMonthlyForecastSelected = false;
            IsYearlyForecastSelected = false;
            // A placeholder instance keeps SelectedSunSign non-null so the forecast type can be
            // set and the title built even when no sign is passed.
            SelectedSunSign = new obSunSign();

            _DataService = new DataService();
                        
            if (_sunsign != null)
            {
                SelectedSunSign = _sunsign;
                // The daily tab is marked only when a sign was supplied; otherwise the flags stay
                // false until ShowForecastCommand runs.
                IsDailyForecastSelected = true;
            }

            // Added fr New Design
            SelectedSunSign.SunSignForecastType = SunSignForecastType.Daily;
            // Without a supplied list, the load command fetches all signs and shows the daily
            // forecast afterwards; with a list, the daily forecast is requested directly.
            if (_sunSigns == null)
            {
                LoadSunSignsCommand.Execute(null);
            }
            else
            {
                SunSigns = _sunSigns;
                ShowForecastCommand.Execute("Daily");
            }



            // Runs before any forecast arrives, so the title uses the passed sign or the
            // placeholder; for SunSign "Leo" with the daily type it reads "Leo Daily Horoscope".
            SetTitle();
        }
        

        #endregion Constructors

        #region Properties
        public ObservableCollection<obSunSign> SunSigns
        {
            get { return sunSigns; }
            set { this.sunSigns = value; OnPropertyChanged("SunSigns"); }
        }
        public bool IsLoadingSunSigns
        {
            get { return isLoadingSunSigns; }
            set { this.isLoadingSunSigns = value; OnPropertyChanged("IsLoadingSunSigns"); }
        }

        public bool IsDailyForecastSelected
        {
            get { return isDailyForecastSelected; }
            set { this.isDailyForecastSelected = value; OnPropertyChanged("IsDailyForecastSelected"); }
        }
        public bool IsWeeklyForecastSelected
        {
            get { return isWeeklyForecastSelected; }
            set { this.isWeeklyForecastSelected = value; OnPropertyChanged("IsWeeklyForecastSelected"); }
        }
        public bool IsMonthlyForecastSelected
        {
            get { return isMonthlyForecastSelected; }
            set { this.isMonthlyForecastSelected = value; OnPropertyChanged("IsMonthlyForecastSelected"); }
        }
        public bool IsYearlyForecastSelected
        {
            get { return isYearlyForecastSelected; }
            set { this.isYearlyForecastSelected = value; OnPropertyChanged("IsYearlyForecastSelected"); }
        }
        public obSunSign SelectedSunSign
        {
            get { return selectedSunSign; }
            set
            {
                this.selectedSunSign = value;
                OnPropertyChanged("SelectedSunSign");
            }
        }
        public string ForecastDateHeading
        {
            get { return forecastDateHeading; }
            set
            {
                this.forecastDateHeading = value;
                OnPropertyChanged("ForecastDateHeading");
            }
        }

        #endregion Properties

        #region View Commands
        /// <summary>
        /// Builds Title from the sign name and the current forecast type; a type outside the four
        /// handled leaves Title unchanged. It has no awaits, so it completes synchronously.
        /// </summary>
        public async void SetTitle()
        {
            if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Daily)
            {
                Title = SelectedSunSign.SunSign + " Daily Horoscope";
            }
            else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Weekly)
            {
                Title = SelectedSunSign.SunSign + " Weekly Horoscope";
            }
            else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Monthly)
            {
                Title = SelectedSunSign.SunSign + " Monthly Horoscope";
            }
            else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Yearly)
            {
                Title = SelectedSunSign.SunSign + " Yearly Horoscope";
            }
        }


        Command _LoadSunSignsCommand;

        /// <summary>
        /// Action ExecuteLoadSunSignsCommand for Command _LoadSunSignsCommand
        /// </summary>
        public Command LoadSunSignsCommand
        {
            get
            {
                return _LoadSunSignsCommand ??
                (_LoadSunSignsCommand = new Command(ExecuteLoadSunSignsCommand));
            }
        }
        /// <summary>
        /// Two guards apply: IsBusy covers either command running, and IsLoadingSunSigns covers
        /// this load alone.
        /// </summary>
        async void ExecuteLoadSunSignsCommand()
        {
            if (IsBusy)
                return;
            if (IsLoadingSunSigns)
                return;


            IsBusy = true;
            IsLoadingSunSigns = true;
            LoadSunSignsCommand.ChangeCanExecute();

            try
            {
                obSunSign obj = new obSunSign();
                obj.SunSignForecastType= SunSignForecastType.Daily;
                obj.ForecastDate = null;     // Added for fetching dates depending upon forecast type

                // Change the SunSign listing
                ObservableCollection<obSunSign> _SunSigns = new ObservableCollection<obSunSign>
                    (await
                    _DataService.ReadSunSignsAll(obj));

                // A null result from ReadSunSignsAll makes the collection constructor above throw
                // ArgumentNullException, which the catch absorbs; the finally block still runs.
                if (_SunSigns != null)
                {
                    SunSigns = _SunSigns;

                    //Send this list to the Main Menu with MessageCenter
                    if (SunSigns.Count==12)
                    {
                        MessagingCenter.Send<MessageCentreClass, ObservableCollection<obSunSign>>(
                           new MessageCentreClass(),
                           Convert.ToString(MessagingKeys.SunSignLoadAll),
                           SunSigns);
                    }



                }


            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                IsLoadingSunSigns = false;
                LoadSunSignsCommand.ChangeCanExecute();

                
                // IsBusy is cleared above first; otherwise ExecuteShowForecastCommand would see it
                // set and return without loading the daily forecast.
                ShowForecastCommand.Execute("Daily");
            }
        }


        Command showForecastCommand;
        /// <summary>
        /// A Command&lt;object&gt; so the tab can pass its label; the text Daily, Weekly, Monthly
        /// or Yearly selects the forecast type.
        /// </summary>
        public Command ShowForecastCommand => showForecastCommand ??
            (showForecastCommand = new Command<object>(ExecuteShowForecastCommand));

        async void ExecuteShowForecastCommand(object inobj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            string varFrmTmpMenu = inobj.ToString();

            ShowForecastCommand.ChangeCanExecute();
            // The current type is kept so the catch block can restore it and the tab flags if the
            // fetch throws.
            SunSignForecastType ty1 = SelectedSunSign.SunSignForecastType;


            try
            {
                // Text other than the four labels leaves the request's type at obSunSign's
                // default.
                obSunSign obj = new obSunSign();
                if (varFrmTmpMenu == "Daily")
                {
                    obj.SunSignForecastType = SunSignForecastType.Daily;
                    
                }
                else if (varFrmTmpMenu == "Weekly")
                {
                    obj.SunSignForecastType = SunSignForecastType.Weekly;
                }
                else if (varFrmTmpMenu == "Monthly")
                {
                    obj.SunSignForecastType = SunSignForecastType.Monthly;
                }
                else if (varFrmTmpMenu == "Yearly")
                {
                    obj.SunSignForecastType = SunSignForecastType.Yearly;

                }
                obj.ForecastDate = null;     // Added for fetching dates depending upon forecast type
                obj.Id = SelectedSunSign.Id;

                // The new type and tab flags are applied before the fetch. A fetch that returns no
                // usable forecast without throwing leaves them in place, while SelectedSunSign
                // keeps its earlier text and dates.
                SelectedSunSign.SunSignForecastType = obj.SunSignForecastType;

                SetIsSelectedForForecastType(SelectedSunSign.SunSignForecastType);
                
                
                obSunSign objss = 
                    await _DataService.ReadSunSignForecast(obj);
                // A forecast counts only with a positive id; Convert.ToByte throws
                // OverflowException for an id above 255 or below 0, sending control to the catch,
                // which restores the previous type.
                if ((objss != null) && (objss.Id != null) && System.Convert.ToByte(objss.Id) > 0)
                {
                    // At least one of ForecastDate, StartDate or EndDate must be present before
                    // the result replaces SelectedSunSign.
                    if ((objss.ForecastDate != null || (objss.StartDate != null || objss.EndDate != null)))
                    {
                        SelectedSunSign=objss;

                        if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Daily)
                        {
                            // Convert.ToDateTime turns a null date into DateTime.MinValue, so a
                            // daily result carrying only start or end dates shows that value. The
                            // pattern gives abbreviated weekday, two-digit day, abbreviated month
                            // and four-digit year.
                            ForecastDateHeading = Convert.ToDateTime(SelectedSunSign.ForecastDate).ToString("ddd, dd MMM yyyy");
                        }
                        else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Weekly)
                        {
                            // The week range joins two dates in MMM dd,yyyy form, with no space
                            // after the comma, using " - ".
                            ForecastDateHeading = Convert.ToDateTime(SelectedSunSign.StartDate).ToString("MMM dd,yyyy") + " - " + Convert.ToDateTime(SelectedSunSign.EndDate).ToString("MMM dd,yyyy");
                        }
                        else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Monthly)
                        {
                            ForecastDateHeading = Convert.ToDateTime(SelectedSunSign.ForecastDate).ToString("MMMM yyyy");
                        }
                        else if (SelectedSunSign.SunSignForecastType == SunSignForecastType.Yearly)
                        {
                            // The year follows the "Year -" prefix directly, with no space between
                            // them.
                            ForecastDateHeading = "Year -" + Convert.ToDateTime(SelectedSunSign.ForecastDate).ToString("yyyy");
                        }
                        SetTitle();



                    }

                }

                
                
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                SelectedSunSign.SunSignForecastType = ty1;
                SetIsSelectedForForecastType(ty1);
            }
            finally
            {
                ShowForecastCommand.ChangeCanExecute();
                IsBusy = false;
            }
        }


        /// <summary>
        /// Sets exactly one of the four tab flags for a known type and clears the others; any other
        /// value leaves all four as they were. It has no awaits, so it runs synchronously.
        /// </summary>
        async void SetIsSelectedForForecastType(SunSignForecastType ssft)
        {
            if (ssft == SunSignForecastType.Daily)
            {
                IsDailyForecastSelected = true;
                IsWeeklyForecastSelected = false;
                IsMonthlyForecastSelected = false;
                IsYearlyForecastSelected = false;

            }
            else if (ssft == SunSignForecastType.Weekly)
            {
                IsDailyForecastSelected = false;
                IsWeeklyForecastSelected = true;
                IsMonthlyForecastSelected = false;
                IsYearlyForecastSelected = false;

            }
            else if (ssft == SunSignForecastType.Monthly)
            {
                IsDailyForecastSelected = false;
                IsWeeklyForecastSelected = false;
                IsMonthlyForecastSelected = true;
                IsYearlyForecastSelected = false;

            }
            else if (ssft == SunSignForecastType.Yearly)
            {
                IsDailyForecastSelected = false;
                IsWeeklyForecastSelected = false;
                IsMonthlyForecastSelected = false;
                IsYearlyForecastSelected = true;

            }

        }

        #endregion
    }
}

/*
 * Backs the session rating page: it holds the obRating being filled in, records the star count
 * chosen on the rating bar, and submits it through DataService. RatingBarCommand converts the
 * bar's value into CatalogRating.Stars. SubmitRatingCommand sends that rating and raises
 * ClosePageEvent when the service reports success. ClickCommand only shows the current value in an
 * alert, and each command skips its work while another holds IsBusy.
 */
using System;
using BraroVan.Views.CustomControl;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Services;

namespace BraroVan.ViewModels
{
    public class RatingBarViewModel : BaseViewModel
    {
		public string Name => "Rating Bar";

        private string _selectedStar;
        public string SelectedStar
        {
            get { return _selectedStar; }
            set { _selectedStar = value; OnPropertyChanged("SelectedStar");  }
        }

        obRating catalogRating;
        public obRating CatalogRating
        {
            get { return catalogRating; }
            set { catalogRating = value; OnPropertyChanged("CatalogRating"); }
        }

        public BaseViewModel ParentViewModel;
        private readonly IDataService _DataService;
        public RatingBarViewModel(obRating _obRating, BaseViewModel _parentViewModel) : base()
        {
            Title = "Rate your session";
            _DataService = new DataService();
            
            // Both branches store the argument as given, so ParentViewModel is null exactly when
            // the caller passed null.
            if (_parentViewModel!=null)
            {
                ParentViewModel = _parentViewModel;
            }
            else
            {
                ParentViewModel = null;
            }
            // With a null rating, CatalogRating stays null; the star command then stops silently,
            // and submit shows its failure alert.
            if (_obRating != null)
            {
                CatalogRating = _obRating;
            }
        }

        #region -- Public events --
        public event Action ClosePageEvent;
        #endregion

        #region -- RatingBarCommand --
        Command ratingBarCommand;
        public Command RatingBarCommand => ratingBarCommand ?? (ratingBarCommand = new Command<object>(ExecuteRatingBarCommand));

        async void ExecuteRatingBarCommand(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            RatingBarCommand.ChangeCanExecute();

            try
            {
                // The value is parsed from its text form into a byte. For example, 4 or "4" gives
                // Stars 4 and SelectedStar "Selected Star is 4". Text that is not a whole number
                // from 0 to 255, or a null argument, throws, and the catch leaves the rating
                // unchanged.
                CatalogRating.Stars = Convert.ToByte(obj.ToString());
                SelectedStar = "Selected Star is " + obj?.ToString();
            }
            catch (Exception ex)
            {

                return;
            }
            finally
            {
                IsBusy = false;
                RatingBarCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region -- ClickCommand --

        Command clickCommand;
        public Command ClickCommand => clickCommand ?? (clickCommand = new Command<object>(ExecuteClickCommand));

        async void ExecuteClickCommand(object obj)
        {
            if (IsBusy)
                return; 
			
            IsBusy = true;
            ClickCommand.ChangeCanExecute();

            try
            {
                // The parameter must be the RatingBar control itself; anything else throws on this
                // cast, and the catch skips the alert.
                var tempRatingBar = (RatingBar)obj;
                await Application.Current.MainPage.DisplayAlert("Selected Value is", tempRatingBar.SelectedStarValue.ToString(), "OK");
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                ClickCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region -- subit rating Command --
        Command submitRatingCommand;
        public Command SubmitRatingCommand => submitRatingCommand ?? (submitRatingCommand = new Command<object>(ExecuteSubmitRatingCommand));

        async void ExecuteSubmitRatingCommand(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            SubmitRatingCommand.ChangeCanExecute();
            try
            {
                // An unrated submission is dropped without a message; returning here still runs
                // the finally block, so IsBusy is cleared.
                if (CatalogRating.Stars <= 0)
                    return;
                var response = await _DataService.AddRating(CatalogRating);
               // Only ReturnStatus.SuccS closes the page. Any other status leaves it open with no
               // message, so the user can submit again.
               if (response.ReturnStatus == ReturnStatus.SuccS)
                {
                    ClosePageEvent?.Invoke();
                }
            }
            catch (Exception ex)
            {
                // Only thrown exceptions reach this alert, not unsuccessful return statuses.
                await Application.Current.MainPage.DisplayAlert("Rating", "Your rating could not be saved. Please try again.", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
                SubmitRatingCommand.ChangeCanExecute();
            }
        }
        #endregion
    }

}

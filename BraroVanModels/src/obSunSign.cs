/*
 * Holds one sun sign's forecast text, type, date range and image for display, plus view state:
 * image size requests, a selection flag and a text color. Only those four view-state properties
 * raise PropertyChanged, so a bound view picks up selection, size and color changes but not later
 * edits to the forecast fields. ThumbnailImageUrl filters ImageUrl the same way Expert does.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace BraroVan.Models
{
    public class obSunSign : BaseModel, INotifyPropertyChanged

    {
        #region Public Events
        public obSunSign()
        {
            // The three strings start empty, the dates stay null and both size requests start at
            // 0.
            ImageUrl = SunSign = Forecast = string.Empty;
        }

        public string SunSign { get; set; }
        public SunSignForecastType SunSignForecastType { get; set; }
        public string Forecast { get; set; }
        public DateTime? ForecastDate { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ImageUrl { get; set; }

        private double imageWidthRequest;

        public double ImageWidthRequest
        {
            get => imageWidthRequest;
            set
            {
                imageWidthRequest = value;
                OnPropertyChanged(nameof(ImageWidthRequest));
            }
        }

        private double imageHeightRequest;

        public double ImageHeightRequest
        {
            get => imageHeightRequest;
            set
            {
                imageHeightRequest = value;
                OnPropertyChanged(nameof(ImageHeightRequest));
            }
        }


        private bool isSelected;

        /// <summary>
        /// Setting IsSelected does not touch SunSignTextColor, so callers change both to keep
        /// selection and color in step.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }


        private string sunSignTextColor;

        public string SunSignTextColor
        {
            get => sunSignTextColor;
            set
            {
                sunSignTextColor = value;
                OnPropertyChanged(nameof(SunSignTextColor));
            }
        }

        /// <summary>
        /// Null for a blank ImageUrl or one without a dot: "sun" gives null, and "sun.png" gives
        /// "sun.png".
        /// </summary>
        public string ThumbnailImageUrl
        {
            get
            {
                if (String.IsNullOrWhiteSpace(ImageUrl) || !ImageUrl.Contains("."))
                    return null;

                return ImageUrl;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Methods & Operators

        /// <summary>
        ///   Called when property has been changed.
        /// </summary>
        /// <param name="propertyName"> Name of the property. </param>
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged == null) return;
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion

    }
}

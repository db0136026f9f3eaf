/*
 * Country entry for lists and selection. It holds code, name and ISO values under short JSON keys.
 * It raises PropertyChanged when IsSelected is assigned, and it derives an image file name from
 * ISO.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class obCountry : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Sets IsRealItem to true, the same value its property initializer already gives.
        /// </summary>
        public obCountry()
        {
            this.IsRealItem = true;
        }
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("iso")]
        public string ISO { get; set; }

        [JsonProperty("isgpl")]
        public bool IsGPL { get; set; } = false;

        private bool isSelected;

        [JsonProperty("issel")]
        public bool IsSelected
        {
            get { return isSelected; }
            // Notifies on every assignment, including when the same value is set again, so a bound
            // selection list refreshes.
            set
            {
                isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        [JsonProperty("islitg")]
        public bool IsRealItem { get; set; } = true;

        /// <summary>
        /// With ISO "DE" this gives "DE.png"; a null ISO gives ".png".
        /// </summary>
        public string ImageNameInResources => this.ISO + ".png";

        /// <summary>
        /// Returns the same value as ImageNameInResources.
        /// </summary>
        public string ImageNameWExt
        {
            get
            {
                return this.ISO + ".png";
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;

            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

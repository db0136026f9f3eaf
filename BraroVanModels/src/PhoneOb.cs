/*
 * Holds a user's phone number with its country, verification flag and info text for JSON exchange
 * under short keys. PhoneNoWoC, IsVerified and CountryCode raise PropertyChanged on every set so
 * bound views refresh; the other properties do not. PhoneNo, CountryCode, ISO and IsGPL are marked
 * Obsolete but still carry JsonProperty keys, so they are still written and read.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace BraroVan.Models
{
    public class PhoneOb : BaseModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The four assigned strings start empty and Country starts as a new instance. Info and ISO
        /// stay null until set.
        /// </summary>
        public PhoneOb()
        {
            PhoneNo = UserId = PhoneNoWoC = CountryCode = string.Empty;
            Country = new obCountry();
        }

        [JsonProperty("uid")]
        public string UserId { get; set; }


        [JsonProperty("country")]
        public obCountry Country { get; set; }


        [JsonProperty("pnwoc")]
        public string PhoneNoWoC
        {
            get => phoneNoWoC;
            set
            {
                phoneNoWoC = value;
                OnPropertyChanged(nameof(PhoneNoWoC));
            }
        }


        /// <summary>
        /// The backing fields sit after their properties, and within this class each is read and
        /// written only through its property.
        /// </summary>
        private string phoneNoWoC;

        [JsonProperty("iv")]
        public bool IsVerified
        {
            get => isVerified;
            set
            {
                isVerified = value;
                OnPropertyChanged(nameof(IsVerified));
            }
        }

        [JsonProperty("inf")]
        public string Info { get; set; }


        [ObsoleteAttribute("This property will soon be deprecated. commented on 0312019")]
        [JsonProperty("pn")]
        public string PhoneNo { get; set; }

        private bool isVerified;

        [ObsoleteAttribute("This property will soon be deprecated. commented on 25032019")]
        [JsonProperty("cc")]
        public string CountryCode
        {
            get => countryCode;
            set
            {
                countryCode = value;
                OnPropertyChanged(nameof(CountryCode));
            }
        }

        private string countryCode;


        [ObsoleteAttribute("This property will soon be deprecated. commented on 25032019")]
        [JsonProperty("iso")]
        public string ISO { get; set; }


        [ObsoleteAttribute("This property will soon be deprecated. commented on 25032019")]
        [JsonProperty("isgpl")]
        public bool IsGPL { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///   Called when property has been changed.
        /// </summary>
        /// <param name="propertyName"> Name of the property. </param>
        public void OnPropertyChanged(string propertyName)
        {
            // With no handler attached, nothing is raised.
            if (PropertyChanged == null) return;
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/*
 * Holds one expert's profile, prices and availability for display, and derives visibility flags
 * for the chat, per-minute and email tabs from the price fields, ShowOnline, ShowChatButton and
 * ShowExpertsForCommMode. Prices come in three groups of six decimals, plain, INR and USD, plus
 * JsonIgnore'd "Final" copies that stay out of JSON and are not filled here. Only the three
 * tab-selection flags and ShowMessageButton raise PropertyChanged when set. Every other property
 * changes silently, including the computed ones, so a bound view sees new values only after one of
 * those four raises or the object is rebound.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BraroVan.Models
{
    public class Expert : BaseModel, INotifyPropertyChanged
    {
        #region Public Events
        /// <summary>
        /// Seven string properties start empty rather than null, so views and string checks can
        /// read them at once. EProfileId, ScreenNameForURL and the other strings not assigned here
        /// stay null. The tab object and both lists start non-null and empty.
        /// </summary>
        public Expert()
        {
            UserId = ScreenName = EmailAddress = UserType = BriefDescription = Degrees = ImageUrl
                = string.Empty;

            ExpertItemTab = new ExpertItemTab();
            OfferList = new List<obOffer>();
            ExpertSessionCharges = new List<obExpertSessionCharges>();
        }

        public string UserId { get; set; }
        public string EProfileId { get; set; }
        public string ScreenName { get; set; }
        public string ScreenNameForURL { get; set; }
        public string EmailAddress { get; set; }
        public string UserType { get; set; }
        public string BriefDescription { get; set; }
        public string Degrees { get; set; }
        public string Experience { get; set; }
        public string DetailedDescription { get; set; }
        public string Languages { get; set; }
        public string ImageUrl { get; set; }
        public string PrimaryCurrency { get; set; }
        public string ImageUrlLarge { get; set; }
        public string ImageUrlSmall { get; set; }
        
        /// <summary>
        /// These are the raw price values; IsCCPCAvailable, IsCCPMAvailable and IsCCPEAvailable
        /// test for a value above zero, so zero or a negative amount hides the matching option.
        /// </summary>
        public decimal CCPM { get; set; }
        public decimal CCPC { get; set; }
        public decimal CCPE { get; set; }
        public decimal CCPQ { get; set; }
        public decimal CCP3Q { get; set; }
        public decimal CCP5Q { get; set; }

        /// <summary>
        /// The INR and USD groups mirror the six plain fields one for one; nothing here converts
        /// between them or ties them to ExchangeRateUSDToINRSingle.
        /// </summary>
        public decimal CCPMINR { get; set; }
        public decimal CCPCINR { get; set; }
        public decimal CCPQINR { get; set; }
        public decimal CCP3QINR { get; set; }
        public decimal CCP5QINR { get; set; }
        public decimal CCPEINR { get; set; }

        public decimal CCPMUSD { get; set; }
        public decimal CCPCUSD { get; set; }
        public decimal CCPQUSD { get; set; }
        public decimal CCP3QUSD { get; set; }
        public decimal CCP5QUSD { get; set; }
        public decimal CCPEUSD { get; set; }


        /// <summary>
        /// Serialized under the key "esch"; the other serialized properties of this class carry no
        /// JsonProperty key.
        /// </summary>
        [JsonProperty("esch")]
        public List<obExpertSessionCharges> ExpertSessionCharges { get; set; }


        /// <summary>
        /// The six Final values are ignored by JSON in both directions, so they must be set after
        /// deserializing and are lost on a round trip.
        /// </summary>
        [JsonIgnoreAttribute]
        public decimal CCPMINRFinal { get; set; }

        [JsonIgnoreAttribute]
        public decimal CCPMUSDFinal { get; set; }

        [JsonIgnoreAttribute]
        public decimal CCPCINRFinal { get; set; }

        [JsonIgnoreAttribute]
        public decimal CCPCUSDFinal { get; set; }

        [JsonIgnoreAttribute]
        public decimal CCPEINRFinal { get; set; }

        [JsonIgnoreAttribute]
        public decimal CCPEUSDFinal { get; set; }

        public List<obOffer> OfferList { get; set; }
       
        public short CCT { get; set; }
        public short CCTMin { get; set; }
       
        public bool ShowOnline { get; set; }
        public DateTime LastPaidSessionUpdateOn { get; set; }
        public DateTime LastFreeSessionUpdateOn { get; set; }
        public DateTime? CurrentDate { get; set; }

        public bool OnlineStatusMessenger { get; set; }
        public DateTime? OnlineStatusMessengerOn { get; set; }


        public bool InSessionStatus { get; set; }
        public DateTime? InSessionStatusOn { get; set; }

        public bool IsAvailableForChat { get; set; }
        public bool IsAvailableForPhone { get; set; }
       
        public bool IsChatPipeOn { get; set; }
        public bool IsPhonePipeOn { get; set; }


        public decimal ExchangeRateUSDToINRSingle { get; set; }
        public decimal DollarLoad { get; set; }
        public bool OnlineStatusByFCM { get; set; }
        public DateTime? OnlineStatusByFCMValidUpto { get; set; }

       
        public bool IsCCPEOn { get; set; }

        public SessionCommMode ShowExpertsForCommMode { get; set; }
        public SessionChargeType ShowExpertsForChargeType { get; set; }
        public SessionPaidType ExpertSessionPaidType { get; set; }

        public bool ShowChatButton { get; set; }
        public bool ShowPhoneButton { get; set; }
        public bool ShowEmailButton { get; set; }
        
        public bool IsNotifyMeBtnVisible { get; set; }
        public string OnlineStatusDisplay { get; set; }
        public bool IsSeeAllVisible { get; set; }

        public PhoneServiceStatus PhoneServiceStatus { get; set; }

        public ExpertItemTab ExpertItemTab { get; set; }


        private bool isTabSessionSelected;
        /// <summary>
        /// Setting this raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public bool IsTabSessionSelected
        {
            get => isTabSessionSelected;
            set
            {
                isTabSessionSelected = value;
                OnPropertyChanged(nameof(IsTabSessionSelected));
            }
        }

        private bool isTabEmailSelected;
        public bool IsTabEmailSelected
        {
            get => isTabEmailSelected;
            set
            {
                isTabEmailSelected = value;
                OnPropertyChanged(nameof(IsTabEmailSelected));
            }
        }

        private bool isTabMinuteSelected;
        public bool IsTabMinuteSelected
        {
            get => isTabMinuteSelected;
            set
            {
                isTabMinuteSelected = value;
                OnPropertyChanged(nameof(IsTabMinuteSelected));
            }
        }

        /// <summary>
        /// Returns ImageUrl only when it is non-blank and contains a dot, otherwise null: "" or
        /// "photo" gives null, and "a.jpg" gives "a.jpg".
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

        /// <summary>
        /// True only for a strictly positive CCPC, so 0 gives false.
        /// </summary>
        public bool IsCCPCAvailable
        {
            get 
            {
                if (this.CCPC > 0)
                    return true;

                return false;
            }
        }

        public bool IsCCPMAvailable
        {
            get
            {
                if (this.CCPM > 0)
                    return true;

                return false;
            }
        }
        public bool IsCCPEAvailable
        {
            get
            {
                if (this.CCPE > 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True for Chat or Phone; None, Email and any other mode give false.
        /// </summary>
        public bool IsCommModeChatOrPhone
        {
            get
            {
                if (ShowExpertsForCommMode == SessionCommMode.Chat || ShowExpertsForCommMode == SessionCommMode.Phone)
                    return true;

                return false;
            }
        }

        public bool IsCommModePhoneOrEmail
        {
            get
            {
                if (ShowExpertsForCommMode == SessionCommMode.Phone || ShowExpertsForCommMode == SessionCommMode.Email)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// The checks run in order. Phone or Email hides the tab at once. Chat shows it whenever
        /// ShowChatButton is set, even with CCPC at 0. None needs both ShowChatButton and a CCPC
        /// above 0. The last branch is reached only for a mode other than those four, and like None
        /// it needs a positive CCPC and ShowChatButton. Example: mode Chat with the button on and
        /// CCPC 0 gives true, while mode None with the same values gives false.
        /// </summary>
        public bool IsTabCCPCVisible
        {
            get
            {
                if (ShowExpertsForCommMode == SessionCommMode.Phone || ShowExpertsForCommMode == SessionCommMode.Email)
                    return false;

                if (ShowExpertsForCommMode == SessionCommMode.Chat)
                {
                    if (this.ShowChatButton)
                        return true;

                    return false;
                }

                if (ShowExpertsForCommMode == SessionCommMode.None)
                {
                    if (this.ShowChatButton && this.CCPC > 0)
                        return true;

                    return false;
                }


                if (this.IsCCPCAvailable)
                {
                    if (this.ShowChatButton)
                        return true;

                    return false;
                }

                return false;
            }
        }
    

        /// <summary>
        /// Needs both ShowOnline and a positive CCPM; unlike the chat tab, it ignores the comm mode
        /// and the buttons.
        /// </summary>
        public bool IsTabCCPMVisible
        {
            get
            {
                if (ShowOnline && IsCCPMAvailable)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Depends on CCPE alone; IsCCPEOn is not consulted.
        /// </summary>
        public bool IsTabCCPEVisible
        {
            get
            {
                if (IsCCPEAvailable)
                    return true;

                return false;
            }
        }


        private bool showMessageButton;
        public bool ShowMessageButton
        {
            get => showMessageButton;
            set
            {
                showMessageButton = value;
                OnPropertyChanged(nameof(ShowMessageButton));
            }
        }

        /// <summary>
        /// Raised only by the notifying setters above and by direct calls to OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///   Called when property has been changed.
        /// </summary>
        /// <param name="propertyName"> Name of the property. </param>
        public void OnPropertyChanged(string propertyName)
        {
            // Returns when no handler is attached, so setting values before anything subscribes
            // raises nothing.
            if (this.PropertyChanged == null) return;
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

    }
}

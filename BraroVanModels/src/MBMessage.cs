/*
 * Models one mailbox message as received over JSON, with ids, names, images, offers and read
 * statuses for both parties, the initiator and the contact user. Most derived properties take the
 * viewer's side by comparing UserId with InitiatorUserId or ContactUserId, then pick that party's
 * read status, offer, name or image, or the other party's. MsgByUserId is compared the same way to
 * find the sender. Selection, date visibility and ReadStatusByMe1 raise PropertyChanged for
 * bindings, while the derived properties are recomputed on each read and raise nothing.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;


namespace BraroVan.Models
{
    public class MBMessage : BaseModel, INotifyPropertyChanged
    {
        public MBMessage()
        {
        }

        [JsonProperty("uid")]
        public string UserId { get; set; }

        [JsonProperty("mbid")]
        public string MailBoxId { get; set; }

        [JsonProperty("prid")]
        public string PostRequestId { get; set; }

        [JsonProperty("mbmid")]
        public string MailBoxMsgId { get; set; }

        [JsonProperty("mbfu")]
        public string InitiatorUserId { get; set; }

        [JsonProperty("mbtu")]
        public string ContactUserId { get; set; }

		[JsonProperty("mbisn")]
        public string MBInitiatorScreenName { get; set; }

        [JsonProperty("mbcsn")]
        public string MBContactScreenName { get; set; }

        [JsonProperty("mbifnm")]
        public string MBInitiatorFirstName { get; set; }

        [JsonProperty("mbilnm")]
        public string MBInitiatorLastName { get; set; }

        [JsonProperty("mbiius")]
        public string MBInitiatorImageURLSmall { get; set; }

        [JsonProperty("mbcius")]
        public string MBContactImageURLSmall { get; set; }

		[JsonProperty("mbipc")]
		public string MBInitiatorPrimaryCurrency { get; set; }

		[JsonProperty("mbcpc")]
		public string MBContactPrimaryCurrency { get; set; }

        [JsonProperty("mbiut")]
        public string MBInitiatorUserType { get; set; }

        [JsonProperty("mbcut")]
        public string MBContactUserType { get; set; }

        [JsonProperty("escd")]
        public string ExpSubCategoryId { get; set; }

        [JsonProperty("dl")]
        public DateTime? Deadline { get; set; }

		[JsonProperty("afnu")]
        public string AttachedFileNameUp { get; set; }

        [JsonProperty("afno")]
        public string AttachedFileNameOrg { get; set; }

        [JsonProperty("opsn")]
        public string OtherPersonScreenName { get; set; }

		[JsonProperty("oppc")]
		public string OtherPersonPrimaryCurrency { get; set; }

        [JsonProperty("opis")]
        public string OtherPersonImgURLSmall { get; set; }

        [JsonProperty("mby")]
        public string MsgByUserId { get; set; }

        /// <summary>
        /// Reference point for PostTimeDateOnly; being non-nullable, it reads as DateTime.MinValue
        /// when never set.
        /// </summary>
        [JsonProperty("cdt")]
        public DateTime CurrentDate { get; set; }

        [JsonProperty("pt")]
        public DateTime PostTime { get; set; }

        [JsonProperty("ofi")]
        public string OfferByInitiator { get; set; }

        [JsonProperty("ofu")]
        public string OfferByContactUser { get; set; }

		[JsonProperty("ofp")]
        public decimal? OfferPrice { get; set; }

		[JsonProperty("ofpi")]
		public decimal? OfferPriceINR { get; set; }

		[JsonProperty("ofpu")]
        public decimal? OfferPriceUSD { get; set; }

		[JsonProperty("ofpc")]
        public string OfferPriceCurrency { get; set; }

        [JsonProperty("xuis")]
        public decimal ExchangeRateUSDToINRSingle { get; set; }

        [JsonProperty("doll")]
        public decimal DollarLoad { get; set; }

        [JsonProperty("rsi")]
        public string ReadStatusByInitiator { get; set; }

        [JsonProperty("rsc")]
        public string ReadStatusByContactUser { get; set; }

        /// <summary>
        /// Unlike the computed ReadStatusByMe, this bool is stored, serialized under rsm1, and
        /// raises PropertyChanged when set.
        /// </summary>
        [JsonProperty("rsm1")]
        public bool ReadStatusByMe1
		{
			get
			{
				return readStatusByMe1;
			}
			set
			{
				readStatusByMe1 = value;
				OnPropertyChanged("ReadStatusByMe1");
			}
		}

        [JsonProperty("sub")]
        public string Subject { get; set; }

        [JsonProperty("spi")]
        public string SuggestedPriceByInitiator { get; set; }

        [JsonProperty("mbsid")]
        public string MBStatusId { get; set; }

		[JsonProperty("exh")]
        public bool IsExpertHired { get; set; }

		[JsonProperty("hby")]
        public string HiredBy { get; set; }

		[JsonProperty("msg")]
		public string Message { get; set; }

		[JsonProperty("imbm")]
		public string IsMsgByMe { get; set; }

		[JsonProperty("ismdx")]
		public string IsMoreDataExist { get; set; }

        [JsonProperty("mba")]
		public MailBoxAction? MailBoxAction { get; set; }

		[JsonProperty("msgiu")]
        public string MsgInitiatorUserId { get; set; }

        [JsonProperty("msgcu")]
        public string MsgContactUserId { get; set; }

        [JsonProperty("msgisn")]
		public string MsgInitiatorScreenName { get; set; }

        [JsonProperty("msgcsn")]
		public string MsgContactScreenName { get; set; }

		[JsonProperty("iprmsg")]
		public bool IsMsgPRMessage { get; set; }

		[Obsolete("Start using MBInitiatorPrimaryCurrency")]
		[JsonProperty("ipc")]
		public string InitiatorPrimaryCurrency { get; set; }


		public bool IsSelected
		{
			get
			{ 
				return isSelected; 
			}

			set
			{ 
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsDateVisible
		{
			get
			{ 
				return isDateVisible; 
			}

			set
			{ 
				isDateVisible = value;
				OnPropertyChanged("IsDateVisible");
			}
		}

		public bool IsOfferPriceMoreThanZero
		{
			get
			{
				// A null OfferPrice compares as false under lifted decimal comparison, so both
				// null and zero give false.
				if (this.OfferPrice > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string PostTimeDateOnly
		{
			get
			{
				// A post from the same year as CurrentDate gives the abbreviated month and a
				// two-digit day in the current culture; a post from another year gives month, day
				// and year joined by slashes, with no zero padding.
				if (CurrentDate.Year == PostTime.Year)
				{
					return PostTime.Date.ToString("MMM dd");
				}
				else
				{
					return Convert.ToString(PostTime.Month) + "/" + Convert.ToString(PostTime.Day) + "/" + Convert.ToString(PostTime.Year);
				}
			}
		}

		public string PostTimeTimeOnly
		{
			get
			{
				// Twelve-hour clock with no leading zero on the hour, followed by the culture's
				// AM/PM designator.
				return PostTime.ToString("h:mm tt");
			}
		}

		public string ThumbnailImageUrl
		{
			// Null unless the other person's small image URL is non-blank and contains a dot.
			get { return (string.IsNullOrWhiteSpace(OtherPersonImgURLSmall) || !OtherPersonImgURLSmall.Contains(".")) ? null : OtherPersonImgURLSmall; }
		}

		public string ReadStatusByMe
		{
			get
			{
				// Null when any of the three ids is null or empty, or when the viewer is neither
				// party; a party with no status yet reads as "0".
				if (string.IsNullOrEmpty(UserId))
				{
					return null;
				}
				else if (string.IsNullOrEmpty(InitiatorUserId))
				{
					return null;
				}
				else if (string.IsNullOrEmpty(ContactUserId))
				{
					return null;
				}
				else if (UserId == InitiatorUserId)
				{
                    //Since this was not assigned
                    if (string.IsNullOrWhiteSpace(ReadStatusByInitiator))
                    {
						return "0";
                    }
                    else
                    {
						return ReadStatusByInitiator;
                    }
				}
				else if (UserId == ContactUserId)
				{
					// Here only null or empty maps to "0", so a whitespace-only contact status is
					// returned as it is, unlike in the initiator branch.
					if (string.IsNullOrEmpty(ReadStatusByContactUser))
					{
                        return "0";
					}
					else
					{
						return ReadStatusByContactUser;
					}
				}
				else
				{
					return null;
				}
			}
		}

		public string OfferByMe
		{
			get
			{
				// String == compares ordinally and treats two nulls as equal, so with UserId and
				// InitiatorUserId both null this branch returns the initiator's offer.
				if (UserId == InitiatorUserId)
				{
					return OfferByInitiator;
				}
				else if (UserId == ContactUserId)
				{
					return OfferByContactUser;
				}
				else
				{
					return null;
				}
			}
		}

		public string OfferByOtherPerson
		{
			get
			{
				// Mirror of OfferByMe: returns the counterpart's offer, or null when the viewer is
				// neither party.
				if (UserId == InitiatorUserId)
				{
					return OfferByContactUser;
				}
				else if (UserId == ContactUserId)
				{
					return OfferByInitiator;
				}
				else
				{
					return null;
				}
			}
		}

		public bool VisibilityOfferByOtherPerson
		{
			get
			{
				// True only when the counterpart's offer string parses to a positive decimal; a
				// null or empty string gives false.
				if (UserId == InitiatorUserId)
				{
					if (string.IsNullOrEmpty(OfferByContactUser))
					{
						return false;
					}
					else
					{
						// Convert.ToDecimal parses with the current culture and throws
						// FormatException for text that is not a number, so a non-numeric offer
						// string makes this getter throw.
						if (Convert.ToDecimal(OfferByContactUser) > 0)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
				else if (UserId == ContactUserId)
				{
					if (string.IsNullOrEmpty(OfferByInitiator))
					{
						return false;
					}
					else
					{
						if (Convert.ToDecimal(OfferByInitiator) > 0)
						{
							return true;
						}
						else
						{
							return false;
						}
					}
				}
				else
				{
					return false;
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		bool readStatusByMe1;
		bool isSelected;
		bool isDateVisible;
		bool isOfferPriceMoreThanZero;

		public string MsgSenderScreenName
		{
			get
			{
				// Uses the Msg-prefixed screen names, while MsgSenderDisplayName uses the
				// MB-prefixed ones; a sender matching neither party gives an empty string.
				if (this.MsgByUserId == this.InitiatorUserId)
				{
					return this.MsgInitiatorScreenName;
				}
				else if (this.MsgByUserId == this.ContactUserId)
				{
					return this.MsgContactScreenName;
				}
				else
				{
					return "";
				}
			}
		}

		public string MsgSenderDisplayName
		{
			get
			{
				// When the initiator sent the message, this shows the first name, or else the last
				// name, followed by two dots; only when both are null or empty does it show the
				// initiator screen name. When the contact sent it, this shows the contact screen
				// name.
				if (this.MsgByUserId == this.InitiatorUserId)
				{
					string strMBInitiatorFirstName = "";
					if (this.MBInitiatorFirstName != null && this.MBInitiatorFirstName != "")
					{ 
						strMBInitiatorFirstName = this.MBInitiatorFirstName;
					}
					
					if(strMBInitiatorFirstName == "")
					{
						if (this.MBInitiatorLastName != null && this.MBInitiatorLastName != "")
						{
							strMBInitiatorFirstName = this.MBInitiatorLastName;
						}
					}

					// Example: a null first name and a last name L give "L..", while two empty
					// names fall through to the screen name with no dots added.
					if (strMBInitiatorFirstName != "")
					{
						strMBInitiatorFirstName = strMBInitiatorFirstName + "..";
					}

					if (strMBInitiatorFirstName == "")
					{ 
						strMBInitiatorFirstName = this.MBInitiatorScreenName;
					}

					return strMBInitiatorFirstName;
				}
				else if (this.MsgByUserId == this.ContactUserId)
				{
					return this.MBContactScreenName;
				}
				else 
				{
					return "";
				}
			}
		}

        public string OtherPersonDisplayName
		{ 
			get
			{ 
				// A viewer who is the initiator sees the contact's screen name. A viewer who is
				// the contact sees the initiator's first or last name with three dots, not the two
				// used by MsgSenderDisplayName.
				if (this.UserId == this.InitiatorUserId)
				{
                    return this.MBContactScreenName;
				}
				else if (this.UserId == this.ContactUserId)
				{
					//Show the first name, then the last name, and as final attempt the screen name
					if (this.MBInitiatorFirstName != null && this.MBInitiatorFirstName != "")
					{
						return this.MBInitiatorFirstName + "...";
					}
					else if (this.MBInitiatorLastName != null && this.MBInitiatorLastName != "")
					{
						return this.MBInitiatorLastName + "...";
					}
					else
					{
						return this.MBInitiatorScreenName;
					}
				}
				else 
				{
					return "";
				}
			}	
		}


		public bool IsMessageByMe
		{ 
			get
			{
				// Empty ids are rejected first, so a missing UserId and a missing MsgByUserId
				// never count as a match.
				if (this.UserId == null || this.UserId == "")
				{
					return false;
				}
				else if (this.MsgByUserId == null || this.MsgByUserId == "")
				{
					return false;
				}
				else if (this.MsgByUserId == this.UserId)
				{ 
					return true;	
				}
				else
				{ 
					return false;	
				}
			}
		}

		public string MsgWithYou
		{ 
			get
			{
				// Prefixes "You: " only when the viewer sent the message; every other case returns
				// Message unchanged, including a null Message.
				if (this.UserId == null || this.UserId == "")
				{
					return this.Message;
				}
				else if (this.MsgByUserId == null || this.MsgByUserId == "")
				{
					return this.Message;
				}
				else if (this.MsgByUserId == this.UserId)
				{
					return "You: " + this.Message;
				}
				else
				{
					return this.Message;
				}
			}
		}

		public string OtherPersonImageURLSmall
		{ 
			get
			{
				// With no viewer id, the initiator's image is used; a viewer who is neither party
				// gets an empty string rather than null.
				if (this.UserId == null || this.UserId == "")
				{
					return this.MBInitiatorImageURLSmall;
				}
				else if (this.UserId == this.InitiatorUserId)
				{
					return this.MBContactImageURLSmall;
				}
				else if (this.UserId == this.ContactUserId)
				{
					return this.MBInitiatorImageURLSmall;
				}
				else
				{
					return "";
				}
			}
		}
	}
}

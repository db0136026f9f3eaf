/*
 * Models a priced item with INR and USD prices, a quantity, and image, supplier and event fields,
 * several of them under short JSON keys. Only BriefDescription and Description raise
 * PropertyChanged when set, so bindings update live for those two alone; every other stored
 * property is a plain auto-property. The read-only properties below work out totals, price checks
 * and image fallbacks from the stored values each time they are read.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;

namespace BraroVan.Models
{
	//Introducing DeliveryTimeDays as part of Showing Broadcast Delivery Time
	//Introducing SupplierScreenNameForUrl as part of Allowing Brand Store support
	public class Item : BaseModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts both descriptions and the supplier screen name as empty strings rather than null,
        /// and Quantity at 1, so the totals equal the offer prices until a quantity is set.
        /// </summary>
        public Item()
        {
            // The chained assignment goes through the setters, so PropertyChanged is raised for
            // Description and then BriefDescription, though no handler can be attached yet.
            BriefDescription = Description = string.Empty;
            Name = ""; Quantity = 1;
			ScreenNameSupplier = "";
        }

        public string Name { get; set; }

		public string ExpertId { get; set; }

        public string ImageUrl { get; set; }

		[JsonProperty("impls")]
		public string ImagePathLS { get; set; }

		[JsonProperty("imfnls")]
        public string ImageFileNameLS { get; set; }

        public decimal PriceINR { get; set; }

        public decimal PriceUSD { get; set; }

        public decimal OfferPriceINR { get; set; }

        public decimal OfferPriceUSD { get; set; }

        public decimal ExchangeRateUSDToINRSingle { get; set; }

        public decimal DollarLoad { get; set; }

        public byte? InfoTypeId { get; set; }

        public decimal Weight { get; set; }

        public Int16 Quantity { get; set; }

        public ShoppingCartItemIdType? ItemIdType { get; set; }

        public string RefId { get; set; }

        public ShoppingCartRefIdType? RefIdType { get; set; }

		public byte DeliveryTimeDays { get; set; }

        public string ScreenNameSupplier { get; set; }

        public string SupplierScreenNameForUrl { get; set; }

        public string ImageUrlSupplier { get; set; }

        [JsonProperty("edt")]
        public DateTime? EventDate { get; set; }

        [JsonProperty("edtd")]
        public string EventDateDescription { get; set; }

        [JsonProperty("deli")]
        public string DeliveryInstructions { get; set; }

        [JsonProperty("nta")]
        public string Note1 { get; set; }
        [JsonProperty("ntb")]
        public string Note2 { get; set; }

        public string BriefDescription
		{
			get
			{ 
				return briefDescription;
			}

			set
			{ 
				briefDescription = value;
				OnPropertyChanged("BriefDescription");
			}	
		}

		public string Description
		{
			get
			{ 
				return description;
			}

			set
			{ 
				description = value;
				OnPropertyChanged("Description");
			}
		}


		/// <summary>
		/// Compares the INR prices only; USD prices that differ still give true when the INR pair
		/// matches.
		/// </summary>
		public bool IsOfferPriceSameAsPriceINR
		{ 
			get
			{
				if (this.PriceINR == this.OfferPriceINR)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public string ThumbnailImageUrl
		{
            // Null unless ImageUrl holds non-blank text containing a dot: "photo" gives null,
            // while "photo.png" is returned unchanged.
            get { return (string.IsNullOrWhiteSpace(ImageUrl) || !ImageUrl.Contains(".")) ? null : ImageUrl; }
		}

		public string ThumbnailImageUrlSupplier
		{
            get { return (string.IsNullOrWhiteSpace(ImageUrlSupplier) || !ImageUrlSupplier.Contains(".")) ? null : ImageUrlSupplier; }
		}

		/// <summary>
		/// Uses the offer price, not PriceINR: OfferPriceINR 250 and Quantity 3 give 750, and
		/// Quantity 0 gives 0.
		/// </summary>
		public decimal TotalPriceINR
		{ 
			get
			{ 
				return OfferPriceINR * (decimal)this.Quantity;	
			}
		}

		public decimal TotalPriceUSD
		{
			get
			{
				return OfferPriceUSD * (decimal)this.Quantity;		
			}
		}

		public string ThumbnailImageUrlItemOrSupplier
		{ 
			get
			{ 
				// Prefers the supplier image when it passes the same non-blank and dot test, then
				// falls back to the item image under that test, and returns null when neither
				// passes.
				if (string.IsNullOrWhiteSpace(ImageUrlSupplier) || !ImageUrlSupplier.Contains("."))
                    return (string.IsNullOrWhiteSpace(ImageUrl) || !ImageUrl.Contains(".")) ? null : ImageUrl;
                    else return ImageUrlSupplier;
			}
		}

		public bool IsQuantityMoreThanOne
		{ 
			get
			{
                if (Quantity > 1)
                    return true; else return false;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The null check skips raising the event when no handler is subscribed.
		/// </summary>
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		string briefDescription;
		string description;

	}
}

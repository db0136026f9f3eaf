/*
 * Models a priced service with a name, descriptions, an image and INR and USD prices; the locally
 * stored image fields use short JSON keys.
 */
using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class Service : BaseModel
	{
		public Service ()
		{
            // The text fields start as empty strings, not null; ImageUrl and the prices keep their
            // defaults.
            Name = BriefDescription = Description = string.Empty;
		}

		public string Name { get; set; }

        public string BriefDescription { get; set; }

		public string Description { get; set; }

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

        public byte InfoTypeId { get; set; }

		public string ThumbnailImageUrl
		{
            // Null unless ImageUrl is non-blank and contains a dot, the same test that Item
            // applies.
            get { return (string.IsNullOrWhiteSpace(ImageUrl) || !ImageUrl.Contains(".")) ? null : ImageUrl; }
		}
	}
}

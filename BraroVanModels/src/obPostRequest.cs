/*
 * Models a posted request and its mailbox thread as received over JSON, with initiator details,
 * subject, expiry, attachments and an allocated expert id. Several keys match MBMessage (prid,
 * mbid, sub, spi, afnu, afno, dl, cdt, msg, ismdx), but here the initiator id travels as iui
 * rather than mbfu.
 */
using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class obPostRequest : BaseModel
    {
        public obPostRequest()
        {
        }

        [JsonProperty("uid")]
        public string UserId { get; set; }

        [JsonProperty("prid")]
		public string PostRequestId { get; set; }

        [JsonProperty("mbid")]
        public string MailBoxId { get; set; }

        [JsonProperty("iui")]
        public string InitiatorUserId { get; set; }

        [JsonProperty("isn")]
        public string InitiatorScreenName { get; set; }

        [JsonProperty("iimg")]
        public string InitiatorImageUrl { get; set; }

        [JsonProperty("ifn")]
        public string InitiatorFirstName { get; set; }

        [JsonProperty("iln")]
        public string InitiatorLastName { get; set; }

        /// <summary>
        /// Non-nullable, so a missing cdt key leaves DateTime.MinValue.
        /// </summary>
        [JsonProperty("cdt")]
        public DateTime CurrentDate { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("scid")]
        public string SubCategoryId { get; set; }

        [JsonProperty("dl")]
        public DateTime? Deadline { get; set; }

        [JsonProperty("rxo")]
        public DateTime? RequestExpiresOn { get; set; }

		/// <summary>
		/// Expiry comes both as a nullable date and as a string amount with a string unit; nothing
		/// here converts one into the other.
		/// </summary>
		[JsonProperty("rxi")]
		public string RequestExpiryIn { get; set; }

		[JsonProperty("rxu")]
		public string RequestExpiryInUnit { get; set; }

        [JsonProperty("afnu")]
        public string AttachedFileNameUp { get; set; }

        [JsonProperty("afno")]
        public string AttachedFileNameOrg { get; set; }

        [JsonProperty("sub")]
        public string Subject { get; set; }

        [JsonProperty("spi")]
        public string SuggestedPriceByInitiator { get; set; }

        [JsonProperty("ismdx")]
        public string IsMoreDataExist { get; set; }

		[JsonProperty("irr")]
        public bool IsRequestReplied { get; set; }

        [JsonProperty("scm")]
        public SessionCommMode SessionCommMode { get; set; }

		[JsonProperty("aei")]
        public string AllocatedExpertId { get; set; }


		public bool IsRequestPostedByMe 
		{ 
			get 
			{ 
				// A null or empty UserId gives false even when InitiatorUserId is empty too, so
				// two missing ids never count as a match; otherwise the ordinal comparison
				// decides.
				if (this.UserId != null && this.UserId != "")
				{
					if (this.UserId == this.InitiatorUserId)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
		}
    }
}

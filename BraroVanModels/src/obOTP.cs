/*
 * Carries OTP data for a user: contact details, the delivery mode, the verification code and a
 * resend count, under short JSON keys.
 */
using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class obOTP : BaseModel
    {
        /// <summary>
        /// Starts the strings as empty, the mode as None and the resend count at 0, and creates a
        /// fresh PhoneOb so nested phone fields can be set without a null check; EmailAddress, Name
        /// and CountryCode stay null.
        /// </summary>
        public obOTP()
        {
            UserId = PhoneNo = VerificationCode = string.Empty;
            this.OTPCommMode = OTPCommMode.None;
            this.ResendCount = 0;
            this.PhoneOb = new PhoneOb();
        }

        [JsonProperty("uid")]
        public string UserId { get; set; }

		//Moved to a different location 25/03/2019
        [Obsolete("This property will soon be deprecated. commented on 25032019")]
        [JsonProperty("ccode")]
        public string CountryCode { get; set; }//When not verified

		//Moved to a different location 25/03/2019
		[Obsolete("This property will soon be deprecated. commented on 25032019")]
        [JsonProperty("phno")]
        public string PhoneNo { get; set; }//When not verified

        [JsonProperty("em")]
        public string EmailAddress { get; set; }

		[JsonProperty("nm")]
		public string Name {get;set;}

        [JsonProperty("ocm")]
        public OTPCommMode OTPCommMode { get; set; }

        [JsonProperty("vc")]
        public string VerificationCode { get; set; }

        [JsonProperty("rscn")]
        public int ResendCount { get; set; }

        [JsonProperty("pho")]
        public PhoneOb PhoneOb { get; set; }
    }
}

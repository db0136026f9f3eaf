/*
 * Holds a user account record that is exchanged as JSON, with each property written under a short
 * key through Newtonsoft attributes, so the JSON names differ from the C# names. The constructor
 * gives some fields safe starting values and leaves the rest null. ThumbnailImageUrl is derived
 * from ImageUrl, and Clone makes a shallow copy.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class Member : BaseModel
    {
        public Member()
        {
            // Only these six strings start empty; FirstName, LastName, AccessToken and the other
            // strings stay null, so code reading them must handle null.
            Password = ImageUrl = UserType = EmailAddress = ScreenName = UserGuid = string.Empty;
            // Phones starts as an empty list, so callers can add numbers without a null check.
            Phones = new List<PhoneOb>();
            EmailToVerifyId = 0;
            DateOfBirth = null;
        }
        [JsonProperty("ugui")]
        public string UserGuid { get; set; }
        [JsonProperty("sn")]
        public string ScreenName { get; set; }
        [JsonProperty("em")]
        public string EmailAddress { get; set; }
        [JsonProperty("isemv")]
        public bool IsEmailVerified { get; set; }
        [JsonProperty("emvid")]
        public long EmailToVerifyId { get; set; }
        [JsonProperty("ut")]
        public string UserType { get; set; }
        [JsonProperty("pw")]
        public string Password { get; set; }
        [JsonProperty("iu")]
        public string ImageUrl { get; set; }
        [JsonProperty("at")]
        public string AccessToken { get; set; }
        [JsonProperty("atid")]
        public long AccessTokenId { get; set; }
        [JsonProperty("fn")]
        public string FirstName { get; set; }
        [JsonProperty("ln")]
        public string LastName { get; set; }
        [JsonProperty("g")]
        public string Gender { get; set; }
        [JsonProperty("dob")]
        public DateTime? DateOfBirth { get; set; }
        [JsonProperty("se")]
        public SignUpError? SignUpError { get; set; }
        [JsonProperty("pcurr")]
        public string PrimaryCurrency { get; set; }
        [JsonProperty("supm")]
        public SignUpMode? SignUpMode { get; set; }
        [JsonProperty("ipa")]
        public string IPAddress { get; set; }
        [JsonProperty("suss")]
        public SignUpSocialSite? SignUpSocialSite { get; set; }
        [JsonProperty("fbuid")]
        public string FBUserId { get; set; }
        [JsonProperty("phones")]
        public List<PhoneOb> Phones { get; set; }
        /// <summary>
        /// PhoneNo and CountryCode remain alongside Phones; passing false to Obsolete makes their
        /// use a compiler warning rather than an error.
        /// </summary>
        [Obsolete("This property will soon be deprecated. commented on 25032019", false)]
        [JsonProperty("pn")]
        public string PhoneNo { get; set; }
        [Obsolete("This property will soon be deprecated. commented on 25032019", false)]
        [JsonProperty("cc")]
        public string CountryCode { get; set; }
        /// <summary>
        /// There is no JsonProperty attribute here, so Newtonsoft writes this read-only value under
        /// its own name and skips it when reading.
        /// </summary>
        public string ThumbnailImageUrl
        {
            get
            {
                // For example, "" or "photo" gives null, while "a.jpg" gives "a.jpg" unchanged; no
                // separate thumbnail address is built.
                if (string.IsNullOrWhiteSpace(ImageUrl) || !ImageUrl.Contains("."))
                {
                    return null;
                }

                return ImageUrl;
            }
        }

        public Member Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares the same Phones list
            // and changes to one list show in both.
            return (Member)this.MemberwiseClone();
        }
    }
}

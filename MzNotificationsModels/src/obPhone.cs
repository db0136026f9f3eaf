/*
 * Phone number with owning user id, country and verified flag. Newtonsoft.Json writes these under
 * the short keys uid, country, pnwoc and iv, so editing the attributes changes the JSON shape.
 */
using System;
using Newtonsoft.Json;

namespace MzNotificationsModels
{
    public class obPhone
    {
        public obPhone()
        {
            this.UserId = 0;
            this.Country = new obCountry();
            this.PhoneNoWoC = string.Empty;
        }

        [JsonProperty("uid")]
        public Int64 UserId { get; set; }

        [JsonProperty("country")]
        public obCountry Country { get; set; }

        [JsonProperty("pnwoc")]
        public string PhoneNoWoC { get; set; }

        [JsonProperty("iv")]
        public bool IsVerified { get; set; }
    }
}

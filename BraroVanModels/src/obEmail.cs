/*
 * Holds one email address and whether it is verified, serialized under the keys "em" and "iv"; a
 * new instance has an empty address and is unverified.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using MzNotificationsModels;

namespace BraroVan.Models
{
    public class obEmail :BaseModel
    {
        public obEmail()
        {
            EmailAddress = string.Empty;
            IsVerified = false;
        }


        [JsonProperty("em")]
        public string EmailAddress { get; set; }

        [JsonProperty("iv")]
        public bool IsVerified { get; set; }
    }
}

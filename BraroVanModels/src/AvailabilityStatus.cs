/*
 * Carries a user's chat and phone availability flags and times, an access token, a user id, a
 * change status and the next available times for chat, phone and report, all serialized by
 * Newtonsoft.Json under short keys such as "ac" and "iaco".
 */
using System;
using System.Runtime.CompilerServices;
using MzNotificationsModels;

using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class AvailabilityStatus : BaseModel
    {
        public AvailabilityStatus() { }

        [JsonProperty("ac")]
        public bool IsAvailableForChat { get; set; }


        [JsonProperty("ap")]
        public bool IsAvailableForPhone { get; set; }

        /// <summary>
        /// Nullable, so an absent time stays null; nothing here ties this value to the
        /// IsAvailableForChat flag.
        /// </summary>
        [JsonProperty("iaco")]
        public DateTime? IsAvailableForChatOn { get; set; }


        [JsonProperty("iapo")]
        public DateTime? IsAvailableForPhoneOn { get; set; }

        [JsonProperty("sf")]
        public AvailabilityStatusFor AvailabilityStatusFor { get; set; }

        [JsonProperty("at")]
        public string AccessToken { get; set; }


        [JsonProperty("u")]
        public long UserId { get; set; }


        [JsonProperty("s")]
        public ReturnStatusAvailabilityChange Status { get; set; }



        [JsonProperty("naco")]
        public DateTime? NextAvailableForChatOn { get; set; }

        [JsonProperty("napo")]
        public DateTime? NextAvailableForPhoneOn { get; set; }


        [JsonProperty("naro")]
        public DateTime? NextAvailableForReportOn { get; set; }


    }
}

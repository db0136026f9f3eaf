using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Registration counts exchanged with the server under short JSON names. The dates are
    /// nullable, so a missing date stays null instead of becoming DateTime.MinValue.
    /// </summary>
    public class obMemberRegistrations : BaseModel
    {
        /// <summary>
        /// The base constructor sets MessengerType to None. Every other member keeps its default.
        /// </summary>
        public obMemberRegistrations() : base()
        {

        }        

        /// <summary>
        /// Number of registrations
        /// </summary>
        [JsonProperty(PropertyName = "nor")]
        public int NumberOfRegistrations { get; set; }

        /// <summary>
        /// date
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public Nullable<DateTime> Date { get; set; }

        /// <summary>
        /// Start Date
        /// </summary>
        [JsonProperty(PropertyName = "sd")]
        public Nullable<DateTime> StartDate { get; set; }

        /// <summary>
        /// EndDate
        /// </summary>
        [JsonProperty(PropertyName = "ed")]
        public Nullable<DateTime> EndDate { get; set; }

        /// <summary>
        /// current date
        /// </summary>
        [JsonProperty(PropertyName = "cd")]
        public Nullable<DateTime> CurrentDate { get; set; }

        /// <summary>
        /// Fetch for days
        /// </summary>
        [JsonProperty(PropertyName = "ffd")]
        public int FetchForDays { get; set; }
    }
}

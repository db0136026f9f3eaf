using System;
using System.Linq;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Buyer's birth details attached to a cart item. It also carries puja scheduling and a
    /// message.
    /// </summary>
    public class ShoppingPersonBasicDetails : BaseModel
    {
        public ShoppingPersonBasicDetails()
        {
            // Only these four strings start empty. The other strings and dates stay null.
            this.UserId = this.FirstName = this.LastName = this.Gender = string.Empty;
            // Created here so callers can set second-person fields without a null check. A JSON
            // null or an assigned null still replaces it.
            this.SecondPersonBasicDetails = new PersonBasicDetails();
        }

        public string ShoppingCartId { get; set; }

        public string UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; } //MALE , FEMALE
        public string DateOfBirthStr { get; set; } //DD , MM , YYYY
        public DateTime? DateOfBirth { get; set; } //DD , MM , YYYY
        public string TimeOfBirth { get; set; } //12BIRTHSLOTS
        public string PlaceOfBirth { get; set; } //City / country etc.
        public string CountryId { get; set; } //ISO Number.
        public string CountryOther { get; set; } //only required if country dropdown value from db is not to be used.
        public string StateId { get; set; } //code 
        public string StateOther { get; set; } //only if state not available
        public string NearestCity { get; set; }

        public DateTime? DateOfPuja { get; set; } //DD , MM , YYYY
        /// <summary>
        /// The date is held both as a DateTime and as a string. Nothing here keeps the two in step.
        /// </summary>
        public string DateOfPujaStr { get; set; } //DD , MM , YYYY

        public bool RequestPujaDate { get; set; } = false;

        public string PersonNumber { get; set; }

        public string Message { get; set; }

        public PersonBasicDetails SecondPersonBasicDetails { get; set; }
    }
}

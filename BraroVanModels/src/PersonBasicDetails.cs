using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Birth details of a second person. The fields match those of ShoppingPersonBasicDetails, so a
    /// change to one usually needs the same change in the other.
    /// </summary>
    public class PersonBasicDetails
    {
        public PersonBasicDetails()
        {
            // Only these four strings start empty. The remaining strings and DateOfBirth stay
            // null.
            this.UserId = this.FirstName = this.LastName = this.Gender = string.Empty;
        }
        public string UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; } //MALE , FEMALE
        public string DateOfBirthStr { get; set; } //DD , MM , YYYY
        public System.DateTime? DateOfBirth { get; set; } //DD , MM , YYYY
        public string TimeOfBirth { get; set; } //12BIRTHSLOTS
        public string PlaceOfBirth { get; set; } //City / country etc.
        public string CountryId { get; set; } //ISO Number.
        public string CountryOther { get; set; } //only required if country dropdown value from db is not to be used.
        public string StateId { get; set; } //code 
        public string StateOther { get; set; } //only if state not available
        public string NearestCity { get; set; }
    }
}

/*
 * Holds one boolean phone service status per UserId, starting as an empty id and false.
 */
namespace BraroVan.Models
{
    public class obPhoneServiceStatus : BaseModel
    {
        public obPhoneServiceStatus()
        {
            this.UserId = string.Empty;
            this.PhoneServiceStatus = false;
        }

        public string UserId { get; set; }
        public bool PhoneServiceStatus { get; set; }
    }
}

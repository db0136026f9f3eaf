/*
 * Plain data holder linking a MzUserId and MemberId to a contact's email, name and
 * AllocatedSMTPId.
 */
namespace BraroVan.Models
{
    public class obUserMember:BaseModel
    {
        public string MzUserId { get; set; }
        public string MemberId { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AllocatedSMTPId { get; set; }        
    }
}

/*
 * Recipient with id, email, names and phone.
 */
using System;

namespace MzNotificationsModels
{
    public class obMember
    {
        public obMember()
        {
            this.UserId = 0;
            // FirstName and LastName are not set here and stay null, unlike Name and EmailId.
            // Phone comes with its own Country object.
            this.EmailId = this.Name = string.Empty;
            this.Phone = new obPhone();
        }

        public Int64 UserId { get; set; }
        public string EmailId { get; set; }
        public string Name { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public obPhone Phone { get; set; }
    }
}

using System;
using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// Local database row: one sign-in of a user on this device. LogoutOn null means the user is
    /// still signed in.
    /// </summary>
    public class Login
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public long UserId { get; set; }

        public string ScreenName { get; set; }

        public DateTime LoginOn { get; set; }

        public DateTime? LogoutOn { get; set; }
    }
}

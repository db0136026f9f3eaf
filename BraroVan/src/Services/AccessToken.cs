using System;
using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// Local database row: the app access token (Models.Token) the server issued to a user;
    /// AccessTokenId is the token's id on the server, Id the row's own key.
    /// </summary>
    public class AccessToken
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [Indexed]
        public long UserId { get; set; }

        public long AccessTokenId { get; set; }

        public string Access_Token { get; set; }

        public DateTime CreatedOn { get; set; }
    }
}

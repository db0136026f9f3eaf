// Stand-in for the vendor's OAuth2 token endpoint (POST {base}token, form-urlencoded): the password grant
// (username = member id, or "id_password" at sign-in; password = "accessTokenId_accessToken") and the
// refresh_token grant, answering access_token / refresh_token / expires_in or {"error": ...} with 400.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;

namespace BraroVan.Server.Routes
{
    /// <summary>
    /// Handles a form-posted token request, choosing the grant under the store's lock. The password
    /// grant needs a known member, the password after an underscore in username when one is
    /// present, and an access token the store finds from the id and token joined by "_" in
    /// password. The refresh_token grant revokes the grant found for the token and issues a new one
    /// for its user. A refused grant gives 400 with the error; an accepted one gives 200 with the
    /// tokens and the seconds left until expiry.
    /// </summary>
    public static class TokenEndpoint
    {
        public static async Task Handle(HttpContext http, Store store)
        {
            IFormCollection form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : FormCollection.Empty;
            string grantType = form["grant_type"];
            object reply;
            int status;
            lock (store.Gate)
            {
                string error;
                WebApiGrant grant;
                if (grantType == "password")
                {
                    grant = PasswordGrant(store, form["username"], form["password"], out error);
                }
                else if (grantType == "refresh_token")
                {
                    grant = RefreshGrant(store, form["refresh_token"], out error);
                }
                else
                {
                    grant = null;
                    error = "unsupported_grant_type";
                }

                if (grant == null)
                {
                    status = StatusCodes.Status400BadRequest;
                    reply = new { error };
                    Log.Line("[token] 400 " + grantType + " grant refused: " + error);
                }
                else
                {
                    status = StatusCodes.Status200OK;
                    int seconds = (int)Math.Round((grant.ExpiresOn - DateTime.UtcNow).TotalSeconds);
                    reply = new
                    {
                        access_token = grant.AccessToken,
                        token_type = "bearer",
                        expires_in = seconds,
                        refresh_token = grant.RefreshToken,
                        userName = grant.UserId.ToString(CultureInfo.InvariantCulture)
                    };
                    Log.Line("[token] 200 " + grantType + " grant: web-API token for user " + grant.UserId + ", expires in " + seconds + " s");
                }
            }
            http.Response.StatusCode = status;
            http.Response.ContentType = "application/json; charset=utf-8";
            await http.Response.WriteAsync(JsonConvert.SerializeObject(reply));
        }

        /// <summary>
        /// username "5" or "5_password" (the password is checked when given); password
        /// "accessTokenId_accessToken" of a live access token of that member.
        /// </summary>
        private static WebApiGrant PasswordGrant(Store store, string username, string password, out string error)
        {
            error = "invalid_client";
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                error = "invalid_request";
                return null;
            }
            int cut = username.IndexOf('_');
            long userId = Store.ParseId(cut < 0 ? username : username.Substring(0, cut));
            Account member = store.Find(userId);
            if (member == null)
            {
                return null;
            }
            if (cut >= 0 && (string.IsNullOrEmpty(member.Profile.Password) || member.Profile.Password != username.Substring(cut + 1)))
            {
                Log.Line("[auth] user " + userId + ": wrong password");
                return null;
            }
            int tokenCut = password.IndexOf('_');
            if (tokenCut < 0 || store.FindAccessToken(userId, password.Substring(0, tokenCut), password.Substring(tokenCut + 1)) == null)
            {
                Log.Line("[auth] user " + userId + ": access token unknown");
                return null;
            }
            return store.IssueWebApiToken(userId);
        }

        /// <summary>
        /// A live refresh token gives a new pair; the old pair stops working.
        /// </summary>
        private static WebApiGrant RefreshGrant(Store store, string refreshToken, out string error)
        {
            error = "invalid_grant";
            WebApiGrant old = store.FindRefreshToken(refreshToken);
            if (old == null)
            {
                return null;
            }
            old.Revoked = true;
            return store.IssueWebApiToken(old.UserId);
        }
    }
}

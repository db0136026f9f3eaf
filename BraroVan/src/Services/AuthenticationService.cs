using System.Threading.Tasks;
using BraroVan.Models;

[assembly: Xamarin.Forms.Dependency(typeof(BraroVan.Services.AuthenticationService))]
namespace BraroVan.Services
{
    /// <summary>
    /// Password check and the app-wide "signed in" flag. Server calls follow the wire convention
    /// of DataService (POST {base}api/{MemberName}). IsAuthenticated is shared by every instance,
    /// so the DependencyService instance and one made with new agree.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        #region Fields

        private static bool isAuthenticated;

        #endregion

        public AuthenticationService()
        {
        }

        public bool IsAuthenticated
        {
            get { return isAuthenticated; }
            set { isAuthenticated = value; }
        }

        public Task<bool> AuthenticateAsync() => Task.FromResult(IsAuthenticated);

        /// <summary>
        /// Forgets the sign-in and the web-API token.
        /// </summary>
        public Task<bool> LogoutAsync()
        {
            IsAuthenticated = false;
            App.obWpiTokenResp = null;
            return Task.FromResult(true);
        }

        /// <summary>
        /// The web-API token when the app holds one, otherwise the member's access token.
        /// </summary>
        public Task<string> GetTokenAsync()
        {
            string token = App.obWpiTokenResp?.AccessToken;
            if (string.IsNullOrEmpty(token))
            {
                token = App.member?.AccessToken;
            }
            return Task.FromResult(token);
        }

        /// <summary>
        /// Checks the password against the user's access token on the server; a reply with
        /// ReturnStatus Success marks the app signed in.
        /// </summary>
        public async Task<Token> AuthenticateAsyncNew(string userid, string password, string accesstoken, string accesstokenid)
        {
            Token token = await WebApiClient.PostAsync<Token>(new { userid, password, accesstoken, accesstokenid });
            if (token != null && token.ReturnStatus == AuthReturnStatus.Success)
            {
                IsAuthenticated = true;
            }
            return token;
        }

        public Task<Token> GenerateAccessTokenAsync(Token accesstoken) => WebApiClient.PostAsync<Token>(accesstoken);

        public void BypassAuthentication()
        {
            IsAuthenticated = true;
        }
    }
}

/*
 * Obtains and renews the web API token for the member held on App. GenerateNewAccessToken swaps
 * the member's access token for a new one through DataService, saves it to the local database and
 * copies it into App.member. GenerateWebApiTokenFromScratch then trades that id and token pair for
 * a web API token, and RefreshWebApiToken renews it from the refresh token in App.obWpiTokenResp.
 * Static flags shared by every instance stop overlapping runs. Connection and name-resolution
 * failures leave state as it is; any other failure clears App.obWpiTokenResp, and the two
 * background paths then call App.GenerateAccessTokenFromScratch.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using Xamarin.Forms;
using System.Net;
namespace BraroVan.Statics
{
    public class WebApiToken
    {
        DataService _DataService;
        /// <summary>
        /// Static, so one guard covers all instances; set while a refresh runs and cleared in
        /// RefreshWebApiToken's finally block.
        /// </summary>
        public static bool IsProcessingWebApiRefreshToken = false;
        /// <summary>
        /// Guards the access-token paths: GenerateWebApiTokenFromScratch returns at once while it
        /// is set.
        /// </summary>
        public static bool IsProcessingWebApiAccessToken = false;

        public WebApiToken()
        {
            _DataService = new DataService();
        }

        public async Task GenerateWebApiToken()
        {
        }

        /// <summary>
        /// App.member must be non-null on entry, since its fields are read before any check; on a
        /// null reply nothing local changes.
        /// </summary>
        public async Task<Token> GenerateNewAccessToken()
        {
            Token AccessTokenObject = new Token();
            AccessTokenObject.UserId = App.member.Id;
            AccessTokenObject.Id = Convert.ToString(App.member.AccessTokenId);
            AccessTokenObject.AccessToken = App.member.AccessToken;

            Token newToken = await _DataService.GenerateNewAccessToken(AccessTokenObject);
            if (newToken != null)
            {
                // Looks up the local row by the member id held before the new token is applied.
                AccessToken accessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(Convert.ToInt64(App.member.Id));
                await UpdateAccessTokenInLocalDB(newToken, accessToken);
                if (App.member == null)
                {
                    App.member = new Member();
                }
                App.member.Id = newToken.UserId;
                App.member.AccessToken = newToken.AccessToken;
                // The token id arrives as a string and is parsed to a long, so a non-numeric id
                // throws here.
                App.member.AccessTokenId = Convert.ToInt64(newToken.Id);
                return newToken;

            }
            return null;
        }

        /// <summary>
        /// Writes the new token and id onto the given row in place and returns the database
        /// update's result.
        /// </summary>
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, AccessToken accessToken)
        {
            accessToken.Access_Token = token.AccessToken;
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            return await App.MyLocalDatabase.UpdateAccessToken(accessToken);
        }

        public async Task GenerateWebApiTokenFromScratch()
        {
            if (IsProcessingWebApiAccessToken) return;
            bool IsWebApiTokenGenerated = false;
            bool GenerateAccessTokenFromScratch = false;
            try
            {
                IsProcessingWebApiAccessToken = true;
                Token AccessTokenObject = await GenerateNewAccessToken();

                if (AccessTokenObject != null)
                {
                    // The credential joins token id and access token with an underscore, e.g. id
                    // 42 and token abc give 42_abc.
                    await _DataService.GetWebAPIToken(App.member.Id, AccessTokenObject.Id + "_" + AccessTokenObject.AccessToken);
                    IsWebApiTokenGenerated = true;
                }


            }
            catch (Exception e)
            {
                e.Message.ToString();

                // Connection and DNS failures keep App.obWpiTokenResp; any other exception clears
                // it and requests a full regeneration.
                if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.ConnectFailure)
                {
                }
                else if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.NameResolutionFailure)
                {
                }
                else
                {
                    App.obWpiTokenResp = null;
                    IsWebApiTokenGenerated = false;
                    GenerateAccessTokenFromScratch = true;
                }

            }
            finally
            {
                // The guard is cleared on every exit, before the fallback call.
                IsProcessingWebApiAccessToken = false;
                if (GenerateAccessTokenFromScratch)
                {
                    App.GenerateAccessTokenFromScratch();
                }
            }
        }

        /// <summary>
        /// Skips the guard check and new-token step, using App.member's current id and token, and
        /// reports the outcome as true or false instead of calling the fallback.
        /// </summary>
        public async Task<bool> GenerateWebApiTokenForSignInViewModel()
        {
            bool IsWebApiTokenGenerated = false;
            // Remembers whether this call set the flag, so an access-token run already in progress
            // keeps its guard when this one ends.
            bool ownsProcessingFlag = !IsProcessingWebApiAccessToken;
            IsProcessingWebApiAccessToken = true;
            try
            {

                await _DataService.GetWebAPIToken(App.member.Id, App.member.AccessTokenId + "_" + App.member.AccessToken);
                IsWebApiTokenGenerated = true;

                return true;

            }
            catch (Exception e)
            {
                e.Message.ToString();

                if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.ConnectFailure)
                {
                }
                else if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.NameResolutionFailure)
                {
                }
                else
                {
                    App.obWpiTokenResp = null;
                    IsWebApiTokenGenerated = false;
                }
                return false;
            }
            finally
            {
                if (ownsProcessingFlag) IsProcessingWebApiAccessToken = false;
            }
        }

        public async Task RefreshWebApiToken()
        {
            // Without a stored refresh token the method returns before touching the guard.
            if (App.obWpiTokenResp == null) return;
            if (App.obWpiTokenResp.RefreshToken == null) return;
            string RefreshTokenStr = App.obWpiTokenResp.RefreshToken;
            if (IsProcessingWebApiRefreshToken) return;

            bool GenerateAccessTokenFromScratch = false;
            try
            {

                IsProcessingWebApiRefreshToken = true;
                await _DataService.RefreshWebAPIToken(RefreshTokenStr);

            }
            catch (Exception e)
            {
                e.Message.ToString();
                if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.ConnectFailure)
                {
                }
                else if (e.InnerException is WebException && ((WebException)e.InnerException).Status == WebExceptionStatus.NameResolutionFailure)
                {
                }
                else
                {
                    App.obWpiTokenResp = null;
                    // Unlike the connection cases, this drops the token response and triggers
                    // regeneration in the finally block.
                    GenerateAccessTokenFromScratch = true;
                }
            }
            finally
            {
                IsProcessingWebApiRefreshToken = false;
                if (GenerateAccessTokenFromScratch)
                {
                    App.GenerateAccessTokenFromScratch();
                }
            }
        }
    }
}

/*
 * Registers a new member with the server and sets up the signed-in session from the result.
 * ExecuteSignUp sends the member through DataService.AddMe and copies the returned id, user GUID
 * and screen name into the global App.member and AppObject.member. It then obtains an access
 * token, writes or updates the user's login and access-token rows in the local database, fetches a
 * Web API token in secured URL modes and runs messenger post-sign-up processing.
 * signUpReturnStatus advances through AddMeDone, AccessTokenGenerated and
 * ClientCurrentBalanceFetched, so a caller can tell how far a run got, while signUpError records
 * why the server refused a member.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.BLL;
using System.Data.SqlTypes;

namespace BraroVan.ViewModels
{
    class SignUpFunctions
    {
        string _ErrorMessage;
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { this._ErrorMessage = value; }
        }

        /// <summary>
        /// Set to 1 on success and -1 when an exception escapes ExecuteSignUp; left unchanged on a
        /// false return.
        /// </summary>
        public int intReturnStatus { get; set; }
        public SignUpReturnStatus signUpReturnStatus { get; set; }
        public SignUpError signUpError { get; set; }

        private IDataService _DataService;
        public SignUpFunctions()
        {
            _DataService = new DataService();
            signUpReturnStatus = SignUpReturnStatus.None;
        }


        public async Task<bool> ExecuteSignUp(Member _member)
        {
            try
            {
                Member retmember = new Member();
                                
                // These fields are written onto the caller's object before sending, so the caller
                // sees them afterwards.
                _member.SiteId = App.SiteId;
                _member.SignUpMode = SignUpMode.EmailAddress;
                _member.MessengerId = AppObject.MessengerId;

                retmember = await _DataService.AddMe(_member);
                if (retmember == null)
                {
                    return false;
                }

                // A null id means the server refused the member; only a duplicate email or phone
                // is recorded in signUpError, and any other reason leaves it unchanged.
                if (retmember.Id == null)
                {
                    if (retmember.SignUpError == SignUpError.EmailAddressExists)
                    {
                        signUpError = SignUpError.EmailAddressExists;
                    }
                    else if (retmember.SignUpError == SignUpError.PhoneExists)
                    {
                        signUpError = SignUpError.PhoneExists;
                    }
                    return false;
                }

                // Ids of zero or below fall to the else branch and return false; a non-numeric id
                // throws FormatException, which sets intReturnStatus to -1 and is rethrown.
                if ((retmember.Id != null) && (System.Convert.ToInt64(retmember.Id) > 0))
                {
                    
                    signUpReturnStatus = SignUpReturnStatus.AddMeDone;

                    // Store the signed-up member globally
                    App.member = _member;
                    // App.member now refers to the caller's own object, so these assignments also
                    // change it.
                    App.member.Id = retmember.Id;

                    App.member.UserGuid = retmember.UserGuid;
                    if ((retmember.ScreenName != null) && (retmember.ScreenName != ""))
                    {
                        App.member.ScreenName = retmember.ScreenName;
                    }
                    else
                    {
                        // Falls back to the first and last names joined by a space; a null last
                        // name leaves a trailing space.
                        App.member.ScreenName = retmember.FirstName + " " + retmember.LastName;
                    }

                    App.member.UserType= "1"; // User Type is 1 by default

                    AppObject.member = App.member;

                    //Generate Access Token
                    Token newToken = await GenerateAccessTokenFromEmail(_member.EmailAddress);
                    // Without a token the sign-up still counts as successful, with status
                    // AddMeDone and no local login or token rows written.
                    if (newToken == null)
                    {
                        return true;
                    }
                    signUpReturnStatus = SignUpReturnStatus.AccessTokenGenerated;
                    App.member.AccessToken = newToken.AccessToken;
                    App.member.AccessTokenId = Convert.ToInt64(newToken.Id);
                    //--------------------------------------------------------

                    // Update or add the login record in the local database for this user
                    BraroVan.Services.Login s = await App.MyLocalDatabase.GetLoginOfSpecificUser(System.Convert.ToInt64(App.member.Id));
                    // An existing login row is reopened by stamping LoginOn and clearing LogoutOn;
                    // otherwise a new row is added for the returned id.
                    if (s != null)
                    {
                        s.LoginOn = DateTime.UtcNow;
                        s.LogoutOn = null;
                        await App.MyLocalDatabase.UpdateLogin(s);
                    }
                    else
                    {
                        BraroVan.Services.Login s2 = new Services.Login();
                        s2.UserId = System.Convert.ToInt64(retmember.Id);
                        s2.LoginOn = DateTime.UtcNow;
                        s2.LogoutOn = null;
                        await App.MyLocalDatabase.AddLogin(s2);
                    }


                    BraroVan.Services.AccessToken a = await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(System.Convert.ToInt64(App.member.Id));
                    // The update uses a fresh object carrying the stored row's Id and UserId, so
                    // the existing row is overwritten with the new token values.
                    if (a != null)
                    {
                        BraroVan.Services.AccessToken _a = new Services.AccessToken();
                        _a.UserId = a.UserId;
                        _a.Id = a.Id;
                        _a.Access_Token = newToken.AccessToken;
                        _a.AccessTokenId = Convert.ToInt64(newToken.Id);
                        await App.MyLocalDatabase.UpdateAccessToken(_a);
                    }
                    else
                    {
                        BraroVan.Services.AccessToken _a = new Services.AccessToken();
                        _a.UserId = System.Convert.ToInt64(App.member.Id);
                        _a.Access_Token = newToken.AccessToken;
                        _a.AccessTokenId = Convert.ToInt64(newToken.Id);
                        await App.MyLocalDatabase.AddAccessToken(_a);
                    }



                    //Generate WebApi Token for secured endpoints
                    if (AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecured ||
                        AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnDevDB ||
                        AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnRealDB ||
                        AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                    {
                        // Only the four secured URL modes need this token. If it cannot be
                        // generated the method returns false, although the member is already
                        // stored globally and both local rows are written.
                        Statics.WebApiToken w = new WebApiToken();
                        bool bReturnStatus = await w.GenerateWebApiTokenForSignInViewModel();

                        if (bReturnStatus==false)
                        {
                            return false;
                        }


                        
                    }

                    // The user has been created and tokens have been generated
                    // Now register the user to the Messenger server
                    BLL.clsMessengerInfo clsmi =
                        new clsMessengerInfo();
                    // After this step the status becomes ClientCurrentBalanceFetched, the last
                    // value ExecuteSignUp sets.
                    await clsmi.DoRequiredProcessingAfterSignUp();
                    signUpReturnStatus
                        = SignUpReturnStatus.ClientCurrentBalanceFetched;


                    intReturnStatus = 1;

                }
                else
                {
                    return false;
                }

                intReturnStatus = 1;
                return true;

            }
            catch (Exception ex)
            {
                intReturnStatus = -1;
                throw ex;
            }
        }
        /// <summary>
        /// Asks the server for a token keyed by email alone and returns null unless the response
        /// carries both an id and an access token.
        /// </summary>
        private async Task<Token> GenerateAccessTokenFromEmail(string email)
        {
            Token newToken = new Token();
            newToken.EmailAddress = email;
            newToken = await _DataService.GenerateAccessTokenAsync(newToken);

            if ((newToken.Id == null) || (newToken.AccessToken == null))
            {
                return null;
            }
            return newToken;

        }

    }
}

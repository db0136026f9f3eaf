/*
 * Implements IDataService as a thin layer over WebApiClient. Nearly every member passes its
 * arguments to one POST and returns that task as it is, so exceptions and null replies from
 * WebApiClient reach the caller unchanged. Three members act on the reply. GetWebAPIToken and
 * RefreshWebAPIToken write App.obWpiTokenResp and drive App's refresh timer, and
 * FetchVisitorCookie fills AppObject.CookieContainer. These are statics shared with the rest of
 * the app, and a refresh needs the refresh token that only a granted token reply carries. One
 * explicit interface member adapts a richer return type to the interface's type.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Statics;

[assembly: Xamarin.Forms.Dependency(typeof(BraroVan.Services.DataService))]
namespace BraroVan.Services
{
    /// <summary>
    /// The app's web-API client. Wire convention (DataServiceSession, DataServiceSearch and
    /// AuthenticationService follow it too, all through WebApiClient):
    /// <list type="bullet">
    /// <item>Base address: AppObject.appUrl.webApiUrl (chosen by AppObject.SetAppUrls()), "{base}" below.</item>
    /// <item>Every member is one POST to {base}api/{MemberName}, e.g. {base}api/GetExpertsAsync.</item>
    /// <item>Body: JSON (Newtonsoft). A member that takes one model sends that model as it serializes
    /// (its own [JsonProperty] keys); any other member sends one JSON object whose keys are the
    /// parameter names exactly as declared, e.g. GetCurrentBalance sends {"uid":"5","fetchBillingInfo":0}
    /// and EndPhoneSession sends {"obj":{...},"EndSessionAndNotifyInOneStep":true}. Enums travel as numbers.</item>
    /// <item>Reply: 2xx with the JSON of the return type (a model, an array, true/false, a JSON string);
    /// an empty body gives null/default. Any other status throws HttpRequestException.</item>
    /// <item>Every call carries "Authorization: Bearer {access_token}" while the app holds a web-API
    /// token (App.obWpiTokenResp).</item>
    /// <item>Token endpoint: POST {base}token, form-urlencoded. GetWebAPIToken sends
    /// grant_type=password, username, password; RefreshWebAPIToken sends grant_type=refresh_token,
    /// refresh_token. The reply is the OAuth2 JSON (access_token, refresh_token, expires_in in seconds,
    /// or error, e.g. "invalid_client", with status 400). A granted token is kept in App.obWpiTokenResp
    /// and App's timer refreshes it at 95% of expires_in.</item>
    /// <item>Two members are not API calls: DownloadImage GETs the image address itself, and
    /// FetchVisitorCookie, besides its POST, puts the cookies of its reply string (Set-Cookie
    /// syntax, several separated by commas) into AppObject.CookieContainer for the web site the
    /// app's web views open (VisitorCookieSiteUrl).</item>
    /// </list>
    /// </summary>
    public class DataService : IDataService
    {
        #region Constants

        /// <summary>
        /// The web site whose cookies the app's web views read from AppObject.CookieContainer.
        /// </summary>
        public const string VisitorCookieSiteUrl = "http://www.store.example";

        #endregion

        /// <summary>
        /// Holds no state, so any number of instances behave alike. The assembly's Dependency
        /// attribute lets DependencyService.Get create this type, which needs a public
        /// parameterless constructor.
        /// </summary>
        public DataService()
        {
        }

        #region Experts, catalogue and content

        /// <summary>
        /// Body keys copy the parameter names, so renaming a parameter renames the key the server
        /// receives. C# fills in an omitted pagesize at the call site, so the body still carries
        /// "pagesize":20, and the commmode enum goes as its number.
        /// </summary>
        public Task<IEnumerable<Expert>> GetExpertsAsync(string categoryid, SessionCommMode commmode, int rowsdone, int pagesize = 20) => WebApiClient.PostAsync<IEnumerable<Expert>>(new { categoryid, commmode, rowsdone, pagesize });
        /// <summary>
        /// Sends the same body as GetExpertsAsync. Only the endpoint differs,
        /// {base}api/GetExpertsV2, so the server alone decides how the two replies differ.
        /// </summary>
        public Task<IEnumerable<Expert>> GetExpertsV2(string categoryid, SessionCommMode commmode, int rowsdone, int pagesize = 20) => WebApiClient.PostAsync<IEnumerable<Expert>>(new { categoryid, commmode, rowsdone, pagesize });
        /// <summary>
        /// Sends only {"categoryid":...}. An empty reply body gives null rather than an empty
        /// sequence, so callers that enumerate it need a null check.
        /// </summary>
        public Task<IEnumerable<Expert>> GetFeaturedExpertsAsync(string categoryid) => WebApiClient.PostAsync<IEnumerable<Expert>>(new { categoryid });
        /// <summary>
        /// Posts the whole Expert as it serializes, so Expert's JSON attributes decide which fields
        /// reach the server, not this method.
        /// </summary>
        public Task<Expert> ReadExpertProfile(Expert obj) => WebApiClient.PostAsync<Expert>(obj);
        /// <summary>
        /// Carries the access token inside the JSON body as "accesstoken" next to "euid". This is
        /// separate from the Authorization header that WebApiClient adds for the web-API token.
        /// </summary>
        public Task<Expert> GetExpertSessionRates(string euid, string accesstoken) => WebApiClient.PostAsync<Expert>(new { euid, accesstoken });
        /// <summary>
        /// The CCPC and CCPM members post an identical Expert body to two endpoints, so which rate
        /// the server updates depends only on which member is called.
        /// </summary>
        public Task<Expert> UpdateExpertSessionRateCCPC(Expert obj) => WebApiClient.PostAsync<Expert>(obj);
        public Task<Expert> UpdateExpertSessionRateCCPM(Expert obj) => WebApiClient.PostAsync<Expert>(obj);
        public Task<obPhoneServiceStatus> UpdatePhoneServiceStatus(obPhoneServiceStatus obj) => WebApiClient.PostAsync<obPhoneServiceStatus>(obj);
        /// <summary>
        /// The body is {"parentcategoryid":...} and the reply is read as a sequence of Category.
        /// </summary>
        public Task<IEnumerable<Category>> GetCategoriesAdviceAsync(string parentcategoryid) => WebApiClient.PostAsync<IEnumerable<Category>>(new { parentcategoryid });
        /// <summary>
        /// Sends no category filter, only paging: with the default the body is
        /// {"rowsdone":n,"pagesize":20}.
        /// </summary>
        public Task<IEnumerable<Category>> GetPujaCategoriesAsync(int rowsdone, int pagesize = 20) => WebApiClient.PostAsync<IEnumerable<Category>>(new { rowsdone, pagesize });
        /// <summary>
        /// serviceid is a long, so it travels as a JSON number, for example {"serviceid":12}, not
        /// as a quoted string.
        /// </summary>
        public Task<Item> GetServiceDetailAsync(long serviceid) => WebApiClient.PostAsync<Item>(new { serviceid });
        /// <summary>
        /// The key is "pcid", exactly as the parameter is declared.
        /// </summary>
        public Task<IEnumerable<Item>> ReadServicesPujaAsync(int pcid, int rowsdone, int pagesize = 20) => WebApiClient.PostAsync<IEnumerable<Item>>(new { pcid, rowsdone, pagesize });
        /// <summary>
        /// The key here is "ExpertId" with capitals, unlike the lower-case keys of the members
        /// above, because keys copy the parameter names verbatim.
        /// </summary>
        public Task<IEnumerable<Item>> ReadServicesExpertAsync(long ExpertId, int rowsdone, int pagesize = 20) => WebApiClient.PostAsync<IEnumerable<Item>>(new { ExpertId, rowsdone, pagesize });
        /// <summary>
        /// Same body and return type as GetServiceDetailAsync but a separate endpoint,
        /// {base}api/GetInfoTypeIdForService.
        /// </summary>
        public Task<Item> GetInfoTypeIdForService(long serviceid) => WebApiClient.PostAsync<Item>(new { serviceid });
        /// <summary>
        /// An empty anonymous object serializes to {}, so this POST still sends a JSON body even
        /// though it takes no arguments.
        /// </summary>
        public Task<obString> GetNearestPujaDate() => WebApiClient.PostAsync<obString>(new { });
        /// <summary>
        /// Posts an obSunSign as the request and reads a sequence of obSunSign back;
        /// ReadSunSignForecast below posts the same model but expects a single object.
        /// </summary>
        public Task<IEnumerable<obSunSign>> ReadSunSignsAll(obSunSign obj) => WebApiClient.PostAsync<IEnumerable<obSunSign>>(obj);
        public Task<obSunSign> ReadSunSignForecast(obSunSign obj) => WebApiClient.PostAsync<obSunSign>(obj);
        public Task<obRating> AddRating(obRating obj) => WebApiClient.PostAsync<obRating>(obj);
        public Task<IEnumerable<obImage>> ReadImages(obImage obj) => WebApiClient.PostAsync<IEnumerable<obImage>>(obj);

        /// <summary>
        /// Not an API call: GETs the image itself (null when the server does not answer 2xx).
        /// </summary>
        public Task<byte[]> DownloadImage(string imageUrl) => WebApiClient.GetBytesAsync(imageUrl);

        #endregion

        #region Account, access token and web-API token

        /// <summary>
        /// Posts the new Member as it serializes and reads the server's Member back.
        /// </summary>
        public Task<Member> AddMe(Member obj) => WebApiClient.PostAsync<Member>(obj);
        /// <summary>
        /// GenerateAccessTokenAsync and GenerateNewAccessToken post the same Token to different
        /// endpoints. AuthenticationService.GenerateAccessTokenAsync has the same member name, so
        /// it reaches the same {base}api/GenerateAccessTokenAsync.
        /// </summary>
        public Task<Token> GenerateAccessTokenAsync(Token obj) => WebApiClient.PostAsync<Token>(obj);
        public Task<Token> GenerateNewAccessToken(Token obj) => WebApiClient.PostAsync<Token>(obj);
        /// <summary>
        /// The keys keep their declared casing:
        /// {"Userid":...,"PreviousAccessTokenId":...,"PreviousAccessToken":...,"PrevAccessTokenCreatedOn":...}.
        /// The creation time is a nullable DateTime, not a string.
        /// </summary>
        public Task<Token> GenerateNewAccessTokenN(string Userid, string PreviousAccessTokenId, string PreviousAccessToken, DateTime? PrevAccessTokenCreatedOn) => WebApiClient.PostAsync<Token>(new { Userid, PreviousAccessTokenId, PreviousAccessToken, PrevAccessTokenCreatedOn });
        /// <summary>
        /// Posts a whole Token to {base}api/AuthenticateAsync.
        /// AuthenticationService.AuthenticateAsyncNew reaches a different endpoint with four
        /// separate keys and also sets the signed-in flag, which this member does not.
        /// </summary>
        public Task<Token> AuthenticateAsync(Token token) => WebApiClient.PostAsync<Token>(token);
        public Task<Member> GetUserSignUpInfo(Token obj) => WebApiClient.PostAsync<Member>(obj);
        public Task<Member> UpdateUserProfileInfo(Member obj) => WebApiClient.PostAsync<Member>(obj);
        /// <summary>
        /// The reply is the JSON literal true or false. An empty body yields false, the bool
        /// default.
        /// </summary>
        public Task<bool> IsEmailAvailable(string email) => WebApiClient.PostAsync<bool>(new { email });
        /// <summary>
        /// The reset-link request and the reset token exchange below both post and return
        /// PassResetObject, each to its own endpoint.
        /// </summary>
        public Task<PassResetObject> SendPasswordResetLink(PassResetObject obj) => WebApiClient.PostAsync<PassResetObject>(obj);
        public Task<PassResetObject> GenerateAccessTokenPassReset(PassResetObject obj) => WebApiClient.PostAsync<PassResetObject>(obj);

        /// <summary>
        /// Asks {base}token for a web-API token (password grant). A granted token is kept in
        /// App.obWpiTokenResp and its refresh timer started; a refused one comes back with Error
        /// set and leaves App.obWpiTokenResp as it was.
        /// </summary>
        public async Task<obWpiTokenResp> GetWebAPIToken(string username, string password)
        {
            // These are form fields, not JSON: the token endpoint reads form-urlencoded pairs, so
            // the keys are fixed OAuth2 names rather than parameter names.
            obWpiTokenResp resp = await WebApiClient.PostTokenAsync(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", username },
                { "password", password }
            });
            // Both tests must pass before anything is stored. A reply with an Error string, or
            // with no AccessToken, is returned unchanged, keeps any earlier token in
            // App.obWpiTokenResp and starts no timer.
            if (string.IsNullOrEmpty(resp.Error) && !string.IsNullOrEmpty(resp.AccessToken))
            {
                // The token is stored before the timer is set, so the timer starts only when the
                // new token is already in App.obWpiTokenResp.
                App.obWpiTokenResp = resp;
                App.SetWebApiTimer();
            }
            // The reply is returned whether granted or refused, so the caller checks Error to tell
            // them apart.
            return resp;
        }

        /// <summary>
        /// Exchanges the refresh token at {base}token (refresh_token grant), keeps the new token
        /// in App.obWpiTokenResp and restarts the refresh timer. A refused refresh throws, so
        /// WebApiToken builds a new token from scratch.
        /// </summary>
        public async Task RefreshWebAPIToken(string refreshToken)
        {
            // This grant sends only the refresh token, with no username or password.
            obWpiTokenResp resp = await WebApiClient.PostTokenAsync(new Dictionary<string, string>
            {
                { "grant_type", "refresh_token" },
                { "refresh_token", refreshToken }
            });
            // Mirrors the test in GetWebAPIToken: any Error, or a missing AccessToken, counts as
            // refused. With Error empty, the exception message simply ends after the colon.
            if (!string.IsNullOrEmpty(resp.Error) || string.IsNullOrEmpty(resp.AccessToken))
            {
                // This is the same exception type the forwarding members raise on a non-2xx
                // status, so one catch handles both a refused refresh and a failed call.
                throw new System.Net.Http.HttpRequestException("Web-API token not refreshed: " + resp.Error);
            }
            // Replaces the whole stored reply, so the next refresh uses whatever RefreshToken this
            // reply carries. RefreshWebApiTimer is used here, while SetWebApiTimer runs only after
            // a fresh password grant.
            App.obWpiTokenResp = resp;
            App.RefreshWebApiTimer();
        }

        /// <summary>
        /// POSTs the member like any call; the reply string holds the visitor cookies (Set-Cookie
        /// syntax), which go into AppObject.CookieContainer for VisitorCookieSiteUrl.
        /// </summary>
        public async Task<string> FetchVisitorCookie(Member obj)
        {
            // The reply is read as a JSON string, so the server sends the cookie header text as
            // one quoted value.
            string cookies = await WebApiClient.PostAsync<string>(obj);
            // A null or empty reply changes nothing and does not even create the container.
            if (!string.IsNullOrEmpty(cookies))
            {
                // The container is created on the first cookies that arrive. An existing one keeps
                // its earlier cookies, and CookieContainer replaces any cookie with the same name,
                // domain and path.
                if (AppObject.CookieContainer == null)
                {
                    AppObject.CookieContainer = new CookieContainer();
                }
                // SetCookies splits the comma-separated Set-Cookie text, and a cookie without a
                // Domain attribute is scoped to the host of VisitorCookieSiteUrl.
                AppObject.CookieContainer.SetCookies(new Uri(VisitorCookieSiteUrl), cookies);
            }
            // The raw cookie string is still returned after it has been stored in the container.
            return cookies;
        }

        #endregion

        #region OTP

        /// <summary>
        /// [Obsolete] only gives callers a compiler warning; the member still posts to
        /// {base}api/SendOTP. SendOTPNew below sends the same obOTP body to its own endpoint.
        /// </summary>
        [Obsolete("Deprecated. commented on 26122019")]
        public Task<GenObj> SendOTP(obOTP obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> SendOTPNew(obOTP obj) => WebApiClient.PostAsync<GenObj>(obj);
        /// <summary>
        /// Like SendOTP, this still posts to {base}api/VerifyOTP. VerifyOTPV1 below sends the same
        /// obOTP body to {base}api/VerifyOTPV1.
        /// </summary>
        [Obsolete("Deprecated. commented on 26122019")]
        public Task<GenObj> VerifyOTP(obOTP obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> VerifyOTPV1(obOTP obj) => WebApiClient.PostAsync<GenObj>(obj);

        #endregion

        #region Phones

        /// <summary>
        /// Posts the whole Member and reads back a sequence of PhoneOb.
        /// </summary>
        public Task<IEnumerable<PhoneOb>> ReadUserPhoneNos(Member obj) => WebApiClient.PostAsync<IEnumerable<PhoneOb>>(obj);
        /// <summary>
        /// The obsolete insert and InsertUserPhoneV1 below take and return the same PhoneOb; only
        /// the endpoint name differs.
        /// </summary>
        [Obsolete("Deprecated. commented on 26122019")]
        public Task<PhoneOb> InsertUserPhone(PhoneOb obj) => WebApiClient.PostAsync<PhoneOb>(obj);
        public Task<PhoneOb> InsertUserPhoneV1(PhoneOb obj) => WebApiClient.PostAsync<PhoneOb>(obj);
        public Task<GenObj> DeleteUserPhone(PhoneOb obj) => WebApiClient.PostAsync<GenObj>(obj);
        /// <summary>
        /// The two verification checks post the same PhoneOb to separate endpoints, one used during
        /// sign-up.
        /// </summary>
        public Task<PhoneOb> IsUserPhoneNoVerified(PhoneOb obj) => WebApiClient.PostAsync<PhoneOb>(obj);
        public Task<PhoneOb> IsUserPhoneNoVerifiedForSignUp(PhoneOb obj) => WebApiClient.PostAsync<PhoneOb>(obj);
        /// <summary>
        /// Sends an empty {} body and reads back a sequence of obCountry.
        /// </summary>
        public Task<IEnumerable<obCountry>> ReadCallGeoPermittedCountries() => WebApiClient.PostAsync<IEnumerable<obCountry>>(new { });

        #endregion

        #region Sessions, calls and presence

        /// <summary>
        /// Posts the session request as it serializes and reads the server's SessionRequestObject
        /// back.
        /// </summary>
        public Task<SessionRequestObject> AddChatSession(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        /// <summary>
        /// All four keys are strings, for example
        /// {"userid":"5","euid":"9","chatid":"77","lastid":"0"}, so the ids travel as quoted JSON
        /// strings.
        /// </summary>
        public Task<IEnumerable<ChatMsg>> GetChatMsgsAsync(string userid, string euid, string chatid, string lastid) => WebApiClient.PostAsync<IEnumerable<ChatMsg>>(new { userid, euid, chatid, lastid });
        /// <summary>
        /// The paging values rowstobedone and rowsdone are strings too, so they are sent quoted,
        /// for example "20".
        /// </summary>
        public Task<IEnumerable<ChatMsg>> GetChatTranscript(string userid, string chatid, string rowstobedone, string rowsdone) => WebApiClient.PostAsync<IEnumerable<ChatMsg>>(new { userid, chatid, rowstobedone, rowsdone });
        public Task<SessionRequestObject> GetChatSessionDetailsForTranscript(string userid, string chatid) => WebApiClient.PostAsync<SessionRequestObject>(new { userid, chatid });
        public Task<GenObj> UpdateUserInSessionStatus(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> UpdateUserOnlineStatusByMsngr(obUserOnlineStatus obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<obUserOnlineStatus> ManageUserMsngrMappingAndSyncOnlineStatus(obUserOnlineStatus obj) => WebApiClient.PostAsync<obUserOnlineStatus>(obj);
        public Task<GenObj> UpdateCMRchdStatusByAppAndUserOnlineStatusByCM(obCMNotification obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> UpdateUserInviteRequestTempLock(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);
        /// <summary>
        /// Two arguments produce a wrapper object rather than a bare model.
        /// </summary>
        public Task<GenObj> EndPhoneSession(SessionRequestObject obj, bool EndSessionAndNotifyInOneStep) => WebApiClient.PostAsync<GenObj>(new { obj, EndSessionAndNotifyInOneStep });
        /// <summary>
        /// The reply is the JSON literal true or false. An empty body gives false.
        /// </summary>
        public Task<bool> IsRatingReqdOnPhoneEnd(SessionRequestObject obj) => WebApiClient.PostAsync<bool>(obj);
        public Task<SessionRequestObject> CloseSession(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<SessionRequestObject> ExtendSession(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<SessionRequestObject> UpdateSessionClientAccountStatus(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<SessionRequestObject> UpdateSessionExpertAccountStatus(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        /// <summary>
        /// Like EndPhoneSession, the message is nested under "obj" with "sendNotificationViaWebapi"
        /// beside it, so the server receives a wrapper rather than a bare ChatMsg.
        /// </summary>
        public Task<ChatMsg> AddChatMessage(ChatMsg obj, bool sendNotificationViaWebapi) => WebApiClient.PostAsync<ChatMsg>(new { obj, sendNotificationViaWebapi });
        public Task<ChatMsg> UpdateChatMessageRecdStatus(ChatMsg obj) => WebApiClient.PostAsync<ChatMsg>(obj);
        public Task<SessionRequestObject> GetPreDefinedFreeDurationForUser(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<SessionRequestObject> GetFreeDurationAllowedForUser(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        /// <summary>
        /// Posts the session and reads the reply only as GenObj, unlike
        /// InitiatePhoneCallDirectProcess below.
        /// </summary>
        public Task<GenObj> InitiatePhoneCall(SessionRequestObject obj) => WebApiClient.PostAsync<GenObj>(obj);

        /// <summary>
        /// Its caller reads the reply as the PhoneCallResponseObject the server sends; through
        /// IDataService the same reply is a GenObj.
        /// </summary>
        public Task<PhoneCallResponseObject> InitiatePhoneCallDirectProcess(SessionRequestObject obj) => WebApiClient.PostAsync<PhoneCallResponseObject>(obj);
        /// <summary>
        /// This explicit implementation meets IDataService's GenObj signature. It awaits the typed
        /// call and returns its result as GenObj, which compiles only because
        /// PhoneCallResponseObject converts implicitly to GenObj. Calls through the interface and
        /// calls on DataService both reach {base}api/InitiatePhoneCallDirectProcess.
        /// </summary>
        async Task<GenObj> IDataService.InitiatePhoneCallDirectProcess(SessionRequestObject obj) => await InitiatePhoneCallDirectProcess(obj);

        public Task<SessionRequestObject> ReadFreeSessionWoFundsAllowed(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        public Task<obSessionAllowed> ReadSessionWithMinPriceRangeAllowed(obSessionAllowed obj) => WebApiClient.PostAsync<obSessionAllowed>(obj);
        /// <summary>
        /// Marked obsolete with no message, so callers get a plain compiler warning.
        /// SetMyAvailabilityStatusV2 posts the same AvailabilityStatus to its own endpoint.
        /// </summary>
        [Obsolete]
        public Task<AvailabilityStatus> SetMyAvailabilityStatus(AvailabilityStatus obj) => WebApiClient.PostAsync<AvailabilityStatus>(obj);
        public Task<AvailabilityStatus> SetMyAvailabilityStatusV2(AvailabilityStatus obj) => WebApiClient.PostAsync<AvailabilityStatus>(obj);
        /// <summary>
        /// GetUserAvailability and its V1 sibling send identical bodies to separate endpoints.
        /// </summary>
        public Task<AvailabilityStatus> GetUserAvailability(AvailabilityStatus obj) => WebApiClient.PostAsync<AvailabilityStatus>(obj);
        public Task<AvailabilityStatus> GetUserAvailabilityV1(AvailabilityStatus obj) => WebApiClient.PostAsync<AvailabilityStatus>(obj);
        /// <summary>
        /// pagesize is a byte, so a page can hold at most 255 rows. The keys are "userid",
        /// "pagesize" and "rowsDone", with rowsDone in camel case.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadMyClientSessionsCompleted(string userid, byte pagesize, int rowsDone) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { userid, pagesize, rowsDone });
        /// <summary>
        /// Same body as the completed-sessions call; only the endpoint differs.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadMyClientSessionsPending(string userid, byte pagesize, int rowsDone) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { userid, pagesize, rowsDone });

        #endregion

        #region Mailbox and posted requests

        /// <summary>
        /// Every argument is a string, numbers included, so pagesize goes as "20" in quotes.
        /// access_token rides in the body as well as in the Authorization header.
        /// </summary>
        public Task<IEnumerable<MBMessage>> GetMailBoxAllAsync(string uid, string access_token, string mailboxtypeid, string pagesize, string latestmsgid, string lastmsgid, string postRequestId) => WebApiClient.PostAsync<IEnumerable<MBMessage>>(new { uid, access_token, mailboxtypeid, pagesize, latestmsgid, lastmsgid, postRequestId });
        public Task<bool> ActionMailBoxAsync(MBMessage obj) => WebApiClient.PostAsync<bool>(obj);
        public Task<MBMessage> AddMailBoxMessageAsync(MBMessage obj) => WebApiClient.PostAsync<MBMessage>(obj);
        public Task<MBMessage> AddMailBoxMessageNew(MBMessage obj) => WebApiClient.PostAsync<MBMessage>(obj);
        /// <summary>
        /// All keys are strings, including the message-id bounds smallmsgid and largemsgid.
        /// </summary>
        public Task<IEnumerable<MBMessage>> GetMailBoxThreadMessagesAsync(string uid, string access_token, string mailboxid, string pagesize, string smallmsgid, string largemsgid, string otherpersonuserid) => WebApiClient.PostAsync<IEnumerable<MBMessage>>(new { uid, access_token, mailboxid, pagesize, smallmsgid, largemsgid, otherpersonuserid });
        public Task<MBInfoOth> GetCountUnreadMailBoxThreads(string uid, string access_token) => WebApiClient.PostAsync<MBInfoOth>(new { uid, access_token });
        /// <summary>
        /// The key "OtherPersonUserId" keeps its capitals next to the lower-case "uid";
        /// GetMailBoxIdForPR adds "PostRequestId".
        /// </summary>
        public Task<MBInfoOth> GetMailBoxId(string uid, string OtherPersonUserId) => WebApiClient.PostAsync<MBInfoOth>(new { uid, OtherPersonUserId });
        public Task<MBInfoOth> GetMailBoxIdForPR(string uid, string OtherPersonUserId, string PostRequestId) => WebApiClient.PostAsync<MBInfoOth>(new { uid, OtherPersonUserId, PostRequestId });
        public Task<MBInfoOth> ReadRecentMailBoxIdWPRStatus(string uid, string OtherPersonUserId, string PostRequestId) => WebApiClient.PostAsync<MBInfoOth>(new { uid, OtherPersonUserId, PostRequestId });
        public Task<obPostRequest> AddPostRequest(obPostRequest obj) => WebApiClient.PostAsync<obPostRequest>(obj);
        /// <summary>
        /// Mixes types: {"uid":"5","isRequestExpired":false,"pagesize":"10","rowsdone":"0"}, a bool
        /// next to quoted paging values.
        /// </summary>
        public Task<IEnumerable<obPostRequest>> ReadMyPostedRequests(string uid, bool isRequestExpired, string pagesize, string rowsdone) => WebApiClient.PostAsync<IEnumerable<obPostRequest>>(new { uid, isRequestExpired, pagesize, rowsdone });
        /// <summary>
        /// Unlike ReadMyPostedRequests, the paging values here are numbers: a byte pagesize, at
        /// most 255, and an int rowsDone.
        /// </summary>
        public Task<IEnumerable<obPostRequest>> ReadActivePostedRequests(string UserId, string CategoryId, string ClusterId, byte pagesize, int rowsDone) => WebApiClient.PostAsync<IEnumerable<obPostRequest>>(new { UserId, CategoryId, ClusterId, pagesize, rowsDone });
        public Task<Expert> AllocateExpertToPostRequest(obPostRequest obj) => WebApiClient.PostAsync<Expert>(obj);

        #endregion

        #region Billing and accounts

        /// <summary>
        /// Sends an empty {} body and reads a single obCurrency.
        /// </summary>
        public Task<obCurrency> GetExchangeRateUSDToINRSingle() => WebApiClient.PostAsync<obCurrency>(new { });
        public Task<BillingAccountInfo> GetCurrentBalance(string uid, FetchBillingInfo fetchBillingInfo) => WebApiClient.PostAsync<BillingAccountInfo>(new { uid, fetchBillingInfo });
        /// <summary>
        /// Sends only {"uid":...}, with no FetchBillingInfo value, unlike GetCurrentBalance.
        /// </summary>
        public Task<BillingAccountInfo> ReadClientCurrentBalanceWithExRates(string uid) => WebApiClient.PostAsync<BillingAccountInfo>(new { uid });
        /// <summary>
        /// The client and expert account lists send identical bodies with int rows and rowsdone;
        /// only the endpoint picks the side.
        /// </summary>
        public Task<IEnumerable<BillingAccount>> GetClientBillingAccountAsync(string userid, string billingtypeid, int rows, int rowsdone) => WebApiClient.PostAsync<IEnumerable<BillingAccount>>(new { userid, billingtypeid, rows, rowsdone });
        public Task<IEnumerable<BillingAccount>> GetExpertBillingAccountAsync(string userid, string billingtypeid, int rows, int rowsdone) => WebApiClient.PostAsync<IEnumerable<BillingAccount>>(new { userid, billingtypeid, rows, rowsdone });
        /// <summary>
        /// FetchOld is a JSON bool and AccountId a number, beside string ids; the byte pagesize
        /// caps a page at 255.
        /// </summary>
        public Task<IEnumerable<BillingAccount>> GetBillingStatementAsync(string userid, string billingtypeid, bool FetchOld, long AccountId, byte pagesize) => WebApiClient.PostAsync<IEnumerable<BillingAccount>>(new { userid, billingtypeid, FetchOld, AccountId, pagesize });
        /// <summary>
        /// RefTypeId is a byte, so it goes as a small number, for example
        /// {"uid":"5","RefId":"88","RefTypeId":2}.
        /// </summary>
        public Task<BillingDetail> GetBillDetails(string uid, string RefId, byte RefTypeId) => WebApiClient.PostAsync<BillingDetail>(new { uid, RefId, RefTypeId });
        /// <summary>
        /// The four insert members below all post and return BillingAccount and differ only in
        /// endpoint.
        /// </summary>
        public Task<BillingAccount> InsertClientAccountCredit(BillingAccount obj) => WebApiClient.PostAsync<BillingAccount>(obj);
        public Task<BillingAccount> InsertClientAccountDebit(BillingAccount obj) => WebApiClient.PostAsync<BillingAccount>(obj);
        public Task<BillingAccount> InsertExpertAccountCredit(BillingAccount obj) => WebApiClient.PostAsync<BillingAccount>(obj);
        public Task<BillingAccount> InsertExpertAccountDebit(BillingAccount obj) => WebApiClient.PostAsync<BillingAccount>(obj);
        public Task<SessionRequestObject> CalculateExpertEarningsForSession(SessionRequestObject obj) => WebApiClient.PostAsync<SessionRequestObject>(obj);
        /// <summary>
        /// The reply is the JSON literal true or false. An empty body gives false.
        /// </summary>
        public Task<bool> SyncClientAccountForAllTypes(BillingAccount obj) => WebApiClient.PostAsync<bool>(obj);
        public Task<bool> UpdateExpertEarningsInExpertAccountForAllTypes(BillingAccount obj) => WebApiClient.PostAsync<bool>(obj);

        #endregion

        #region Cart and orders

        /// <summary>
        /// Both cart additions post the same obShoppingCart to separate endpoints and return the
        /// server's copy.
        /// </summary>
        public Task<obShoppingCart> AddCartItem(obShoppingCart obj) => WebApiClient.PostAsync<obShoppingCart>(obj);
        public Task<obShoppingCart> AddCartItemsInIntermediate(obShoppingCart obj) => WebApiClient.PostAsync<obShoppingCart>(obj);
        public Task<ShoppingPersonBasicDetails> AddCartFirstPersonDetails(ShoppingPersonBasicDetails obj) => WebApiClient.PostAsync<ShoppingPersonBasicDetails>(obj);
        public Task<obReadingDetails> AddUserReadingDetails(obReadingDetails obj) => WebApiClient.PostAsync<obReadingDetails>(obj);
        /// <summary>
        /// The only key is "UserId", with a capital U and a capital I.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadCartItems(string UserId) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId });
        /// <summary>
        /// pageSize is a byte (at most 255) and rowsDone a short (at most 32767), which bounds how
        /// far paging can go.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadMyReadingsAndItemsBilled(string UserId, byte pageSize, short rowsDone) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId, pageSize, rowsDone });
        /// <summary>
        /// Same body and limits as ReadMyReadingsAndItemsBilled, sent to its own endpoint.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadPendingItems(string UserId, byte pageSize, short rowsDone) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId, pageSize, rowsDone });
        public Task<IEnumerable<obShoppingCart>> ReadCartItemsIntermediate(string UserId, string ShoppingCartGroupId) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId, ShoppingCartGroupId });
        public Task<ShoppingPersonBasicDetails> ReadCartReadingDetails(string UserId, string ShoppingCartId) => WebApiClient.PostAsync<ShoppingPersonBasicDetails>(new { UserId, ShoppingCartId });
        public Task<obShoppingCart> UpdateCartWithRecentPrice(obShoppingCart obj) => WebApiClient.PostAsync<obShoppingCart>(obj);
        public Task<obShoppingCart> UpdateCartConvertedToOrder(obShoppingCart obj) => WebApiClient.PostAsync<obShoppingCart>(obj);
        public Task<obShoppingCart> RemoveCartItem(obShoppingCart obj) => WebApiClient.PostAsync<obShoppingCart>(obj);
        /// <summary>
        /// Sends {"uid":...}. The count comes back wrapped in an obString, not as a number.
        /// </summary>
        public Task<obString> GetCountCartItems(string uid) => WebApiClient.PostAsync<obString>(new { uid });
        /// <summary>
        /// Sends {"UserId":...,"ShoppingCartId":...}; ReadCartReadingDetails sends the same keys
        /// but reads a different model.
        /// </summary>
        public Task<obShoppingCart> ReadCartItem(string UserId, string ShoppingCartId) => WebApiClient.PostAsync<obShoppingCart>(new { UserId, ShoppingCartId });
        public Task<obOrder> AddOrder(obOrder obj) => WebApiClient.PostAsync<obOrder>(obj);
        public Task<obOrder> AddOrderFromExistingOrder(obOrder obj) => WebApiClient.PostAsync<obOrder>(obj);
        /// <summary>
        /// The reply is the JSON literal true or false. An empty body gives false.
        /// </summary>
        public Task<bool> UpdateOrderStatusOnFundsAllocation(obOrder obj) => WebApiClient.PostAsync<bool>(obj);
        public Task<obOrder> ReadOrder(string UserId, string OrderId) => WebApiClient.PostAsync<obOrder>(new { UserId, OrderId });
        /// <summary>
        /// Omitted arguments still travel. ReadMyOrders("5") sends
        /// {"UserId":"5","rowstobeDone":20,"rowsdone":0,"DoNotShowOldPendingOrders":true}.
        /// </summary>
        public Task<IEnumerable<obOrder>> ReadMyOrders(string UserId, byte rowstobeDone = 20, int rowsdone = 0, bool DoNotShowOldPendingOrders = true) => WebApiClient.PostAsync<IEnumerable<obOrder>>(new { UserId, rowstobeDone, rowsdone, DoNotShowOldPendingOrders });
        public Task<ShoppingPersonBasicDetails> ReadOrderReadingDetails(string UserId, string OrderItemId) => WebApiClient.PostAsync<ShoppingPersonBasicDetails>(new { UserId, OrderItemId });
        public Task<bool> UpdateOrderClientMISUpdatedStatus(obOrder obj) => WebApiClient.PostAsync<bool>(obj);
        public Task<IEnumerable<obShoppingCart>> ReadOrderItems(string UserId, string OrderId) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId, OrderId });
        /// <summary>
        /// The last key keeps its leading underscore, "_itemDeliveryStatus", and carries the enum's
        /// number. The byte rowsTobeDone and the short rowsDone bound the paging values.
        /// </summary>
        public Task<IEnumerable<obShoppingCart>> ReadOrderItemsPaidByUser(string UserId, string ExpertUserId, byte rowsTobeDone, short rowsDone, ItemDeliveryStatus _itemDeliveryStatus) => WebApiClient.PostAsync<IEnumerable<obShoppingCart>>(new { UserId, ExpertUserId, rowsTobeDone, rowsDone, _itemDeliveryStatus });
        /// <summary>
        /// Both order updates post the obOrder as it serializes and read the updated obOrder back,
        /// each from its own endpoint.
        /// </summary>
        public Task<obOrder> UpdateOrderStatusBeforePGForRetryOrder(obOrder obj) => WebApiClient.PostAsync<obOrder>(obj);
        public Task<obOrder> UpdateOrderStatusAndClientAccountAfterPG(obOrder obj) => WebApiClient.PostAsync<obOrder>(obj);
        public Task<obShoppingCart> ReadOrderItem(string UserId, string OrderItemId) => WebApiClient.PostAsync<obShoppingCart>(new { UserId, OrderItemId });

        /// <summary>
        /// The server creates the order at the payment gateway and answers the order with the
        /// gateway's order id in PaymentGatewayDataList[].TokenId.
        /// </summary>
        public Task<obOrder> GetOrderTokenFromPG(obOrder obj) => WebApiClient.PostAsync<obOrder>(obj);

        #endregion

        #region Device, messenger, push and app

        public Task<obMessenger> GenerateMessengerInfoAsync(obMessenger obj) => WebApiClient.PostAsync<obMessenger>(obj);
        public Task<obDeviceInfo> AddMsngrNDeviceInfo(obDeviceInfo obj) => WebApiClient.PostAsync<obDeviceInfo>(obj);
        public Task<obDeviceInfo> UpdateMsngrDeviceInfo(obDeviceInfo obj) => WebApiClient.PostAsync<obDeviceInfo>(obj);
        /// <summary>
        /// The enum keys keep their leading underscores ("_AppType", "_AppName", "_AppModuleType")
        /// and travel as numbers.
        /// </summary>
        public Task<AppVersionObject> IsVersionUpdateRequired(string currentversion, AppType _AppType, AppName _AppName, AppModuleType _AppModuleType) => WebApiClient.PostAsync<AppVersionObject>(new { currentversion, _AppType, _AppName, _AppModuleType });
        /// <summary>
        /// Adds "currentVersionCode" to IsVersionUpdateRequired's body and reads the reply as
        /// AppVersionObjectXAM.
        /// </summary>
        public Task<AppVersionObjectXAM> GetVersionToUpdateXAM(string currentversion, string currentVersionCode, AppType _AppType, AppName _AppName, AppModuleType _AppModuleType) => WebApiClient.PostAsync<AppVersionObjectXAM>(new { currentversion, currentVersionCode, _AppType, _AppName, _AppModuleType });
        /// <summary>
        /// Sends {"siteid":...} and reads back a sequence of AppUrlObject.
        /// </summary>
        public Task<IEnumerable<AppUrlObject>> ReadAppUrls(string siteid) => WebApiClient.PostAsync<IEnumerable<AppUrlObject>>(new { siteid });
        /// <summary>
        /// The Firebase and CM token registrations each post their own model and read the same type
        /// back.
        /// </summary>
        public Task<obFirebase> AddFirebaseToken(obFirebase obj) => WebApiClient.PostAsync<obFirebase>(obj);
        public Task<obCMToken> AddCMTokenProcess(obCMToken obj) => WebApiClient.PostAsync<obCMToken>(obj);
        /// <summary>
        /// Posts an obString as it serializes and reads back a GenObj.
        /// </summary>
        public Task<GenObj> InsertLoggingDataTest(obString obj) => WebApiClient.PostAsync<GenObj>(obj);
        public Task<GenObj> InsertBgSignalData(GenObj obj) => WebApiClient.PostAsync<GenObj>(obj);

        #endregion
    }
}

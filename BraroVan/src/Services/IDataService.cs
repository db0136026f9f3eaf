/*
 * Declares the asynchronous data-access contract for experts, access tokens, phone numbers, chat
 * and phone sessions, availability, mailbox, posted requests, billing, shopping cart, orders,
 * catalog, app versions, messaging tokens, OTP, ratings and images. Every member returns a Task,
 * so callers await each result. Many members take a model object carrying request fields and
 * return the same type filled with results. List reads are paged by a page size and a rows-done
 * value, but their types vary by member (int, byte, short or string), which limits the range each
 * call can express.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    public interface IDataService
    {
        /// <summary>
        /// pagesize defaults to 20, so GetExpertsAsync(cat, mode, 0) is the same call as
        /// GetExpertsAsync(cat, mode, 0, 20).
        /// </summary>
        Task<IEnumerable<Expert>> GetExpertsAsync(string categoryid, SessionCommMode commmode, int rowsdone, int pagesize = 20);
        /// <summary>
        /// Takes exactly the same parameters and default as GetExpertsAsync, so callers can switch
        /// between the two without changing their arguments.
        /// </summary>
        Task<IEnumerable<Expert>> GetExpertsV2(string categoryid, SessionCommMode commmode, int rowsdone, int pagesize = 20);

        Task<IEnumerable<Expert>> GetFeaturedExpertsAsync(string categoryid);

        Task<Expert> ReadExpertProfile(Expert obj);

        Task<Expert> GetExpertSessionRates(string euid, string accesstoken);
        /// <summary>
        /// This method and UpdateExpertSessionRateCCPM both take and return Expert, so the caller
        /// picks the rate kind by choosing which one to call.
        /// </summary>
        Task<Expert> UpdateExpertSessionRateCCPC(Expert obj);
        Task<Expert> UpdateExpertSessionRateCCPM(Expert obj);
        Task<obPhoneServiceStatus> UpdatePhoneServiceStatus(obPhoneServiceStatus obj);

        Task<Member> AddMe(Member obj);
        Task<Token> GenerateAccessTokenAsync(Token obj);
        Task<Token> GenerateNewAccessToken(Token obj);
        /// <summary>
        /// Unlike GenerateNewAccessToken, this takes the previous token's parts as separate
        /// arguments; PrevAccessTokenCreatedOn is nullable, so a caller without a stored creation
        /// time may pass null.
        /// </summary>
        Task<Token> GenerateNewAccessTokenN(string Userid, string PreviousAccessTokenId, string PreviousAccessToken, System.DateTime? PrevAccessTokenCreatedOn);
        Task<Token> AuthenticateAsync(Token token);
        Task<Member> GetUserSignUpInfo(Token obj);

        Task<PassResetObject> SendPasswordResetLink(PassResetObject obj);

        Task<PassResetObject> GenerateAccessTokenPassReset(PassResetObject obj);

        Task<IEnumerable<PhoneOb>> ReadUserPhoneNos(Member obj);

        /// <summary>
        /// Marked Obsolete with a message; InsertUserPhoneV1 has the identical PhoneOb-in,
        /// PhoneOb-out signature.
        /// </summary>
        [System.Obsolete("Deprecated. commented on 26122019")]
        Task<PhoneOb> InsertUserPhone(PhoneOb obj);

        Task<PhoneOb> InsertUserPhoneV1(PhoneOb obj);

        Task<GenObj> DeleteUserPhone(PhoneOb obj);

        Task<PhoneOb> IsUserPhoneNoVerified(PhoneOb obj);

        /// <summary>
        /// Same signature as IsUserPhoneNoVerified; the sign-up case is chosen by calling this
        /// method, not by an argument.
        /// </summary>
        Task<PhoneOb> IsUserPhoneNoVerifiedForSignUp(PhoneOb obj);

        Task<obCurrency> GetExchangeRateUSDToINRSingle();

        Task<BillingAccountInfo> GetCurrentBalance(string uid, FetchBillingInfo fetchBillingInfo);

        Task<SessionRequestObject> AddChatSession(SessionRequestObject obj);
        Task<IEnumerable<ChatMsg>> GetChatMsgsAsync(string userid, string euid, string chatid, string lastid);
        Task<IEnumerable<ChatMsg>> GetChatTranscript(string userid, string chatid, string rowstobedone, string rowsdone);
        Task<SessionRequestObject> GetChatSessionDetailsForTranscript(string userid, string chatid);

        Task<GenObj> UpdateUserInSessionStatus(SessionRequestObject obj);

        Task<GenObj> UpdateUserOnlineStatusByMsngr(obUserOnlineStatus obj);
        Task<obUserOnlineStatus> ManageUserMsngrMappingAndSyncOnlineStatus(obUserOnlineStatus obj);
        Task<GenObj> UpdateCMRchdStatusByAppAndUserOnlineStatusByCM(obCMNotification obj);

        Task<GenObj> UpdateUserInviteRequestTempLock(SessionRequestObject obj);

        /// <summary>
        /// The bool has no default, so each call site must state explicitly whether ending and
        /// notifying happen in one step.
        /// </summary>
        Task<GenObj> EndPhoneSession(SessionRequestObject obj, bool EndSessionAndNotifyInOneStep);

        Task<bool> IsRatingReqdOnPhoneEnd(SessionRequestObject obj);

        Task<SessionRequestObject> CloseSession(SessionRequestObject obj);

        Task<SessionRequestObject> ExtendSession(SessionRequestObject obj);

        Task<SessionRequestObject> UpdateSessionClientAccountStatus(SessionRequestObject obj);

        Task<SessionRequestObject> UpdateSessionExpertAccountStatus(SessionRequestObject obj);

        /// <summary>
        /// sendNotificationViaWebapi has no default, so every caller must choose explicitly.
        /// </summary>
        Task<ChatMsg> AddChatMessage(ChatMsg obj, bool sendNotificationViaWebapi);
        Task<ChatMsg> UpdateChatMessageRecdStatus(ChatMsg obj);

        Task<SessionRequestObject> GetPreDefinedFreeDurationForUser(SessionRequestObject obj);
        Task<SessionRequestObject> GetFreeDurationAllowedForUser(SessionRequestObject obj);

        Task<GenObj> InitiatePhoneCall(SessionRequestObject obj);

        Task<GenObj> InitiatePhoneCallDirectProcess(SessionRequestObject obj);

        Task<IEnumerable<obCountry>> ReadCallGeoPermittedCountries();
        Task<SessionRequestObject> ReadFreeSessionWoFundsAllowed(SessionRequestObject obj);
        Task<obSessionAllowed> ReadSessionWithMinPriceRangeAllowed(obSessionAllowed obj);

        /// <summary>
        /// Marked Obsolete with no message; SetMyAvailabilityStatusV2 has the same
        /// AvailabilityStatus in and out.
        /// </summary>
        [System.Obsolete]
        Task<AvailabilityStatus> SetMyAvailabilityStatus(AvailabilityStatus obj);

        Task<AvailabilityStatus> SetMyAvailabilityStatusV2(AvailabilityStatus obj);

        Task<AvailabilityStatus> GetUserAvailability(AvailabilityStatus obj);

        Task<AvailabilityStatus> GetUserAvailabilityV1(AvailabilityStatus obj);

        /// <summary>
        /// Every id and paging argument is a string, so callers format numbers themselves; for
        /// example, a page of 20 is passed as "20".
        /// </summary>
        Task<IEnumerable<MBMessage>> GetMailBoxAllAsync(string uid, string access_token, string mailboxtypeid, string pagesize, string latestmsgid, string lastmsgid, string postRequestId);

        Task<bool> ActionMailBoxAsync(MBMessage obj);

        Task<MBMessage> AddMailBoxMessageAsync(MBMessage obj);

        Task<MBMessage> AddMailBoxMessageNew(MBMessage obj);

        Task<obPostRequest> AddPostRequest(obPostRequest obj);

        Task<IEnumerable<obPostRequest>> ReadMyPostedRequests(string uid, bool isRequestExpired, string pagesize, string rowsdone);

        /// <summary>
        /// pagesize is a byte (0 to 255), so an int page size needs a cast; in an unchecked context
        /// (byte)300 wraps to 44.
        /// </summary>
        Task<IEnumerable<obPostRequest>> ReadActivePostedRequests(string UserId, string CategoryId, string ClusterId, byte pagesize, int rowsDone);

        Task<Expert> AllocateExpertToPostRequest(obPostRequest obj);

        Task<BillingAccountInfo> ReadClientCurrentBalanceWithExRates(string uid);

        Task<IEnumerable<BillingAccount>> GetClientBillingAccountAsync(string userid, string billingtypeid, int rows, int rowsdone);
        Task<IEnumerable<BillingAccount>> GetExpertBillingAccountAsync(string userid, string billingtypeid, int rows, int rowsdone);

        /// <summary>
        /// Unlike the two account reads above, this takes no rows-done count; its position comes
        /// from the long AccountId together with FetchOld, and pagesize is a byte.
        /// </summary>
        Task<IEnumerable<BillingAccount>> GetBillingStatementAsync(string userid, string billingtypeid, bool FetchOld, long AccountId, byte pagesize);

        /// <summary>
        /// RefTypeId is a byte, so reference type codes above 255 cannot be passed.
        /// </summary>
        Task<BillingDetail> GetBillDetails(string uid, string RefId, byte RefTypeId);

        Task<BillingAccount> InsertClientAccountCredit(BillingAccount obj);

        Task<BillingAccount> InsertClientAccountDebit(BillingAccount obj);

        Task<BillingAccount> InsertExpertAccountCredit(BillingAccount obj);

        Task<BillingAccount> InsertExpertAccountDebit(BillingAccount obj);

        Task<SessionRequestObject> CalculateExpertEarningsForSession(SessionRequestObject obj);

        Task<bool> SyncClientAccountForAllTypes(BillingAccount obj);

        Task<bool> UpdateExpertEarningsInExpertAccountForAllTypes(BillingAccount obj);

        Task<obShoppingCart> AddCartItem(obShoppingCart obj);

        Task<obShoppingCart> AddCartItemsInIntermediate(obShoppingCart obj);

        Task<ShoppingPersonBasicDetails> AddCartFirstPersonDetails(ShoppingPersonBasicDetails obj);

        Task<obReadingDetails> AddUserReadingDetails(obReadingDetails obj);

        Task<IEnumerable<obShoppingCart>> ReadCartItems(string UserId);

        /// <summary>
        /// pageSize is a byte (at most 255) and rowsDone is a short, so the offset cannot exceed
        /// 32767.
        /// </summary>
        Task<IEnumerable<obShoppingCart>> ReadMyReadingsAndItemsBilled(string UserId, byte pageSize, short rowsDone);

        Task<IEnumerable<obShoppingCart>> ReadPendingItems(string UserId, byte pageSize, short rowsDone);

        Task<IEnumerable<obShoppingCart>> ReadCartItemsIntermediate(string UserId, string ShoppingCartGroupId);

        Task<ShoppingPersonBasicDetails> ReadCartReadingDetails(string UserId, string ShoppingCartId);

        Task<obShoppingCart> UpdateCartWithRecentPrice(obShoppingCart obj);

        Task<obShoppingCart> UpdateCartConvertedToOrder(obShoppingCart obj);

        Task<obShoppingCart> RemoveCartItem(obShoppingCart obj);

        Task<obString> GetCountCartItems(string uid);

        Task<obShoppingCart> ReadCartItem(string UserId, string ShoppingCartId);

        Task<obOrder> AddOrder(obOrder obj);

        Task<obOrder> AddOrderFromExistingOrder(obOrder obj);

        Task<bool> UpdateOrderStatusOnFundsAllocation(obOrder obj);

        Task<obOrder> ReadOrder(string UserId, string OrderId);

        /// <summary>
        /// All three trailing parameters have defaults, so ReadMyOrders(uid) is the same call as
        /// ReadMyOrders(uid, 20, 0, true).
        /// </summary>
        Task<IEnumerable<obOrder>> ReadMyOrders(string UserId, byte rowstobeDone = 20, int rowsdone = 0, bool DoNotShowOldPendingOrders = true);

        Task<ShoppingPersonBasicDetails> ReadOrderReadingDetails(string UserId, string OrderItemId);

        Task<bool> UpdateOrderClientMISUpdatedStatus(obOrder obj);

        Task<IEnumerable<obShoppingCart>> ReadOrderItems(string UserId, string OrderId);

        /// <summary>
        /// The same byte/short paging limits as ReadMyReadingsAndItemsBilled apply here;
        /// _itemDeliveryStatus is required and has no default.
        /// </summary>
        Task<IEnumerable<obShoppingCart>> ReadOrderItemsPaidByUser(string UserId, string ExpertUserId, byte rowsTobeDone, short rowsDone, ItemDeliveryStatus _itemDeliveryStatus);

        Task<obOrder> UpdateOrderStatusBeforePGForRetryOrder(obOrder obj);

        Task<obOrder> UpdateOrderStatusAndClientAccountAfterPG(obOrder obj);

        Task<obShoppingCart> ReadOrderItem(string UserId, string OrderItemId);

        Task<IEnumerable<obShoppingCart>> ReadMyClientSessionsCompleted(string userid, byte pagesize, int rowsDone);

        Task<IEnumerable<obShoppingCart>> ReadMyClientSessionsPending(string userid, byte pagesize, int rowsDone);

        Task<IEnumerable<Category>> GetCategoriesAdviceAsync(string parentcategoryid);

        /// <summary>
        /// Only pagesize has a default, so GetPujaCategoriesAsync(0) is the same call as
        /// GetPujaCategoriesAsync(0, 20).
        /// </summary>
        Task<IEnumerable<Category>> GetPujaCategoriesAsync(int rowsdone, int pagesize = 20);

        Task<Item> GetServiceDetailAsync(long serviceid);

        Task<IEnumerable<Item>> ReadServicesPujaAsync(int pcid, int rowsdone, int pagesize = 20);

        /// <summary>
        /// Unlike the puja read, which takes an int pcid, this takes a long ExpertId; pagesize
        /// again defaults to 20.
        /// </summary>
        Task<IEnumerable<Item>> ReadServicesExpertAsync(long ExpertId, int rowsdone, int pagesize = 20);

        Task<Item> GetInfoTypeIdForService(long serviceid);

        Task<obString> GetNearestPujaDate();

        /// <summary>
        /// As with GetMailBoxAllAsync, the ids and paging bounds are strings that callers must
        /// format themselves.
        /// </summary>
        Task<IEnumerable<MBMessage>> GetMailBoxThreadMessagesAsync(string uid, string access_token, string mailboxid, string pagesize, string smallmsgid, string largemsgid, string otherpersonuserid);

        Task<MBInfoOth> GetCountUnreadMailBoxThreads(string uid, string access_token);

        Task<MBInfoOth> GetMailBoxId(string uid, string OtherPersonUserId);

        Task<MBInfoOth> GetMailBoxIdForPR(string uid, string OtherPersonUserId, string PostRequestId);

        Task<MBInfoOth> ReadRecentMailBoxIdWPRStatus(string uid, string OtherPersonUserId, string PostRequestId);

        Task<obMessenger> GenerateMessengerInfoAsync(obMessenger obj);

        Task<obDeviceInfo> AddMsngrNDeviceInfo(obDeviceInfo obj);

        Task<obDeviceInfo> UpdateMsngrDeviceInfo(obDeviceInfo obj);

        Task<AppVersionObject> IsVersionUpdateRequired(string currentversion, AppType _AppType, AppName _AppName, AppModuleType _AppModuleType);

        /// <summary>
        /// Takes the same arguments as IsVersionUpdateRequired plus currentVersionCode, and returns
        /// AppVersionObjectXAM instead of AppVersionObject.
        /// </summary>
        Task<AppVersionObjectXAM> GetVersionToUpdateXAM(string currentversion, string currentVersionCode, AppType _AppType, AppName _AppName, AppModuleType _AppModuleType);

        Task<obWpiTokenResp> GetWebAPIToken(string username, string password);

        Task<IEnumerable<AppUrlObject>> ReadAppUrls(string siteid);

        Task<obFirebase> AddFirebaseToken(obFirebase obj);

        Task<obCMToken> AddCMTokenProcess(obCMToken obj);

        /// <summary>
        /// Marked Obsolete; SendOTPNew takes the same obOTP and returns GenObj.
        /// </summary>
        [System.Obsolete("Deprecated. commented on 26122019")]
        Task<GenObj> SendOTP(obOTP obj);
        Task<GenObj> SendOTPNew(obOTP obj);

        /// <summary>
        /// Marked Obsolete; VerifyOTPV1 has the identical obOTP-in, GenObj-out signature.
        /// </summary>
        [System.Obsolete("Deprecated. commented on 26122019")]
        Task<GenObj> VerifyOTP(obOTP obj);
        Task<GenObj> VerifyOTPV1(obOTP obj);

        Task<IEnumerable<obSunSign>> ReadSunSignsAll(obSunSign obj);

        Task<obSunSign> ReadSunSignForecast(obSunSign obj);

        Task<obRating> AddRating(obRating obj);

        Task<IEnumerable<obImage>> ReadImages(obImage obj);

        /// <summary>
        /// Returns the raw bytes at imageUrl; turning them into an image is left to the caller.
        /// </summary>
        Task<byte[]> DownloadImage(string imageUrl);

        Task<GenObj> InsertLoggingDataTest(obString obj);

        Task<GenObj> InsertBgSignalData(GenObj obj);

        Task<string> FetchVisitorCookie(Member obj);
    }
}

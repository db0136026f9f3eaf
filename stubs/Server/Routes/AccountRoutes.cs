// Stand-in for the vendor's account API: sign-up (AddMe, IsEmailAvailable), e-mail and SMS OTPs, the app's
// access tokens and password check, sign-up info, visitor cookies, profile update and password reset.
// OTPs and reset links go to the log (Store.Send) instead of SMS and e-mail.
using System;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class AccountRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("AddMe", AddMe);
            routes.Add("IsEmailAvailable", IsEmailAvailable);
            routes.Add("SendOTP", SendOtp);
            routes.Add("SendOTPNew", SendOtp);
            routes.Add("VerifyOTP", VerifyOtp);
            routes.Add("VerifyOTPV1", VerifyOtp);
            routes.Add("IsUserPhoneNoVerifiedForSignUp", IsUserPhoneNoVerified);
            routes.Add("IsUserPhoneNoVerified", IsUserPhoneNoVerified);
            routes.Add("GenerateAccessTokenAsync", GenerateAccessTokenAsync);
            routes.Add("GenerateNewAccessToken", call => RenewAccessToken(call, call.As<Token>()));
            routes.Add("GenerateNewAccessTokenN", call => RenewAccessToken(call, new Token
            {
                UserId = call.Arg<string>("Userid"),
                Id = call.Arg<string>("PreviousAccessTokenId"),
                AccessToken = call.Arg<string>("PreviousAccessToken")
            }));
            routes.Add("AuthenticateAsync", AuthenticateAsync);
            routes.Add("AuthenticateAsyncNew", AuthenticateAsyncNew);
            routes.Add("GetUserSignUpInfo", GetUserSignUpInfo);
            routes.Add("FetchVisitorCookie", FetchVisitorCookie, forMember: true);
            routes.Add("UpdateUserProfileInfo", UpdateUserProfileInfo, forMember: true);
            routes.Add("GenerateAccessTokenPassReset", GenerateAccessTokenPassReset);
            routes.Add("SendPasswordResetLink", SendPasswordResetLink);
        }

        #region Sign-up

        /// <summary>
        /// Adds a member. E-mail sign-up: a taken address answers Id null with EmailAddressExists, a phone
        /// another member has answers PhoneExists. Facebook sign-up of a known address answers
        /// Unsuccessful with SignUpError EmailAddress and that member's Id. The e-mail and phone count
        /// as verified only when the server verified their OTP.
        /// </summary>
        private static object AddMe(ApiCall call)
        {
            Store store = call.Store;
            Member m = call.As<Member>();
            string email = (m.EmailAddress ?? "").Trim();
            bool social = m.SignUpSocialSite.HasValue || m.SignUpMode == SignUpMode.FacebookAccountUsed
                || m.SignUpMode == SignUpMode.SocialMediaSignUp || m.SignUpMode == SignUpMode.Social;

            if (email.Length == 0 || !email.Contains("@"))
            {
                return Refused(new Member { ReturnStatus = ReturnStatus.Unsuccessful, SignUpError = SignUpError.EmailAddress, ErrMsg = "sign-up without an e-mail address" });
            }
            Account existing = store.FindByEmail(email);
            if (existing != null)
            {
                if (social)
                {
                    if (string.IsNullOrEmpty(existing.Profile.FBUserId))
                    {
                        existing.Profile.FBUserId = m.FBUserId;
                    }
                    return new Member
                    {
                        Id = existing.Profile.Id,
                        ScreenName = existing.Profile.ScreenName,
                        UserType = existing.Profile.UserType,
                        ReturnStatus = ReturnStatus.Unsuccessful,
                        SignUpError = SignUpError.EmailAddress
                    };
                }
                return Refused(new Member { ReturnStatus = ReturnStatus.Unsuccessful, SignUpError = SignUpError.EmailAddressExists, ErrMsg = "sign-up of a registered e-mail address " + email });
            }
            if (!social && string.IsNullOrEmpty(m.Password))
            {
                return Refused(new Member { ReturnStatus = ReturnStatus.Unsuccessful, SignUpError = SignUpError.None, ErrMsg = "sign-up without a password" });
            }
            PhoneOb phone = m.Phones?.FirstOrDefault(p => Store.PhoneKey(p) != null);
            string phoneKey = Store.PhoneKey(phone);
            if (phoneKey != null && store.FindByPhone(phoneKey) != null)
            {
                return Refused(new Member { ReturnStatus = ReturnStatus.Unsuccessful, SignUpError = SignUpError.PhoneExists, ErrMsg = "sign-up with a registered phone number " + phoneKey });
            }

            string firstName = (m.FirstName ?? "").Trim();
            string lastName = (m.LastName ?? "").Trim();
            Member profile = new Member
            {
                EmailAddress = email,
                Password = m.Password ?? "",
                FirstName = firstName,
                LastName = lastName,
                ScreenName = string.IsNullOrWhiteSpace(m.ScreenName) ? (firstName + " " + lastName).Trim() : m.ScreenName.Trim(),
                Gender = m.Gender,
                DateOfBirth = m.DateOfBirth,
                UserType = "1",
                PrimaryCurrency = !string.IsNullOrEmpty(m.PrimaryCurrency) ? m.PrimaryCurrency
                    : (phoneKey == null || phoneKey.StartsWith("+91-") ? "INR" : "USD"),
                IsEmailVerified = social || store.IsVerified(OtpChannel.Email, email.ToLowerInvariant(), 0),
                SignUpMode = m.SignUpMode ?? SignUpMode.EmailAddress,
                SignUpSocialSite = m.SignUpSocialSite,
                FBUserId = m.FBUserId,
                SiteId = m.SiteId
            };
            if (phone != null)
            {
                PhoneOb p = CopyPhone(phone);
                p.IsVerified = store.IsVerified(OtpChannel.Sms, phoneKey, 0);
                profile.Phones.Add(p);
            }
            Account account = store.AddAccount(profile);
            foreach (PhoneOb p in profile.Phones)
            {
                p.UserId = profile.Id;
            }
            MessengerRecord messenger = store.FindMessenger(m.MessengerId);
            if (messenger != null)
            {
                messenger.UserId = account.Id;
            }
            Log.Line("[member] " + account.Id + " signed up: " + email + " (" + profile.ScreenName + ")"
                + (profile.IsEmailVerified ? "" : ", e-mail not verified"));

            Member reply = account.ToMember();
            reply.ReturnStatus = ReturnStatus.Successful;
            reply.SignUpError = SignUpError.None;
            return reply;
        }

        private static object IsEmailAvailable(ApiCall call)
        {
            string email = (call.Arg<string>("email") ?? "").Trim();
            return email.Contains("@") && call.Store.FindByEmail(email) == null;
        }

        #endregion

        #region OTP

        /// <summary>
        /// Sends a new code by e-mail (OTPCommMode Email) or SMS (any other mode, to PhoneOb). Answers
        /// Successful for e-mail; for SMS, OK when the number is one of the member's call numbers (the
        /// phone pages' convention) and SUCCESS otherwise (sign-up and profile pages); Failed when the
        /// address is missing or taken, or after too many codes.
        /// </summary>
        private static object SendOtp(ApiCall call)
        {
            Store store = call.Store;
            OtpRequest r = new OtpRequest(call);
            if (r.Address == null)
            {
                return Failed("no e-mail address or phone number");
            }
            Account owner = r.IsEmail ? store.FindByEmail(r.Address) : null;
            if (owner != null && owner.Id != r.UserId)
            {
                return Failed("e-mail address belongs to another member");
            }
            if (store.RecentOtps(r.Channel, r.Address).Count >= Store.OtpMaxSendsPerLifetime)
            {
                return Failed("too many codes sent to " + r.Address + "; try again later");
            }

            OtpRecord otp = store.AddOtp(r.Channel, r.Address, r.UserId);
            if (r.IsEmail)
            {
                store.Send("mail", r.Address, "e-mail verification code " + otp.Code, otp.Code);
            }
            else
            {
                store.Send("sms", r.Address.Replace("-", " "), "OTP " + otp.Code, otp.Code);
            }
            return new GenObj { Id = Id(otp.Id), ReturnStatus = SuccessStatus(store, r) };
        }

        /// <summary>
        /// Checks the code against the newest one sent to the address (10 minutes, 5 wrong tries). A right
        /// code answers the verification id in Id, with the same success status as SendOtp, and marks the
        /// member's e-mail or phone verified when the OTP was for a member.
        /// </summary>
        private static object VerifyOtp(ApiCall call)
        {
            Store store = call.Store;
            OtpRequest r = new OtpRequest(call);
            if (r.Address == null)
            {
                return Failed("no e-mail address or phone number");
            }
            OtpRecord otp = store.RecentOtps(r.Channel, r.Address).LastOrDefault();
            if (otp == null)
            {
                return Failed("no code was sent to " + r.Address + " in the last " + Store.OtpLifetime.TotalMinutes + " minutes");
            }
            if (otp.WrongTries >= Store.OtpMaxWrongTries)
            {
                return Failed("too many wrong codes for " + r.Address + "; ask for a new one");
            }
            if ((r.Otp.VerificationCode ?? "").Trim() != otp.Code)
            {
                otp.WrongTries++;
                return Failed("wrong code for " + r.Address + " (" + otp.WrongTries + " of " + Store.OtpMaxWrongTries + ")");
            }

            otp.Verified = true;
            Account member = store.Find(r.UserId);
            if (member != null)
            {
                if (r.IsEmail && string.Equals(member.Profile.EmailAddress, r.Address, StringComparison.OrdinalIgnoreCase))
                {
                    member.Profile.IsEmailVerified = true;
                }
                foreach (PhoneOb p in member.Profile.Phones.Concat(member.CallPhones).Where(p => !r.IsEmail && Store.PhoneKey(p) == r.Address))
                {
                    p.IsVerified = true;
                }
            }
            Log.Line("[otp] " + r.Address + ": verified (id " + otp.Id + ")");
            return new GenObj { Id = Id(otp.Id), ReturnStatus = SuccessStatus(store, r) };
        }

        /// <summary>
        /// The phone sent back with IsVerified: true when the member's own phone with that number is
        /// verified, or a code sent to it was verified (during sign-up or by this member).
        /// </summary>
        private static object IsUserPhoneNoVerified(ApiCall call)
        {
            Store store = call.Store;
            PhoneOb phone = call.As<PhoneOb>();
            string key = Store.PhoneKey(phone);
            long userId = Store.ParseId(phone.UserId);
            Account member = store.Find(userId);
            bool own = member != null && member.Profile.Phones.Concat(member.CallPhones).Any(p => p.IsVerified && Store.PhoneKey(p) == key);
            PhoneOb reply = CopyPhone(phone);
            reply.IsVerified = key != null && (own || store.IsVerified(OtpChannel.Sms, key, userId));
            reply.ReturnStatus = key == null ? ReturnStatus.Failed : ReturnStatus.Success;
            return reply;
        }

        /// <summary>
        /// An obOTP as both OTP routes read it: e-mail (OTPCommMode Email) or SMS (any other mode), and the
        /// address (lower-case e-mail, or the phone key of PhoneOb, else of the older CountryCode / PhoneNo).
        /// </summary>
        private sealed class OtpRequest
        {
            public OtpRequest(ApiCall call)
            {
                Otp = call.As<obOTP>();
                UserId = Store.ParseId(Otp.UserId);
                IsEmail = Otp.OTPCommMode == OTPCommMode.Email || Otp.OTPCommMode == OTPCommMode.EmailAddress;
                Channel = IsEmail ? OtpChannel.Email : OtpChannel.Sms;
                if (IsEmail)
                {
                    string address = (Otp.EmailAddress ?? "").Trim().ToLowerInvariant();
                    Address = address.Contains("@") ? address : null;
                }
                else
                {
                    Address = Store.PhoneKey(Otp.PhoneOb) ?? Store.PhoneKey(Otp.CountryCode, Otp.PhoneNo);
                }
            }

            public obOTP Otp { get; }

            public long UserId { get; }

            public bool IsEmail { get; }

            public OtpChannel Channel { get; }

            public string Address { get; }
        }

        private static ReturnStatus SuccessStatus(Store store, OtpRequest r)
        {
            if (r.IsEmail)
            {
                return ReturnStatus.Successful;
            }
            Account member = store.Find(r.UserId);
            return member != null && member.CallPhones.Any(p => Store.PhoneKey(p) == r.Address) ? ReturnStatus.OK : ReturnStatus.SUCCESS;
        }

        private static GenObj Failed(string why)
        {
            Log.Line("[otp] refused: " + why);
            return new GenObj { ReturnStatus = ReturnStatus.Failed, ErrMsg = why };
        }

        #endregion

        #region Access token and password check

        /// <summary>
        /// Issues an access token for the member with the e-mail address (sign-in, sign-up) or the user
        /// id (auto sign-in). An unknown member answers UserId "0".
        /// </summary>
        private static object GenerateAccessTokenAsync(ApiCall call)
        {
            Store store = call.Store;
            Token t = call.As<Token>();
            Account member = !string.IsNullOrWhiteSpace(t.EmailAddress) ? store.FindByEmail(t.EmailAddress) : store.Find(Store.ParseId(t.UserId));
            if (member == null)
            {
                return new Token { UserId = "0", EmailAddress = t.EmailAddress, ReturnStatus = AuthReturnStatus.None };
            }
            return ToToken(store.IssueAccessToken(member.Id), member);
        }

        /// <summary>
        /// Exchanges a live access token for a new one (the old one stops working); null when the
        /// token is not the member's.
        /// </summary>
        private static object RenewAccessToken(ApiCall call, Token t)
        {
            Store store = call.Store;
            long userId = Store.ParseId(t.UserId);
            IssuedToken old = store.FindAccessToken(userId, t.Id, t.AccessToken);
            Account member = store.Find(userId);
            if (old == null || member == null)
            {
                Log.Line("[auth] access token of user " + t.UserId + " not renewed: unknown token");
                return null;
            }
            old.Revoked = true;
            return ToToken(store.IssueAccessToken(userId), member);
        }

        /// <summary>
        /// Success when the access token is the member's live one (the Token carries no password).
        /// </summary>
        private static object AuthenticateAsync(ApiCall call)
        {
            Token t = call.As<Token>();
            long userId = Store.ParseId(t.UserId);
            IssuedToken token = call.Store.FindAccessToken(userId, t.Id, t.AccessToken);
            return new Token
            {
                UserId = t.UserId,
                Id = t.Id,
                AccessToken = t.AccessToken,
                ReturnStatus = token != null ? AuthReturnStatus.Success : AuthReturnStatus.None
            };
        }

        /// <summary>
        /// Success when the access token is the member's and the password is right.
        /// </summary>
        private static object AuthenticateAsyncNew(ApiCall call)
        {
            Store store = call.Store;
            string userIdText = call.Arg<string>("userid");
            long userId = Store.ParseId(userIdText);
            string tokenId = call.Arg<string>("accesstokenid");
            string accessToken = call.Arg<string>("accesstoken");
            Account member = store.Find(userId);
            IssuedToken token = store.FindAccessToken(userId, tokenId, accessToken);
            bool passwordRight = member != null && !string.IsNullOrEmpty(member.Profile.Password) && member.Profile.Password == call.Arg<string>("password");
            if (token == null || !passwordRight)
            {
                Log.Line("[auth] user " + userIdText + ": " + (token == null ? "access token unknown" : "wrong password"));
            }
            return new Token
            {
                UserId = userIdText,
                Id = tokenId,
                AccessToken = accessToken,
                EmailAddress = member?.Profile.EmailAddress,
                ReturnStatus = token != null && passwordRight ? AuthReturnStatus.Success : AuthReturnStatus.None
            };
        }

        private static Token ToToken(IssuedToken token, Account member)
        {
            return new Token
            {
                Id = Id(token.Id),
                UserId = Id(token.UserId),
                EmailAddress = member.Profile.EmailAddress,
                AccessToken = token.Value,
                CreatedOn = token.CreatedOn,
                ReturnStatus = AuthReturnStatus.Success
            };
        }

        #endregion

        #region Member profile

        /// <summary>
        /// The member's sign-up info (null for an unknown member or an access token that is not his).
        /// SignUpError OTPVerificationNotDone tells the app that an e-mail sign-up never verified the
        /// address.
        /// </summary>
        private static object GetUserSignUpInfo(ApiCall call)
        {
            Token t = call.As<Token>();
            Account member = call.Member(t.UserId);
            if (member == null)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(t.AccessToken) && call.Store.FindAccessToken(member.Id, t.Id, t.AccessToken) == null)
            {
                Log.Line("[auth] sign-up info of user " + member.Id + " refused: access token unknown");
                return null;
            }
            Member reply = member.ToMember();
            reply.ReturnStatus = ReturnStatus.Success;
            reply.SignUpError = !member.IsSocialSignUp && !member.Profile.IsEmailVerified ? SignUpError.OTPVerificationNotDone : SignUpError.None;
            return reply;
        }

        /// <summary>
        /// The web site's visitor cookies for the member, in Set-Cookie syntax separated by commas.
        /// </summary>
        private static object FetchVisitorCookie(ApiCall call)
        {
            Member m = call.As<Member>();
            Account member = call.Member(m.Id);
            if (member == null)
            {
                return null;
            }
            if (member.VisitorId == null)
            {
                member.VisitorId = Guid.NewGuid().ToString("N");
            }
            return "vid=" + member.VisitorId + "; path=/,vuid=" + member.Id + "; path=/";
        }

        /// <summary>
        /// Saves names, screen name, gender, date of birth, e-mail and phone. An e-mail or screen name
        /// another member has answers Error with EmailNotAvailable / ScreenNameNotAvailable. A changed
        /// e-mail or phone counts as verified only when its OTP was verified. The password is not changed
        /// here (only through the reset link).
        /// </summary>
        private static object UpdateUserProfileInfo(ApiCall call)
        {
            Store store = call.Store;
            Member m = call.As<Member>();
            Account member = call.Member(m.Id);
            if (member == null)
            {
                return Refused(new Member { ReturnStatus = ReturnStatus.Error, ErrMsg = "profile update of unknown member " + m.Id });
            }
            Member profile = member.Profile;
            string email = (m.EmailAddress ?? "").Trim();
            if (email.Length > 0 && !string.Equals(email, profile.EmailAddress, StringComparison.OrdinalIgnoreCase))
            {
                Account other = store.FindByEmail(email);
                if (other != null && other != member)
                {
                    return Refused(new Member { Id = profile.Id, ReturnStatus = ReturnStatus.Error, SignUpError = SignUpError.EmailNotAvailable, ErrMsg = "profile update of " + profile.Id + " to another member's e-mail address" });
                }
            }
            string screenName = (m.ScreenName ?? "").Trim();
            if (screenName.Length > 0 && store.Accounts.Values.Any(a => a != member && string.Equals(a.Profile.ScreenName, screenName, StringComparison.OrdinalIgnoreCase)))
            {
                return Refused(new Member { Id = profile.Id, ReturnStatus = ReturnStatus.Error, SignUpError = SignUpError.ScreenNameNotAvailable, ErrMsg = "profile update of " + profile.Id + " to another member's screen name" });
            }

            if (email.Length > 0 && !string.Equals(email, profile.EmailAddress, StringComparison.OrdinalIgnoreCase))
            {
                profile.EmailAddress = email;
                profile.IsEmailVerified = store.IsVerified(OtpChannel.Email, email.ToLowerInvariant(), member.Id);
                Log.Line("[member] " + member.Id + " e-mail changed to " + email + (profile.IsEmailVerified ? "" : " (not verified)"));
            }
            profile.FirstName = m.FirstName == null ? profile.FirstName : m.FirstName.Trim();
            profile.LastName = m.LastName == null ? profile.LastName : m.LastName.Trim();
            profile.ScreenName = screenName.Length > 0 ? screenName : (profile.FirstName + " " + profile.LastName).Trim();
            profile.Gender = m.Gender ?? profile.Gender;
            profile.DateOfBirth = m.DateOfBirth ?? profile.DateOfBirth;
            if (m.Phones != null && m.Phones.Any(p => Store.PhoneKey(p) != null))
            {
                var phones = m.Phones.Where(p => Store.PhoneKey(p) != null).Select(p =>
                {
                    string key = Store.PhoneKey(p);
                    PhoneOb copy = CopyPhone(p);
                    copy.UserId = profile.Id;
                    copy.IsVerified = profile.Phones.Any(old => old.IsVerified && Store.PhoneKey(old) == key) || store.IsVerified(OtpChannel.Sms, key, member.Id);
                    return copy;
                }).ToList();
                profile.Phones = phones;
            }
            profile.UpdatedOn = DateTime.UtcNow;
            Log.Line("[member] " + member.Id + " profile updated");

            Member reply = member.ToMember();
            reply.ReturnStatus = ReturnStatus.Success;
            return reply;
        }

        private static Member Refused(Member reply)
        {
            Log.Line("[member] refused: " + reply.ErrMsg);
            return reply;
        }

        internal static PhoneOb CopyPhone(PhoneOb p)
        {
            PhoneOb copy = new PhoneOb
            {
                Id = p.Id,
                UserId = p.UserId,
                PhoneNoWoC = string.IsNullOrWhiteSpace(p.PhoneNoWoC) ? p.PhoneNo : p.PhoneNoWoC,
                PhoneNo = p.PhoneNo,
                IsVerified = p.IsVerified,
                Info = p.Info
            };
            copy.Country.Code = p.Country != null && !string.IsNullOrEmpty(p.Country.Code) ? p.Country.Code : p.CountryCode;
            copy.Country.Name = p.Country?.Name;
            copy.Country.ISO = p.Country != null && !string.IsNullOrEmpty(p.Country.ISO) ? p.Country.ISO : p.ISO;
            copy.CountryCode = copy.Country.Code;
            copy.ISO = copy.Country.ISO;
            return copy;
        }

        #endregion

        #region Password reset

        /// <summary>
        /// First step of "forgot password": a reset token for the member with the e-mail address, or
        /// Failure with UserNotExists.
        /// </summary>
        private static object GenerateAccessTokenPassReset(ApiCall call)
        {
            Store store = call.Store;
            PassResetObject p = call.As<PassResetObject>();
            Account member = store.FindByEmail(p.EmailAddress);
            if (member == null)
            {
                return new PassResetObject { EmailAddress = p.EmailAddress, ReturnStatus = ReturnStatus.Failure, ReturnStatusReason = PassResetLinkReturnStatusReason.UserNotExists };
            }
            PassResetRecord reset = store.AddPassReset(member.Id);
            return new PassResetObject
            {
                UserId = Id(member.Id),
                EmailAddress = member.Profile.EmailAddress,
                AccessToken = reset.Token,
                AccessTokenId = reset.Id,
                ReturnStatus = ReturnStatus.Success
            };
        }

        /// <summary>
        /// Second step: with a reset token from the first, mails (logs) the link to the reset page.
        /// Failure with UserNotExists for an unknown address, ErrorInGeneratingToken for a token that
        /// is not the member's, used or older than an hour.
        /// </summary>
        private static object SendPasswordResetLink(ApiCall call)
        {
            Store store = call.Store;
            PassResetObject p = call.As<PassResetObject>();
            Account member = store.FindByEmail(p.EmailAddress);
            if (member == null || (!string.IsNullOrEmpty(p.UserId) && Store.ParseId(p.UserId) != member.Id))
            {
                return new PassResetObject { EmailAddress = p.EmailAddress, ReturnStatus = ReturnStatus.Failure, ReturnStatusReason = PassResetLinkReturnStatusReason.UserNotExists };
            }
            DateTime from = DateTime.UtcNow - Store.PassResetLifetime;
            PassResetRecord reset = store.PassResets.FirstOrDefault(r => r.Id == p.AccessTokenId && r.Token == p.AccessToken
                && r.UserId == member.Id && !r.Used && r.CreatedOn > from);
            if (reset == null)
            {
                return new PassResetObject { EmailAddress = p.EmailAddress, ReturnStatus = ReturnStatus.Failure, ReturnStatusReason = PassResetLinkReturnStatusReason.ErrorInGeneratingToken };
            }
            reset.LinkCode = System.Security.Cryptography.RandomNumberGenerator.GetHexString(24, true);
            string link = call.BaseUrl + "account/resetpassword?code=" + reset.LinkCode;
            store.Send("mail", member.Profile.EmailAddress, "password reset link " + link, reset.LinkCode);
            return new PassResetObject
            {
                UserId = Id(member.Id),
                EmailAddress = member.Profile.EmailAddress,
                AccessToken = p.AccessToken,
                AccessTokenId = p.AccessTokenId,
                ReturnStatus = ReturnStatus.Success
            };
        }

        #endregion

        private static string Id(long id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the vendor's database tables: the rows the in-memory store keeps (members with balances,
// issued access tokens, web-API tokens, OTPs, password resets, messengers, and the SMS/e-mail outbox).
using System;
using System.Collections.Generic;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Server
{
    public sealed class Account
    {
        /// <summary>
        /// The member as the app reads it; Password is kept here and blanked in every reply.
        /// </summary>
        public Member Profile { get; set; }

        public long Id => long.Parse(Profile.Id);

        public decimal BalanceINR { get; set; }

        public decimal ExpertEarningsINR { get; set; }

        public bool IsOnline { get; set; }

        public DateTime? OnlineChangedOn { get; set; }

        /// <summary>
        /// Visitor id of the web-site cookies FetchVisitorCookie hands out.
        /// </summary>
        public string VisitorId { get; set; }

        /// <summary>
        /// Numbers added for calls (InsertUserPhoneV1); the profile phone is Profile.Phones.
        /// </summary>
        public List<PhoneOb> CallPhones { get; set; } = new List<PhoneOb>();

        public bool IsSocialSignUp => Profile.SignUpSocialSite.HasValue;

        /// <summary>
        /// A copy of the profile to send: the password never leaves the server.
        /// </summary>
        public Member ToMember()
        {
            Member copy = JsonConvert.DeserializeObject<Member>(JsonConvert.SerializeObject(Profile));
            copy.Password = string.Empty;
            return copy;
        }
    }

    /// <summary>
    /// The app's access token (Token: id, uid, at), issued against an e-mail address or user id.
    /// </summary>
    public sealed class IssuedToken
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public string Value { get; set; }

        public DateTime CreatedOn { get; set; }

        public bool Revoked { get; set; }
    }

    /// <summary>
    /// A web-API (OAuth2) token pair from POST {base}token.
    /// </summary>
    public sealed class WebApiGrant
    {
        public long UserId { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime ExpiresOn { get; set; }

        public DateTime RefreshExpiresOn { get; set; }

        public bool Revoked { get; set; }
    }

    public enum OtpChannel
    {
        Email,
        Sms
    }

    public sealed class OtpRecord
    {
        /// <summary>
        /// The verification id the app keeps (EmailToVerifyId) once the code is verified.
        /// </summary>
        public long Id { get; set; }

        public OtpChannel Channel { get; set; }

        /// <summary>
        /// Lower-case e-mail address, or the phone key (Store.PhoneKey).
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The member it was sent for; 0 during sign-up.
        /// </summary>
        public long UserId { get; set; }

        public string Code { get; set; }

        public DateTime SentOn { get; set; }

        public int WrongTries { get; set; }

        public bool Verified { get; set; }
    }

    public sealed class PassResetRecord
    {
        public long Id { get; set; }

        public long UserId { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// The code in the reset link, set when the link is sent.
        /// </summary>
        public string LinkCode { get; set; }

        public DateTime CreatedOn { get; set; }

        public bool Used { get; set; }
    }

    /// <summary>
    /// One messenger (app install on a device) and the member it is mapped to.
    /// </summary>
    public sealed class MessengerRecord
    {
        public long Id { get; set; }

        public string Guid { get; set; }

        public long UserId { get; set; }

        public string CompName { get; set; }

        public obDeviceInfo Device { get; set; }

        public bool Online { get; set; }

        /// <summary>
        /// The device's push (FCM) token, registered by AddCMTokenProcess / AddFirebaseToken.
        /// </summary>
        public string PushToken { get; set; }

        public DateTime CreatedOn { get; set; }
    }

    /// <summary>
    /// An SMS or e-mail the server "sent": written to the log, kept here for tests.
    /// </summary>
    public sealed class OutboxMessage
    {
        public string Channel { get; set; }

        public string To { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// The OTP, verification code or reset-link code it carries.
        /// </summary>
        public string Code { get; set; }

        public DateTime SentOn { get; set; }
    }
}

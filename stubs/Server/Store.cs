// Stand-in for the vendor's database: the in-memory store every route reads and writes, seeded from
// seed.json. Callers hold Gate while they use it (the dispatcher does so around each handler).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        #region Settings

        public const string RequireTokenVariable = "BRAROVAN_SERVER_REQUIRE_TOKEN";

        public const string TokenSecondsVariable = "BRAROVAN_SERVER_TOKEN_SECONDS";

        public static readonly TimeSpan OtpLifetime = TimeSpan.FromMinutes(10);

        public const int OtpMaxWrongTries = 5;

        public const int OtpMaxSendsPerLifetime = 5;

        public static readonly TimeSpan PassResetLifetime = TimeSpan.FromHours(1);

        public static readonly TimeSpan RefreshTokenLifetime = TimeSpan.FromDays(14);

        #endregion

        #region Fields

        private long nextUserId = 1000;
        private long nextTokenId = 5000;
        private long nextOtpId = 700;
        private long nextMessengerId = 300;
        private long nextResetId = 90;

        #endregion

        public Store(Seed seed)
        {
            Seed = seed ?? new Seed();
            WebApiTokenLifetime = TimeSpan.FromSeconds(ReadInt(TokenSecondsVariable, 3600));
            RequireWebApiToken = Environment.GetEnvironmentVariable(RequireTokenVariable) == "1";
            foreach (SeedMember m in Seed.Members)
            {
                AddSeedMember(m);
            }
            foreach (SeedExpert e in Seed.Experts)
            {
                Account a = Find(e.UserId);
                if (a != null)
                {
                    a.IsOnline = e.Online;
                    a.OnlineChangedOn = DateTime.UtcNow;
                }
            }
            LoadLedgerHistory();
        }

        public static Store Load(string seedPath)
        {
            Seed seed = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedPath));
            return new Store(seed);
        }

        #region Tables

        public object Gate { get; } = new object();

        public Seed Seed { get; }

        public TimeSpan WebApiTokenLifetime { get; set; }

        /// <summary>
        /// When true, routes that act on a member's data answer 401 to a call without a Bearer token.
        /// </summary>
        public bool RequireWebApiToken { get; set; }

        public Dictionary<long, Account> Accounts { get; } = new Dictionary<long, Account>();

        public List<IssuedToken> AccessTokens { get; } = new List<IssuedToken>();

        public List<WebApiGrant> WebApiTokens { get; } = new List<WebApiGrant>();

        public List<OtpRecord> Otps { get; } = new List<OtpRecord>();

        public List<PassResetRecord> PassResets { get; } = new List<PassResetRecord>();

        public Dictionary<long, MessengerRecord> Messengers { get; } = new Dictionary<long, MessengerRecord>();

        public List<OutboxMessage> Outbox { get; } = new List<OutboxMessage>();

        public decimal ExchangeRate => Seed.ExchangeRateUSDToINR > 0 ? Seed.ExchangeRateUSDToINR : 1m;

        #endregion

        #region Members

        public static long ParseId(string id)
        {
            return long.TryParse(id, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : 0;
        }

        public Account Find(long id)
        {
            return Accounts.TryGetValue(id, out Account a) ? a : null;
        }

        public Account FindByEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }
            string wanted = email.Trim();
            return Accounts.Values.FirstOrDefault(a => string.Equals(a.Profile.EmailAddress, wanted, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The member whose profile phone has this key, or null.
        /// </summary>
        public Account FindByPhone(string phoneKey)
        {
            if (phoneKey == null)
            {
                return null;
            }
            return Accounts.Values.FirstOrDefault(a => a.Profile.Phones != null && a.Profile.Phones.Any(p => PhoneKey(p) == phoneKey));
        }

        public Account AddAccount(Member profile)
        {
            nextUserId++;
            profile.Id = Convert.ToString(nextUserId, CultureInfo.InvariantCulture);
            profile.UserGuid = Guid.NewGuid().ToString();
            profile.CreatedOn = DateTime.UtcNow;
            Account account = new Account { Profile = profile };
            Accounts[nextUserId] = account;
            return account;
        }

        private void AddSeedMember(SeedMember m)
        {
            Member profile = new Member
            {
                Id = Convert.ToString(m.Id, CultureInfo.InvariantCulture),
                UserGuid = Guid.NewGuid().ToString(),
                EmailAddress = m.Email,
                Password = m.Password,
                FirstName = m.FirstName,
                LastName = m.LastName,
                ScreenName = string.IsNullOrEmpty(m.ScreenName) ? (m.FirstName + " " + m.LastName).Trim() : m.ScreenName,
                Gender = m.Gender,
                DateOfBirth = m.DateOfBirth,
                UserType = m.UserType,
                PrimaryCurrency = m.PrimaryCurrency,
                IsEmailVerified = true,
                SignUpMode = SignUpMode.EmailAddress,
                SiteId = "2",
                CreatedOn = DateTime.UtcNow
            };
            if (!string.IsNullOrEmpty(m.PhoneNo))
            {
                PhoneOb phone = new PhoneOb { PhoneNoWoC = m.PhoneNo, IsVerified = true, UserId = profile.Id };
                phone.Country.Code = m.PhoneCountryCode;
                phone.Country.ISO = m.PhoneIso;
                phone.CountryCode = m.PhoneCountryCode;
                phone.ISO = m.PhoneIso;
                profile.Phones.Add(phone);
            }
            Accounts[m.Id] = new Account { Profile = profile, BalanceINR = m.BalanceINR, ExpertEarningsINR = m.ExpertEarningsINR };
            nextUserId = Math.Max(nextUserId, m.Id);
        }

        /// <summary>
        /// "+91-9800000001": country code and the digits of the number, the same for every way the app
        /// writes a phone (PhoneOb.Country.Code / PhoneNoWoC, or the older CountryCode / PhoneNo).
        /// Null when there is no number.
        /// </summary>
        public static string PhoneKey(PhoneOb phone)
        {
            if (phone == null)
            {
                return null;
            }
            string number = string.IsNullOrWhiteSpace(phone.PhoneNoWoC) ? phone.PhoneNo : phone.PhoneNoWoC;
            string code = phone.Country != null && !string.IsNullOrWhiteSpace(phone.Country.Code) ? phone.Country.Code : phone.CountryCode;
            return PhoneKey(code, number);
        }

        public static string PhoneKey(string code, string number)
        {
            string digits = new string((number ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length == 0)
            {
                return null;
            }
            string countryDigits = new string((code ?? "").Where(char.IsDigit).ToArray());
            return "+" + countryDigits + "-" + digits;
        }

        #endregion

        #region Access tokens and web-API tokens

        public IssuedToken IssueAccessToken(long userId)
        {
            IssuedToken token = new IssuedToken
            {
                Id = ++nextTokenId,
                UserId = userId,
                Value = RandomNumberGenerator.GetHexString(32, true),
                CreatedOn = DateTime.UtcNow
            };
            AccessTokens.Add(token);
            return token;
        }

        /// <summary>
        /// The live access token of the user with this value. The id is checked too when the app sends
        /// one (it sends 0 when it did not keep it).
        /// </summary>
        public IssuedToken FindAccessToken(long userId, string tokenId, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            long id = ParseId(tokenId);
            return AccessTokens.FirstOrDefault(t => !t.Revoked && t.UserId == userId && t.Value == value && (id == 0 || t.Id == id));
        }

        public WebApiGrant IssueWebApiToken(long userId)
        {
            WebApiGrant grant = new WebApiGrant
            {
                UserId = userId,
                AccessToken = RandomNumberGenerator.GetHexString(40, true),
                RefreshToken = RandomNumberGenerator.GetHexString(40, true),
                ExpiresOn = DateTime.UtcNow + WebApiTokenLifetime,
                RefreshExpiresOn = DateTime.UtcNow + RefreshTokenLifetime
            };
            WebApiTokens.Add(grant);
            return grant;
        }

        public WebApiGrant FindWebApiToken(string accessToken)
        {
            DateTime now = DateTime.UtcNow;
            return WebApiTokens.FirstOrDefault(g => !g.Revoked && g.AccessToken == accessToken && g.ExpiresOn > now);
        }

        public WebApiGrant FindRefreshToken(string refreshToken)
        {
            DateTime now = DateTime.UtcNow;
            return WebApiTokens.FirstOrDefault(g => !g.Revoked && g.RefreshToken == refreshToken && g.RefreshExpiresOn > now);
        }

        #endregion

        #region OTPs and the outbox

        public OtpRecord AddOtp(OtpChannel channel, string address, long userId)
        {
            OtpRecord otp = new OtpRecord
            {
                Id = ++nextOtpId,
                Channel = channel,
                Address = address,
                UserId = userId,
                Code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture),
                SentOn = DateTime.UtcNow
            };
            Otps.Add(otp);
            return otp;
        }

        /// <summary>
        /// Codes sent to the address within the OTP lifetime, newest last.
        /// </summary>
        public List<OtpRecord> RecentOtps(OtpChannel channel, string address)
        {
            DateTime from = DateTime.UtcNow - OtpLifetime;
            return Otps.Where(o => o.Channel == channel && o.Address == address && o.SentOn > from).ToList();
        }

        /// <summary>
        /// True when a code sent to the address was verified (by anyone during sign-up, or by this user);
        /// with verifyId, that verification only.
        /// </summary>
        public bool IsVerified(OtpChannel channel, string address, long userId, long verifyId = 0)
        {
            return address != null && Otps.Any(o => o.Verified && o.Channel == channel && o.Address == address
                && (o.UserId == 0 || o.UserId == userId) && (verifyId == 0 || o.Id == verifyId));
        }

        /// <summary>
        /// "Sends" an SMS or e-mail: one line in the log and a row in the outbox.
        /// </summary>
        public void Send(string channel, string to, string text, string code)
        {
            Outbox.Add(new OutboxMessage { Channel = channel, To = to, Text = text, Code = code, SentOn = DateTime.UtcNow });
            Log.Line("[" + channel + "] " + to + ": " + text);
        }

        #endregion

        #region Password resets and messengers

        public PassResetRecord AddPassReset(long userId)
        {
            PassResetRecord reset = new PassResetRecord
            {
                Id = ++nextResetId,
                UserId = userId,
                Token = RandomNumberGenerator.GetHexString(32, true),
                CreatedOn = DateTime.UtcNow
            };
            PassResets.Add(reset);
            return reset;
        }

        public MessengerRecord AddMessenger(long userId, string guid)
        {
            MessengerRecord messenger = new MessengerRecord
            {
                Id = ++nextMessengerId,
                Guid = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid,
                UserId = userId,
                CreatedOn = DateTime.UtcNow
            };
            Messengers[messenger.Id] = messenger;
            return messenger;
        }

        public MessengerRecord FindMessenger(long id)
        {
            return Messengers.TryGetValue(id, out MessengerRecord m) ? m : null;
        }

        /// <summary>
        /// The messenger named by the app's "MsngrId-Guid" string (or a bare id), or null.
        /// </summary>
        public MessengerRecord FindMessenger(string messengerId)
        {
            if (string.IsNullOrEmpty(messengerId))
            {
                return null;
            }
            int dash = messengerId.IndexOf('-');
            MessengerRecord m = FindMessenger(ParseId(dash < 0 ? messengerId : messengerId.Substring(0, dash)));
            if (m != null && dash >= 0 && m.Guid != messengerId.Substring(dash + 1))
            {
                return null;
            }
            return m;
        }

        #endregion

        private static int ReadInt(string variable, int fallback)
        {
            return int.TryParse(Environment.GetEnvironmentVariable(variable), out int value) && value > 0 ? value : fallback;
        }
    }
}

// Stand-in for the vendor's call-number API: the numbers a member is called on (read, add, delete) and the
// phone-service status the expert's phone page sets. Codes for a number come from AccountRoutes' OTP routes.
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class PhoneRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("ReadUserPhoneNos", ReadUserPhoneNos, forMember: true);
            routes.Add("InsertUserPhoneV1", InsertUserPhone, forMember: true);
            routes.Add("DeleteUserPhone", DeleteUserPhone, forMember: true);
            routes.Add("UpdatePhoneServiceStatus", UpdatePhoneServiceStatus, forMember: true);
        }

        /// <summary>
        /// The member's call numbers, PhoneNo being the country code's digits and the number ("919800000001").
        /// </summary>
        private static object ReadUserPhoneNos(ApiCall call)
        {
            Account member = call.Member(call.As<Member>().Id);
            if (member == null)
            {
                return null;
            }
            return call.Store.CallPhonesOf(member).Select(p =>
            {
                PhoneOb copy = AccountRoutes.CopyPhone(p);
                copy.PhoneNo = Store.PhoneKey(p).Replace("+", "").Replace("-", "");
                return copy;
            }).ToList();
        }

        /// <summary>
        /// Adds a call number; it counts as verified only when a code sent to it was verified. A number the
        /// app sends as verified (My Phone Nos, after its OTP) answers Success, or Duplicate when the member has
        /// it already; one it sends unverified (to be verified next, VerifyPhoneNoN) answers OK, or Exist. The
        /// reply carries the stored number's Id and IsVerified.
        /// </summary>
        private static object InsertUserPhone(ApiCall call)
        {
            Store store = call.Store;
            PhoneOb p = call.As<PhoneOb>();
            Account member = call.Member(p.UserId);
            string key = Store.PhoneKey(p);
            if (member == null || key == null)
            {
                return new PhoneOb { ReturnStatus = ReturnStatus.Failed, ErrMsg = "no member or no number" };
            }
            PhoneOb stored = store.CallPhonesOf(member).FirstOrDefault(old => Store.PhoneKey(old) == key);
            bool added = stored == null;
            if (added)
            {
                stored = store.AddCallPhone(member, p);
                stored.IsVerified = store.IsVerified(OtpChannel.Sms, key, member.Id);
                Log.Line("[phone] " + member.Id + " added " + key + (stored.IsVerified ? "" : " (not verified)"));
            }
            PhoneOb reply = AccountRoutes.CopyPhone(stored);
            reply.ReturnStatus = p.IsVerified ? (added ? ReturnStatus.Success : ReturnStatus.Duplicate) : (added ? ReturnStatus.OK : ReturnStatus.Exist);
            return reply;
        }

        /// <summary>
        /// Removes the call number with the Id (else the same number); NotFound when the member has no such number.
        /// </summary>
        private static object DeleteUserPhone(ApiCall call)
        {
            PhoneOb p = call.As<PhoneOb>();
            Account member = call.Member(p.UserId);
            string key = Store.PhoneKey(p);
            PhoneOb stored = member == null ? null : call.Store.CallPhonesOf(member)
                .FirstOrDefault(old => string.IsNullOrEmpty(p.Id) ? Store.PhoneKey(old) == key : old.Id == p.Id);
            if (stored == null)
            {
                return new GenObj { ReturnStatus = ReturnStatus.NotFound };
            }
            member.CallPhones.Remove(stored);
            Log.Line("[phone] " + member.Id + " removed " + Store.PhoneKey(stored));
            return new GenObj { Id = stored.Id, ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// Turns the member's phone service on or off. On needs a verified call number in a country that may be
        /// called (else Failed).
        /// </summary>
        private static object UpdatePhoneServiceStatus(ApiCall call)
        {
            Store store = call.Store;
            obPhoneServiceStatus s = call.As<obPhoneServiceStatus>();
            Account member = call.Member(s.UserId);
            if (member == null)
            {
                return new obPhoneServiceStatus { UserId = s.UserId, ReturnStatus = ReturnStatus.NotFound };
            }
            bool callable = store.CallPhonesOf(member).Any(p => p.IsVerified
                && store.Seed.CallCountries.Any(c => c.Code == p.Country.Code && c.ISO == p.Country.ISO));
            if (s.PhoneServiceStatus && !callable)
            {
                return new obPhoneServiceStatus { UserId = s.UserId, ReturnStatus = ReturnStatus.Failed, ErrMsg = "no verified number that may be called" };
            }
            store.SettingsOf(member.Id).PhoneServiceOn = s.PhoneServiceStatus;
            Log.Line("[phone] " + member.Id + " phone service " + (s.PhoneServiceStatus ? "ON" : "OFF"));
            return new obPhoneServiceStatus { UserId = s.UserId, PhoneServiceStatus = s.PhoneServiceStatus, ReturnStatus = ReturnStatus.Success };
        }
    }
}

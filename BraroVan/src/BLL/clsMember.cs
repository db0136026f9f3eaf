/*
 * Works with the signed-in member: reads their phone numbers from the web API, copies sign-up data
 * into App.member, and finds the member id in memory or in the most recent local login.
 * clsCMNotification and clsFirebase call GetMemberIdFromMemoryOrLDB to attach a user id to what
 * they send.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.BLL
{
    public class clsMember
    {
        private DataService _DataService;

        public clsMember()
        {
            _DataService = new DataService();
        }
        /// <summary>
        /// Only the member id from AppObject.member is sent. A missing member, or a null list that
        /// ObservableCollection cannot take, throws, and the catch rethrows it.
        /// </summary>
        public async Task<ObservableCollection<PhoneOb>> ReadUserPhoneNos()
        {
            try
            {
                Member _member = new Member();_member.Id = AppObject.member.Id;
                var obsPhones = await _DataService.ReadUserPhoneNos(_member);
                return new System.Collections.ObjectModel.ObservableCollection<PhoneOb>(obsPhones);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies the sign-up fields onto App.member, creating it first if it is null, and returns
        /// true on every path. SiteId is taken from App.SiteId, not from _member.
        /// </summary>
        public bool AssignSignUpInfoToMember(Member _member)
        {
            if (App.member == null)
                App.member = new Member();

            App.member.SiteId = App.SiteId;
            App.member.Id = _member.Id;
            App.member.UserGuid = _member.UserGuid;
            App.member.EmailAddress = _member.EmailAddress;
            App.member.IsEmailVerified = _member.IsEmailVerified;
            // A DateTime.MinValue birth date is stored as null, and this also changes the _member
            // object that was passed in.
            if (_member.DateOfBirth != null && _member.DateOfBirth == DateTime.MinValue) { _member.DateOfBirth = null; }
            App.member.DateOfBirth = _member.DateOfBirth;
            App.member.Gender = _member.Gender;
            App.member.Phones = _member.Phones;
            App.member.FirstName = _member.FirstName;
            App.member.LastName = _member.LastName;
            App.member.ScreenName = _member.ScreenName;

            // The screen name is replaced by the trimmed first and last name when it is null, or
            // when it starts with "U_" and the first name is not blank. For example, "U_123" with
            // first name "Ann" and a null last name becomes "Ann".
            if (_member.ScreenName != null)
            {
                if (_member.ScreenName.StartsWith("U_") && _member.FirstName != null && _member.FirstName != "" && _member.FirstName.Trim() != "")
                { Member tempBlock = App.member; tempBlock.ScreenName = (_member.FirstName + " " + _member.LastName).Trim(); }
            }
            else { Member tempBlock = App.member; tempBlock.ScreenName = (_member.FirstName + " " + _member.LastName).Trim(); }
            App.member.PrimaryCurrency = _member.PrimaryCurrency;
            App.member.UserType = _member.UserType;

            return true;
        }
        /// <summary>
        /// Uses the id in AppObject.member first. If that id is missing, not numeric or not
        /// positive, the method falls back to the UserId of the most recent local login. It returns
        /// 0 when neither source has a positive id. For example, an id of "abc" fails TryParse,
        /// leaves 0, and so triggers the login lookup.
        /// </summary>
        public async Task<long> GetMemberIdFromMemoryOrLDB()
        {
            long _UserId = 0;
            if (AppObject.member != null && AppObject.member.Id != null && AppObject.member.Id != "")
            {
                long.TryParse(AppObject.member.Id, out _UserId);
            }
            if (_UserId <= 0)
            {
                Login _login = await App.MyLocalDatabase.ReadMostRecentLogin();
                if (_login != null && _login.UserId > 0)
                { _UserId = _login.UserId; }
            }
            return _UserId;
        }
    }
}

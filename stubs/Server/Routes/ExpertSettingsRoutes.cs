// Stand-in for the vendor's expert-settings API: an expert's session rates (per session with its duration,
// per minute) and availability for chat and phone (ON/OFF, and when OFF the next time online).
using System;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class ExpertSettingsRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GetExpertSessionRates", GetExpertSessionRates, forMember: true);
            routes.Add("UpdateExpertSessionRateCCPC", call => UpdateRate(call, true), forMember: true);
            routes.Add("UpdateExpertSessionRateCCPM", call => UpdateRate(call, false), forMember: true);
            routes.Add("GetUserAvailability", GetUserAvailability, forMember: true);
            routes.Add("GetUserAvailabilityV1", GetUserAvailability, forMember: true);
            routes.Add("SetMyAvailabilityStatus", SetMyAvailabilityStatus, forMember: true);
            routes.Add("SetMyAvailabilityStatusV2", SetMyAvailabilityStatus, forMember: true);
        }

        #region Session rates

        /// <summary>
        /// The expert's rates in his primary currency: CCPC and CCT (seconds) per session, CCPM per minute
        /// (the seeded chat rate). A member who is not an expert, or an access token not his, answers an
        /// Expert without UserId.
        /// </summary>
        private static object GetExpertSessionRates(ApiCall call)
        {
            Account member = call.Member(call.Arg<string>("euid"));
            SeedExpert expert = member == null ? null : call.Store.SeedExpertOf(member.Id);
            string accessToken = call.Arg<string>("accesstoken");
            if (expert == null || (!string.IsNullOrEmpty(accessToken) && call.Store.FindAccessToken(member.Id, null, accessToken) == null))
            {
                return new Expert { ReturnStatus = ReturnStatus.NotFound };
            }
            return Rates(call.Store, member, expert);
        }

        /// <summary>
        /// Saves the per-session charge and duration (perSession) or the per-minute rate, which is the expert's
        /// rate for chat and for phone alike. The reply carries the saved rates; a member who is not an expert
        /// or a negative rate answers an Expert without UserId.
        /// </summary>
        private static object UpdateRate(ApiCall call, bool perSession)
        {
            Expert e = call.As<Expert>();
            Account member = call.Member(e.UserId);
            SeedExpert expert = member == null ? null : call.Store.SeedExpertOf(member.Id);
            if (expert == null || e.CCPC < 0 || e.CCPM < 0 || e.CCT < 0)
            {
                Log.Line("[expert] rate of " + e.UserId + " not saved");
                return new Expert { ReturnStatus = ReturnStatus.Failed };
            }
            bool usd = member.Profile.PrimaryCurrency == "USD";
            if (perSession)
            {
                ExpertSettings settings = call.Store.SettingsOf(member.Id);
                settings.CCPC = e.CCPC;
                settings.CCT = e.CCT;
            }
            else if (usd)
            {
                expert.ChatPerMinuteUSD = expert.PhonePerMinuteUSD = e.CCPM;
            }
            else
            {
                expert.ChatPerMinuteINR = expert.PhonePerMinuteINR = e.CCPM;
            }
            Log.Line("[expert] " + member.Id + " rate " + (perSession ? "per session " + e.CCPC + " for " + e.CCT + " s" : "per minute " + e.CCPM));
            return Rates(call.Store, member, expert);
        }

        private static Expert Rates(Store store, Account member, SeedExpert expert)
        {
            ExpertSettings settings = store.SettingsOf(member.Id);
            bool usd = member.Profile.PrimaryCurrency == "USD";
            return new Expert
            {
                UserId = member.Profile.Id,
                ScreenName = member.Profile.ScreenName,
                PrimaryCurrency = member.Profile.PrimaryCurrency,
                CCPC = settings.CCPC,
                CCT = settings.CCT,
                CCPM = usd ? expert.ChatPerMinuteUSD : expert.ChatPerMinuteINR,
                ReturnStatus = ReturnStatus.Success
            };
        }

        #endregion

        #region Availability

        private static object GetUserAvailability(ApiCall call)
        {
            AvailabilityStatus a = call.As<AvailabilityStatus>();
            Account member = call.Member(a.UserId);
            SeedExpert expert = member == null ? null : call.Store.SeedExpertOf(member.Id);
            if (expert == null)
            {
                return new AvailabilityStatus { UserId = a.UserId, ReturnStatus = ReturnStatus.NotFound };
            }
            return Availability(call.Store, expert, a.AvailabilityStatusFor);
        }

        /// <summary>
        /// Turns chat (AvailabilityStatusFor ForMessaging) or phone (ForPhone) ON or OFF; OFF keeps the next time online
        /// that came with it, ON clears it. The reply has the new status for both the older page (Status Success) and
        /// the newer (ReturnStatus Successful).
        /// </summary>
        private static object SetMyAvailabilityStatus(ApiCall call)
        {
            AvailabilityStatus a = call.As<AvailabilityStatus>();
            Account member = call.Member(a.UserId);
            SeedExpert expert = member == null ? null : call.Store.SeedExpertOf(member.Id);
            bool chat = a.AvailabilityStatusFor == AvailabilityStatusFor.ForMessaging;
            bool phone = a.AvailabilityStatusFor == AvailabilityStatusFor.ForPhone;
            if (expert == null || !(chat || phone))
            {
                return new AvailabilityStatus { UserId = a.UserId, AvailabilityStatusFor = a.AvailabilityStatusFor, ReturnStatus = ReturnStatus.Failed };
            }
            ExpertSettings settings = call.Store.SettingsOf(member.Id);
            if (chat)
            {
                expert.AvailableForChat = a.IsAvailableForChat;
                settings.NextAvailableForChatOn = a.IsAvailableForChat ? null : a.NextAvailableForChatOn;
            }
            else
            {
                expert.AvailableForPhone = a.IsAvailableForPhone;
                settings.NextAvailableForPhoneOn = a.IsAvailableForPhone ? null : a.NextAvailableForPhoneOn;
            }
            Log.Line("[expert] " + member.Id + " " + (chat ? "chat " + OnOff(expert.AvailableForChat, settings.NextAvailableForChatOn)
                : "phone " + OnOff(expert.AvailableForPhone, settings.NextAvailableForPhoneOn)));
            AvailabilityStatus reply = Availability(call.Store, expert, a.AvailabilityStatusFor);
            reply.ReturnStatus = ReturnStatus.Successful;
            return reply;
        }

        private static AvailabilityStatus Availability(Store store, SeedExpert expert, AvailabilityStatusFor statusFor)
        {
            ExpertSettings settings = store.SettingsOf(expert.UserId);
            return new AvailabilityStatus
            {
                UserId = expert.UserId,
                AvailabilityStatusFor = statusFor,
                IsAvailableForChat = expert.AvailableForChat,
                IsAvailableForPhone = expert.AvailableForPhone,
                NextAvailableForChatOn = settings.NextAvailableForChatOn,
                NextAvailableForPhoneOn = settings.NextAvailableForPhoneOn,
                Status = ReturnStatusAvailabilityChange.Success,
                ReturnStatus = ReturnStatus.Success
            };
        }

        private static string OnOff(bool on, DateTime? next)
        {
            return on ? "ON" : "OFF" + (next.HasValue ? " until " + next.Value.ToString("yyyy-MM-dd HH:mm") : "");
        }

        #endregion
    }
}

// Stand-in for the vendor's expert-settings and call-number tables: an expert's per-session charge and
// duration, next-online times and phone-service status (the per-minute rates and ON/OFF availability are the
// seeded expert's own fields), and the numbers a member is called on.
using System;
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        private long nextCallPhoneId = 800;

        private readonly HashSet<long> callPhonesSeeded = new HashSet<long>();

        public Dictionary<long, ExpertSettings> ExpertSettings { get; } = new Dictionary<long, ExpertSettings>();

        /// <summary>
        /// The expert profile of the member, or null when the member is not an expert.
        /// </summary>
        public SeedExpert SeedExpertOf(long userId)
        {
            return Seed.Experts.FirstOrDefault(e => e.UserId == userId);
        }

        public ExpertSettings SettingsOf(long userId)
        {
            if (!ExpertSettings.TryGetValue(userId, out ExpertSettings settings))
            {
                settings = new ExpertSettings();
                ExpertSettings[userId] = settings;
            }
            return settings;
        }

        /// <summary>
        /// The numbers the member is called on. The first time, his verified profile phone is one of them.
        /// </summary>
        public List<PhoneOb> CallPhonesOf(Account member)
        {
            if (callPhonesSeeded.Add(member.Id) && member.CallPhones.Count == 0)
            {
                foreach (PhoneOb p in member.Profile.Phones.Where(p => p.IsVerified && PhoneKey(p) != null))
                {
                    AddCallPhone(member, p);
                }
            }
            return member.CallPhones;
        }

        /// <summary>
        /// Keeps a copy of the number (with an id of its own) among the member's call numbers.
        /// </summary>
        public PhoneOb AddCallPhone(Account member, PhoneOb phone)
        {
            PhoneOb copy = Routes.AccountRoutes.CopyPhone(phone);
            copy.Id = Convert.ToString(++nextCallPhoneId);
            copy.UserId = member.Profile.Id;
            copy.CreatedOn = DateTime.UtcNow;
            member.CallPhones.Add(copy);
            return copy;
        }
    }

    public sealed class ExpertSettings
    {
        /// <summary>
        /// Charge per session in the expert's primary currency (0: no per-session offer).
        /// </summary>
        public decimal CCPC { get; set; }

        /// <summary>
        /// Duration of a session in seconds.
        /// </summary>
        public short CCT { get; set; }

        public DateTime? NextAvailableForChatOn { get; set; }

        public DateTime? NextAvailableForPhoneOn { get; set; }

        /// <summary>
        /// On while the member has a verified number in a country that may be called.
        /// </summary>
        public bool PhoneServiceOn { get; set; }
    }
}

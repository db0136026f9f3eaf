/*
 * Drive the phone through the advisor lists: the chat, call and email lists, the category list and
 * an expert's readings. Screen cuts the output at each show, so every assertion is checked against
 * one printed page only. The regular expressions keep each match within one printed line, tying a
 * name to its status, rate and button.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Experts
{
    public class ExpertListTests
    {
        /// <summary>
        /// One client's sign-in steps, which every test here runs first.
        /// </summary>
        static readonly string[] SignIn = { "tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2" };

        /// <summary>The screen printed by the n-th "show".</summary>
        static string Screen(string output, int n) =>
            output.Split("> show")[n].Split("\n> ")[0];

        [Fact]
        public async Task ChatNowListsEveryAdvisorOncePageByPageWithOnlineAndTheRateOfEachMode()
        {
            await using var phone = await Phone.StartAsync();
            // Tap 11 opens the chat list; the later taps switch it to the call list and then to
            // the email list, with one show each.
            var output = phone.Run(SignIn.Concat(new[] { "tap 11", "wait 3", "show", "tap 2", "wait 2", "show", "tap 3", "wait 2", "show", "quit" }).ToArray());

            var chat = Screen(output, 1);
            // 12 advisors come in pages of 9 as the list scrolls: each once.
            foreach (var name in new[] { "Astro Meera", "Pandit Ravi", "Tarot Lena", "Numerology Arjun", "Kavya Tarot", "Rohan Vedic",
                "Psychic Sara", "Acharya Dev", "Nisha Angel", "Imran Palmist", "Priya Stars", "Tom the Seer" })
                Assert.Single(Regex.Matches(chat, "- " + name + " \\|"));
            // [^\n]* stops at the line end, so the status, the per-minute rate and the button all
            // belong to the same advisor's row.
            Assert.Matches(@"Astro Meera \| Online \|[^\n]*\$ 0\.30/min[^\n]*<Chat now>", chat);
            // An advisor who is not online gets "Send message" instead of "Chat now".
            Assert.Matches(@"Tarot Lena \| Tarot[^\n]*<Send message>", chat);

            var call = Screen(output, 2);
            // The same advisor's call rate differs from the chat rate, so the list shows the rate
            // of the mode in use.
            Assert.Matches(@"Astro Meera \| Online \|[^\n]*\$ 0\.36/min[^\n]*<Call now>", call);
            Assert.Matches(@"Pandit Ravi \| Career[^\n]*<Send message>", call);

            var email = Screen(output, 3);
            // The email list shows a fixed report price, with no per-minute rate.
            Assert.Matches(@"Astro Meera \| Vedic[^\n]*\$ 3\.00[^\n]*<Get email report>", email);
            Assert.DoesNotContain("Psychic Sara", email); // she offers no e-mail report
        }

        [Fact]
        public async Task MoreOpensAllCategoriesAndACategoryListsItsExperts()
        {
            await using var phone = await Phone.StartAsync();
            // Tap 21 opens More; the first category is then tapped.
            var output = phone.Run(SignIn.Concat(new[] { "tap 21", "wait 2", "show", "tap 1", "wait 2", "show", "quit" }).ToArray());

            var categories = Screen(output, 1);
            Assert.Contains("=== Advice Categories === CategoryListPage", categories);
            Assert.Contains("Health & Wellbeing", categories);
            var love = Screen(output, 2);
            Assert.Contains("=== Love & Relationships === ExpertListAPage", love);
            Assert.Contains("Astro Meera", love);
            // The category list is filtered: an advisor outside that category is left out.
            Assert.DoesNotContain("Pandit Ravi", love);
        }

        [Fact]
        public async Task AnExpertsReadingsLeadToTheReadingForm()
        {
            await using var phone = await Phone.StartAsync();
            // The steps run chat list, an advisor, Readings, a reading, then the form; there is
            // one show for each of the four screens.
            var output = phone.Run(SignIn.Concat(new[] { "tap 11", "wait 2", "tap 4", "wait 2", "show", "tap 7", "wait 2", "show",
                "tap 1", "wait 2", "show", "tap 1", "wait 2", "show", "quit" }).ToArray());

            var detail = Screen(output, 1);
            Assert.Contains("=== Astro Meera === ExpertDetailPage", detail);
            Assert.Contains("[6] <Profile>", detail);
            Assert.Contains("[7] <Readings>", detail);
            var readings = Screen(output, 2);
            Assert.Contains("ServicesListPage", readings);
            // The readings row shows the INR price, its USD price and a second INR price.
            Assert.Contains("Love life report | Rs 599.00 | ($ 12.00) | Rs 499.00", readings);
            Assert.Contains("Marriage compatibility match", readings);
            var reading = Screen(output, 3);
            Assert.Contains("ServiceDetailPage", reading);
            Assert.Contains("(By Astro Meera)", reading);
            // The form that opens carries the reading's name.
            var form = Screen(output, 4);
            Assert.Contains("MessageFormPage", form);
            Assert.Contains("Love life report", form);
        }
    }
}

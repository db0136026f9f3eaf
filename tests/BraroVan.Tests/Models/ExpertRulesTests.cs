/*
 * Check how Expert's flags decide which tabs and comm-mode groups apply, built from the mode, the
 * chat button and the rates.
 */
using BraroVan.Models;
using Xunit;

namespace BraroVan.Tests.Models
{
    public class ExpertRulesTests
    {
        /// <summary>
        /// Only the mode, the chat button and the per-chat price are set; every other property
        /// keeps its default.
        /// </summary>
        static Expert Make(SessionCommMode mode, bool chatButton, decimal ccpc) =>
            new Expert { ShowExpertsForCommMode = mode, ShowChatButton = chatButton, CCPC = ccpc };

        /// <summary>
        /// Phone and Email modes hide the chat tab; Chat needs the button but not a price; None
        /// needs both the button and a price above 0.
        /// </summary>
        [Theory]
        [InlineData(SessionCommMode.Phone, true, 5, false)]
        [InlineData(SessionCommMode.Email, true, 5, false)]
        [InlineData(SessionCommMode.Chat, true, 0, true)]
        [InlineData(SessionCommMode.Chat, false, 5, false)]
        [InlineData(SessionCommMode.None, true, 0, false)]
        [InlineData(SessionCommMode.None, true, 5, true)]
        public void ChatTabFollowsCommModeThenButtonThenPrice(SessionCommMode mode, bool chatButton, int ccpc, bool visible)
        {
            Assert.Equal(visible, Make(mode, chatButton, ccpc).IsTabCCPCVisible);
        }

        [Fact]
        public void PhoneCountsAsBothChatOrPhoneAndPhoneOrEmail()
        {
            // Button and price are left off, so only the mode decides these groups.
            var phone = Make(SessionCommMode.Phone, false, 0);
            var email = Make(SessionCommMode.Email, false, 0);
            var chat = Make(SessionCommMode.Chat, false, 0);
            // Phone belongs to both groups, while Email and Chat each belong to just one.
            Assert.True(phone.IsCommModeChatOrPhone && phone.IsCommModePhoneOrEmail);
            Assert.True(email.IsCommModePhoneOrEmail && !email.IsCommModeChatOrPhone);
            Assert.True(chat.IsCommModeChatOrPhone && !chat.IsCommModePhoneOrEmail);
        }

        [Fact]
        public void MinuteTabIgnoresModeAndEmailTabNeedsOnlyAPrice()
        {
            // The Email mode does not hide the per-minute tab; ShowOnline does.
            var e = new Expert { ShowExpertsForCommMode = SessionCommMode.Email, ShowOnline = true, CCPM = 2.5m };
            Assert.True(e.IsTabCCPMVisible);
            e.ShowOnline = false;
            Assert.False(e.IsTabCCPMVisible);
            // The email tab needs a per-email price above 0, and ShowOnline being false does not
            // hide it.
            Assert.False(e.IsTabCCPEVisible);
            e.CCPE = 1;
            Assert.True(e.IsTabCCPEVisible);
        }
    }
}

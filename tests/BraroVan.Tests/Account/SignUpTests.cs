/*
 * Walks one sign-up end to end. A first email the server already holds is refused. A wrong email
 * code is rejected. The real email and mobile codes, read from what the server sent, then finish
 * the sign-up on the home page.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class SignUpTests
    {
        [Fact]
        public async Task ANewMemberSignsUpThroughBothOtpsAfterATakenEmailAndAWrongCode()
        {
            await using var phone = await Phone.StartAsync();
            // The retyped field 2 replaces the taken address. The two Func steps fetch each OTP
            // only when they are reached, the email code first and then the SMS code, in the order
            // the app asks for them.
            var output = phone.Run("tap 6", "type 1 Neha Verma", "type 2 ravi.kumar@example.com", "type 3 Neha1234", "type 6 9876500001",
                "tap 7", "wait 1", "show", "type 2 neha.verma@example.com", "tap 7", "wait 1",
                "type 1 111111", "tap 2", "wait 1", "show",
                (System.Func<string>)(() => phone.SentTo("neha.verma@example.com") is string c ? "type 1 " + c : null), "tap 2", "wait 2",
                (System.Func<string>)(() => phone.SentTo("+91 9876500001") is string c ? "type 1 " + c : null), "tap 2", "wait 3", "show", "quit");
            // The first four asserts search the whole output, so each only proves the message or
            // page appeared at some step.
            Assert.Contains("This email address is not available", output);
            Assert.Contains("VerifyEmailPage", output);
            Assert.Contains("Incorrect", output);
            Assert.Contains("VerifyMobilePage", output);
            Assert.Contains("HomeNPage", output.Substring(output.LastIndexOf("> show")));
        }
    }
}

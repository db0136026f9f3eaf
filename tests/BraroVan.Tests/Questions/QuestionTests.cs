/*
 * Covers the home ask box. One test has a client post a question, a second phone on the same
 * server sign in as the expert and reply in the thread, and the client then read the reply. The
 * other checks the box's length limits and that nothing reaches the store's PostRequests.
 */
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Questions
{
    public class QuestionTests
    {
        const string Question = "Will I get the new job in Pune that I applied for last month?";
        const string Reply = "Yes, Jupiter favours a new job for you from next month.";

        [Fact]
        public async Task AClientAsksFromHomeAnExpertRepliesAndTheClientReadsTheReply()
        {
            await using var client = await Phone.StartAsync();
            var asked = client.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "type 14 " + Question, "tap 15", "wait 2", "show", "quit");
            var questions = asked.Substring(asked.LastIndexOf("> show"));
            Assert.Contains("MyAndClientRequestsPage", questions);
            Assert.Contains(Question, questions);
            Assert.DoesNotContain("Client Questions", questions);

            // Another() supplies a second phone; its reply must reach the client's server, which
            // the third run reads.
            var expert = client.Another();
            var replied = expert.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "tap 38", "wait 2", "tap 1", "wait 2", "show", "tap 4", "wait 2", "type 1 " + Reply, "tap 2", "wait 2", "show", "quit");
            // The expert's list shows the asker with an empty Subject before the question text.
            Assert.Contains("Asha Rao | Subject: | " + Question, replied);
            var thread = replied.Substring(replied.LastIndexOf("> show"));
            Assert.Contains("=== Asha Rao === ThreadMessagesPage", thread);
            Assert.Contains(Reply, thread);

            var read = client.Run("wait 2", "tap 37", "wait 2", "tap 4", "wait 2", "show", "quit");
            var replies = read.Substring(read.LastIndexOf("> show"));
            Assert.Contains("Replies to your question", replies);
            Assert.Contains("Astro Meera | " + Reply, replies);
        }

        [Fact]
        public async Task TheAskBoxRefusesAQuestionUnder30CharactersAndInputOver500()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "type 14 Will I get the job?", "tap 15", "wait 1", "show",
                "type 14 " + new string('a', 501), "wait 1", "show", "quit");
            var shortOne = output.Substring(output.IndexOf("> show"));
            Assert.Contains("Message should have minimum 30 characters.", shortOne);
            var longOne = output.Substring(output.LastIndexOf("> show"));
            // Typing 501 characters left the box holding the earlier 19 characters (19/500), so
            // over-long input is refused rather than cut to 500.
            Assert.Contains("\"Write your question...\": Will I get the job?", longOne);
            Assert.Contains("19/500", longOne);
            var store = phone.Server.Services.GetRequiredService<Store>();
            // Neither attempt posted a request.
            Assert.Empty(store.PostRequests);
        }
    }
}

using BraroVan.Models;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;

namespace BraroVan.Tests.MailBox
{
    /// <summary>What the mailbox tests share: signing in, the screen printed last, messages put on the server.</summary>
    static class MailBoxSteps
    {
        public static readonly string[] Asha = { "tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2" };
        public static readonly string[] Meera = { "tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2" };

        public static object[] Then(this string[] first, params string[] next)
        {
            var all = new object[first.Length + next.Length];
            first.CopyTo(all, 0);
            next.CopyTo(all, first.Length);
            return all;
        }

        /// <summary>The screen printed after the n-th "show" from the end (1: the last).</summary>
        public static string Shown(this string output, int fromEnd = 1)
        {
            int at = output.Length;
            for (int i = 0; i < fromEnd; i++)
                at = output.LastIndexOf("> show", at - 1);
            int end = output.IndexOf("\n> ", at + 1);
            return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
        }

        /// <summary>A message from one member to another, as the app sends it (a new thread per posted question id).</summary>
        public static void Send(this Phone phone, string by, string to, string text, string postRequestId = null)
        {
            var store = phone.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
                store.AddMailBoxMessage(new MBMessage { MsgByUserId = by, InitiatorUserId = by, ContactUserId = to, PostRequestId = postRequestId, Message = text });
        }
    }
}

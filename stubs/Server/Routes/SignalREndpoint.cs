// Stand-in for the vendor's real-time server: the ASP.NET SignalR 2 endpoint {base}signalr that the app's
// Microsoft.AspNet.SignalR.Client 2.4.2 speaks to (SignalRCore: hub "ChatHub", client method SendData, server
// method ReceiveData). It serves the long-polling transport (negotiate, connect, start, poll, reconnect, send,
// abort, ping) and offers no WebSockets, so the client falls back to long polling. A device connects as the user
// of its "uid" query value (the web-API token, when sent, must be that user's); strings it sends are relayed by
// Store.Relay, strings for it wait in its connection until its next poll.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroVan.Server.Routes
{
    public static class SignalREndpoint
    {
        /// <summary>
        /// The protocol version the 2.4.2 client asks for (clientProtocol).
        /// </summary>
        public const string ProtocolVersion = "2.1";

        /// <summary>
        /// How long a poll waits for a message before it answers empty.
        /// </summary>
        public static TimeSpan PollTimeout = TimeSpan.FromSeconds(20);

        public static void Map(WebApplication app, Store store)
        {
            app.MapMethods("/signalr/{action}", new[] { "GET", "POST" }, http => Handle(http, store));
        }

        private static async Task Handle(HttpContext http, Store store)
        {
            string action = Convert.ToString(http.Request.RouteValues["action"]);
            IQueryCollection query = http.Request.Query;
            string transport = query["transport"];
            if (action == "negotiate")
            {
                await Negotiate(http, store);
                return;
            }
            if (action == "ping")
            {
                await Json(http, new JObject { ["Response"] = "pong" });
                return;
            }
            if (!string.IsNullOrEmpty(transport) && transport != "longPolling")
            {
                // WebSockets and server-sent events are not served: the client then tries the next transport.
                http.Response.StatusCode = StatusCodes.Status400BadRequest;
                return;
            }

            HubClient client;
            lock (store.Gate)
            {
                string token = query["connectionToken"];
                client = token == null ? null : store.HubClients.TryGetValue(token, out HubClient c) ? c : null;
                if (client != null)
                {
                    client.LastSeen = DateTime.UtcNow;
                }
            }
            if (client == null || client.Closed)
            {
                Log.Line("[hub] 403 " + action + ": unknown or closed connection");
                http.Response.StatusCode = StatusCodes.Status403Forbidden;
                return;
            }

            switch (action)
            {
                case "connect":
                    Log.Line("[hub] user " + client.UserId + " connected (" + query["by"] + ")");
                    await Json(http, new JObject { ["C"] = Cursor(client), ["S"] = 1, ["M"] = new JArray() });
                    break;
                case "start":
                    await Json(http, new JObject { ["Response"] = "started" });
                    break;
                case "poll":
                case "reconnect":
                    await Poll(http, store, client);
                    break;
                case "send":
                    await Send(http, store, client);
                    break;
                case "abort":
                    lock (store.Gate)
                    {
                        client.Closed = true;
                        client.Signal();
                    }
                    Log.Line("[hub] user " + client.UserId + " disconnected");
                    break;
                default:
                    http.Response.StatusCode = StatusCodes.Status404NotFound;
                    break;
            }
        }

        /// <summary>
        /// A new connection for the user named by "uid"; refused (403) for an unknown user or a web-API token
        /// of another user.
        /// </summary>
        private static async Task Negotiate(HttpContext http, Store store)
        {
            long userId = Store.ParseId(http.Request.Query["uid"]);
            HubClient client;
            lock (store.Gate)
            {
                string authorization = http.Request.Headers.Authorization;
                long? tokenUser = null;
                if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                {
                    tokenUser = store.FindWebApiToken(authorization.Substring("Bearer ".Length).Trim())?.UserId;
                }
                client = store.Find(userId) == null || (tokenUser.HasValue && tokenUser.Value != userId)
                    ? null
                    : store.AddHubClient(userId, http.Request.Query["msngrid"]);
            }
            if (client == null)
            {
                Log.Line("[hub] 403 negotiate for user " + userId);
                http.Response.StatusCode = StatusCodes.Status403Forbidden;
                return;
            }
            await Json(http, new JObject
            {
                ["Url"] = http.Request.PathBase + "/signalr",
                ["ConnectionToken"] = client.Token,
                ["ConnectionId"] = client.ConnectionId,
                ["KeepAliveTimeout"] = null,
                ["DisconnectTimeout"] = 30.0,
                ["ConnectionTimeout"] = PollTimeout.TotalSeconds,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = ProtocolVersion,
                ["TransportConnectTimeout"] = 5.0,
                ["LongPollDelay"] = 0.0
            });
        }

        /// <summary>
        /// Answers with the messages waiting for the connection, waiting up to PollTimeout for the first.
        /// </summary>
        private static async Task Poll(HttpContext http, Store store, HubClient client)
        {
            Task waiter;
            lock (store.Gate)
            {
                waiter = client.Pending.Count > 0 || client.Closed ? Task.CompletedTask : client.Waiter();
            }
            await Task.WhenAny(waiter, Task.Delay(PollTimeout, http.RequestAborted)).ContinueWith(t => { });
            JArray messages = new JArray();
            JObject reply;
            lock (store.Gate)
            {
                if (!http.RequestAborted.IsCancellationRequested)
                {
                    foreach (JObject m in client.Pending)
                    {
                        messages.Add(m);
                    }
                    client.MessageCursor += client.Pending.Count;
                    client.Pending.Clear();
                }
                client.LastSeen = DateTime.UtcNow;
                reply = new JObject { ["C"] = Cursor(client), ["M"] = messages };
                if (client.Closed)
                {
                    reply["D"] = 1;
                }
            }
            if (!http.RequestAborted.IsCancellationRequested)
            {
                await Json(http, reply);
            }
        }

        /// <summary>
        /// A hub invocation from the device (form field "data": {"H","M","A","I"}): SendData(string) is relayed;
        /// the reply carries the invocation id, as a hub result.
        /// </summary>
        private static async Task Send(HttpContext http, Store store, HubClient client)
        {
            string body;
            using (StreamReader reader = new StreamReader(http.Request.Body, Encoding.UTF8))
            {
                body = await reader.ReadToEndAsync();
            }
            string data = body.Split('&').Where(p => p.StartsWith("data=")).Select(p => Uri.UnescapeDataString(p.Substring(5).Replace('+', ' '))).FirstOrDefault();
            JObject invocation = JObject.Parse(data ?? "{}");
            string method = (string)invocation["M"];
            JObject result = new JObject { ["I"] = invocation["I"] };
            if (string.Equals(method, "SendData", StringComparison.OrdinalIgnoreCase))
            {
                string text = (string)(invocation["A"] as JArray)?.FirstOrDefault();
                lock (store.Gate)
                {
                    store.Relay(client.UserId, text);
                }
            }
            else
            {
                result["E"] = "'" + method + "' method could not be resolved.";
            }
            await Json(http, result);
        }

        private static string Cursor(HubClient client)
        {
            return Convert.ToString(client.MessageCursor, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static Task Json(HttpContext http, JObject body)
        {
            http.Response.ContentType = "application/json; charset=utf-8";
            return http.Response.WriteAsync(body.ToString(Formatting.None), Encoding.UTF8);
        }
    }
}

// Stand-in for the vendor's web API controllers: the table of POST {base}api/{MemberName} routes and the
// one dispatcher that reads the JSON body, checks the Bearer web-API token and writes the JSON reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroVan.Server.Routes
{
    public sealed class ApiRoutes
    {
        #region Fields

        private readonly Dictionary<string, Route> routes = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase);

        private sealed class Route
        {
            public Func<ApiCall, object> Handler;
            public bool ForMember;
        }

        #endregion

        /// <summary>
        /// Adds the route POST api/{name}. A forMember route acts on a signed-in member's data: it
        /// needs a Bearer token when the store requires one (BRAROVAN_SERVER_REQUIRE_TOKEN=1).
        /// </summary>
        public void Add(string name, Func<ApiCall, object> handler, bool forMember = false)
        {
            routes[name] = new Route { Handler = handler, ForMember = forMember };
        }

        /// <summary>
        /// Unknown name: 404 (logged). A Bearer token that is unknown or expired: 401, so the app
        /// refreshes it. The handler's reply is sent as JSON; a null reply is an empty 200.
        /// </summary>
        public async Task Dispatch(HttpContext http, Store store)
        {
            string name = Convert.ToString(http.Request.RouteValues["name"]);
            if (!routes.TryGetValue(name, out Route route))
            {
                Log.Line("[404] POST /api/" + name + ": no such route in the stand-in");
                http.Response.StatusCode = StatusCodes.Status404NotFound;
                return;
            }

            string text;
            using (StreamReader reader = new StreamReader(http.Request.Body, Encoding.UTF8))
            {
                text = await reader.ReadToEndAsync();
            }

            int status = StatusCodes.Status200OK;
            string reply = null;
            string who = "";
            try
            {
                // Numbers with a point are read as decimals: the app's money fields are decimals, up to decimal.MinValue.
                JToken body = string.IsNullOrWhiteSpace(text) ? new JObject()
                    : JToken.ReadFrom(new JsonTextReader(new StringReader(text)) { FloatParseHandling = FloatParseHandling.Decimal });
                long? caller = null;
                string authorization = http.Request.Headers.Authorization;
                if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                {
                    lock (store.Gate)
                    {
                        WebApiGrant grant = store.FindWebApiToken(authorization.Substring("Bearer ".Length).Trim());
                        if (grant == null)
                        {
                            throw new ApiException(StatusCodes.Status401Unauthorized, "web-API token unknown or expired");
                        }
                        caller = grant.UserId;
                    }
                    who = " (user " + caller + ")";
                }
                else if (route.ForMember && store.RequireWebApiToken)
                {
                    throw new ApiException(StatusCodes.Status401Unauthorized, "no web-API token");
                }

                ApiCall call = new ApiCall(store, body, caller, BaseUrl(http));
                object result;
                lock (store.Gate)
                {
                    result = route.Handler(call);
                }
                if (result != null)
                {
                    reply = JsonConvert.SerializeObject(result, new MoneyConverter());
                }
            }
            catch (ApiException e)
            {
                status = e.Status;
                who += ": " + e.Message;
            }
            catch (JsonException e)
            {
                status = StatusCodes.Status400BadRequest;
                who += ": body is not the expected JSON (" + e.Message + ")";
            }

            Log.Line("[api] " + status + " " + name + who);
            http.Response.StatusCode = status;
            if (reply != null)
            {
                http.Response.ContentType = "application/json; charset=utf-8";
                await http.Response.WriteAsync(reply, Encoding.UTF8);
            }
        }

        /// <summary>
        /// Amounts with two decimals at least, as the web API's money columns answer them (the Razorpay checkout
        /// turns "400.00" into paise by dropping the point).
        /// </summary>
        private sealed class MoneyConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(decimal) || objectType == typeof(decimal?);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteRawValue(((decimal)value).ToString("0.00############", System.Globalization.CultureInfo.InvariantCulture));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override bool CanRead => false;
        }

        /// <summary>
        /// The server's own base address as the caller reached it, ending in "/".
        /// </summary>
        public static string BaseUrl(HttpContext http)
        {
            return http.Request.Scheme + "://" + http.Request.Host + http.Request.PathBase + "/";
        }
    }
}

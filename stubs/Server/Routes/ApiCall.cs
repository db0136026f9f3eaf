// Stand-in for the vendor's web API request context: the JSON body of one call (a model or an object of
// parameter names), the member the Bearer token belongs to, and the store.
using System;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroVan.Server.Routes
{
    public sealed class ApiCall
    {
        private static readonly JsonSerializer serializer = JsonSerializer.CreateDefault();

        public ApiCall(Store store, JToken body, long? callerId, string baseUrl)
        {
            Store = store;
            Body = body;
            CallerId = callerId;
            BaseUrl = baseUrl;
        }

        public Store Store { get; }

        public JToken Body { get; }

        /// <summary>
        /// The member whose web-API token came with the call; null when the call carried none.
        /// </summary>
        public long? CallerId { get; }

        public string BaseUrl { get; }

        /// <summary>
        /// The body read as the model the app sent (its own [JsonProperty] keys).
        /// </summary>
        public T As<T>() where T : new()
        {
            return Body.Type == JTokenType.Object ? Body.ToObject<T>(serializer) : new T();
        }

        /// <summary>
        /// One parameter of a call whose body is an object of parameter names (name matched in any case).
        /// </summary>
        public T Arg<T>(string name)
        {
            JToken value = (Body as JObject)?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (value == null || value.Type == JTokenType.Null)
            {
                return default(T);
            }
            return value.ToObject<T>(serializer);
        }

        /// <summary>
        /// The account the call acts for. A call that carries another member's web-API token is refused
        /// (403); one without a token is served as the app's unsecured modes call.
        /// </summary>
        public Account Member(long userId)
        {
            if (CallerId.HasValue && CallerId.Value != userId)
            {
                throw new ApiException(StatusCodes.Status403Forbidden, "token of user " + CallerId + " used for user " + userId);
            }
            return Store.Find(userId);
        }

        public Account Member(string userId)
        {
            return Member(Store.ParseId(userId));
        }
    }

    public sealed class ApiException : Exception
    {
        public ApiException(int status, string message) : base(message)
        {
            Status = status;
        }

        public int Status { get; }
    }
}

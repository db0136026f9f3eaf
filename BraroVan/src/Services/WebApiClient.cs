using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Statics;
using Newtonsoft.Json;

namespace BraroVan.Services
{
    /// <summary>
    /// The one transport of DataService, DataServiceSession, DataServiceSearch and
    /// AuthenticationService. The wire convention is described at the top of DataService.
    /// </summary>
    internal static class WebApiClient
    {
        #region Fields

        private static readonly HttpClient client = new HttpClient();

        #endregion

        #region Addresses

        /// <summary>
        /// The web-API base address AppObject.SetAppUrls() chose, always ending in "/".
        /// </summary>
        internal static string BaseUrl
        {
            get
            {
                if (AppObject.appUrl == null)
                {
                    AppObject.SetAppUrls();
                }
                string url = AppObject.appUrl.webApiUrl;
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        #endregion

        #region Calls

        /// <summary>
        /// POSTs the JSON of body to {base}api/{methodName} (methodName is the calling member's
        /// name) and reads the reply as T. A reply without content gives default(T); a status
        /// outside 2xx throws HttpRequestException.
        /// </summary>
        internal static async Task<T> PostAsync<T>(object body, [CallerMemberName] string methodName = null)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, BaseUrl + "api/" + methodName))
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                string accessToken = App.obWpiTokenResp?.AccessToken;
                if (!string.IsNullOrEmpty(accessToken))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                }
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    response.EnsureSuccessStatusCode();
                    string json = await response.Content.ReadAsStringAsync();
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        return default(T);
                    }
                    return JsonConvert.DeserializeObject<T>(json);
                }
            }
        }

        /// <summary>
        /// POSTs the form fields to {base}token (OAuth2 token endpoint). The reply is read
        /// whatever the status, because a refused grant answers 400 with {"error": "..."}; a
        /// reply without a JSON body gives an obWpiTokenResp whose Error names the HTTP status.
        /// </summary>
        internal static async Task<obWpiTokenResp> PostTokenAsync(IDictionary<string, string> fields)
        {
            using (FormUrlEncodedContent content = new FormUrlEncodedContent(fields))
            using (HttpResponseMessage response = await client.PostAsync(BaseUrl + "token", content))
            {
                string json = await response.Content.ReadAsStringAsync();
                obWpiTokenResp resp = null;
                try
                {
                    resp = string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<obWpiTokenResp>(json);
                }
                catch (JsonException)
                {
                    resp = null;
                }
                if (resp == null)
                {
                    resp = new obWpiTokenResp();
                }
                if (!response.IsSuccessStatusCode && string.IsNullOrEmpty(resp.Error))
                {
                    resp.Error = "http_" + (int)response.StatusCode;
                }
                return resp;
            }
        }

        /// <summary>
        /// GETs the bytes at url (absolute, or relative to the web-API base address); null when
        /// the server does not answer 2xx.
        /// </summary>
        internal static async Task<byte[]> GetBytesAsync(string url)
        {
            Uri uri = Uri.IsWellFormedUriString(url, UriKind.Absolute) ? new Uri(url) : new Uri(new Uri(BaseUrl), url);
            using (HttpResponseMessage response = await client.GetAsync(uri))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                return await response.Content.ReadAsByteArrayAsync();
            }
        }

        #endregion
    }
}

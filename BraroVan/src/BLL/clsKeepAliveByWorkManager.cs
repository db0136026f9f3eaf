/*
 * Posts a user online-status record, holding a user id and a messenger id, to the web API's
 * online-status flow endpoint. InsertUserOnlineStatusFlow takes both ids from AppObject, adds a
 * bearer token when App.obWpiTokenResp holds one, and returns the deserialized response.
 * InsertUserOnlineStatusFlowN parses both ids from one string, sends without a bearer token, and
 * discards the response. Each call creates and disposes its own HttpClient.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Json = Newtonsoft.Json;

namespace BraroVan.BLL
{
	public class clsKeepAliveByWorkManager
	{
		private string TAG = "clsKeepAliveByWorkManager";
		private string webApiUrl = "https://wpi.example/";

		public async Task<obUserOnlineStatus> InsertUserOnlineStatusFlow()
		{
			try
			{
				obUserOnlineStatus user = new obUserOnlineStatus();
				// Returns null without sending when the member, its id or the messenger id is
				// missing or empty. A non-numeric member id makes Convert.ToInt64 throw, and the
				// catch rethrows it.
				if (AppObject.member == null) { return null; } if (AppObject.member.Id == null) { return null; } if (AppObject.member.Id == "") { return null; }

				if(AppObject.MessengerId == null) { return null; } if (AppObject.MessengerId == "") { return null; }

				user.UserId = Convert.ToInt64(AppObject.member.Id); user.MessengerId = AppObject.MessengerId;
				using (HttpClient client = new HttpClient())
				{
					HttpContent userStatusContent = new StringContent(Json.JsonConvert.SerializeObject(user),
					Encoding.UTF8, "application/json");

					if(App.obWpiTokenResp != null && App.obWpiTokenResp.AccessToken != null)
						client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("bearer", App.obWpiTokenResp.AccessToken);

					using (HttpResponseMessage x = await client.PostAsync(webApiUrl + "user/onlinestatus/flow/add", userStatusContent))
					{
						// A non-success status throws, and the catch passes that exception on to
						// the caller.
						x.EnsureSuccessStatusCode();

						obUserOnlineStatus objRes = null;
						if (x != null)
							objRes = Json.JsonConvert.DeserializeObject<obUserOnlineStatus>(x.Content.ReadAsStringAsync().Result.ToString());

						return objRes;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// The input must contain '_'. Text before the first '_' is the user id and text up to the
		/// next '_' is the messenger id, so "12_34-ab" gives 12 and "34-ab". All errors, including
		/// a non-success response, are swallowed. The method is async void, so callers cannot await
		/// it.
		/// </summary>
		public async void InsertUserOnlineStatusFlowN(string userid_messengerid)
		{
			try
			{
				obUserOnlineStatus user = new obUserOnlineStatus();

				string lstrUserId = ""; string lstrMessengerId = "";
				if (!userid_messengerid.Contains("_")) { return; }

				lstrUserId = userid_messengerid.Split(new[] { '_' })[0];
				lstrMessengerId = userid_messengerid.Split(new[] { '_' })[1];

				if (lstrUserId == null || lstrUserId == "") { return; } 
				if (lstrMessengerId == null || lstrMessengerId == "") { return; }

				user.UserId = Convert.ToInt64(lstrUserId); user.MessengerId = lstrMessengerId;
				using (HttpClient client = new HttpClient())
				{
					HttpContent userStatusContent = new StringContent(Json.JsonConvert.SerializeObject(user),
					Encoding.UTF8, "application/json");
					using (HttpResponseMessage x = await client.PostAsync(webApiUrl + "user/onlinestatus/flow/add", userStatusContent))
					{
						x.EnsureSuccessStatusCode();
					}
				}
			}
			catch (Exception ex)
			{

			}
		}
	}
}

/*
 * Sends one fixed push notification to every device subscribed to the "all" topic, using the
 * legacy Firebase Cloud Messaging HTTP send endpoint. SendNotificationCommand guards against
 * re-entry with IsBusy, awaits SendNotificationToApi, and shows any exception message in an alert.
 * The title, body, topic and credentials are all fixed in the method.
 */
using MzNotificationsModels;
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using BraroVan.Helpers;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using BraroVan.Services;
using BraroVan.Pages;
using System.Text;

namespace BraroVan.ViewModels
{
    public class SendNotificationViewModel : BaseViewModel
    {
        private readonly IDataService _DataService;
        public string Name => "SendNotification";

        public SendNotificationViewModel()
        {
            Title = "Home";
            _DataService = new DataService();
        }

        public EventAggregator eventAggregator;

        private Command sendNotificationCommand;

        public Command SendNotificationCommand
        {
            get
            {
                return sendNotificationCommand ?? (sendNotificationCommand = new Command(ExecuteSendNotificationCommand));
            }
        }

        /// <summary>
        /// Any exception from the request, including a non-success status, ends up here and is
        /// shown to the user as an "Error" alert.
        /// </summary>
        async void ExecuteSendNotificationCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            SendNotificationCommand.ChangeCanExecute();
            try
            {
                await SendNotificationToApi();
            }
            catch (Exception e)
            {
                string ss = e.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", ss, "OK");
            }
            finally
            {
                IsBusy = false;
                SendNotificationCommand.ChangeCanExecute();
            }
        }

        public async Task<bool> SendNotificationToApi()
        {
            var uRL = "https://fcm.googleapis.com/fcm/send";

            var fcmSenderId = "<FCM_SENDER_ID>";
            var fcmTopic = "/topics/all";

            var legacyServerKey = "<FCM_SERVER_KEY>";
            // The server key is sent as "key=" plus the key in the Authorization header, and the
            // sender id as "id=" plus the id in a Sender header.
            var applicationID = string.Format("key={0}", legacyServerKey);
            var senderId = string.Format("id={0}", fcmSenderId);


            // The using declaration disposes the client when the method returns, so every call
            // opens a new HttpClient.
            using var httpClient = new HttpClient();
            var data = new
            {
                to = fcmTopic,
                notification = new
                {
                    body = "Alex",
                    title = "Example",
                    sound = "Enabled"
                }
            };
            var json = JsonConvert.SerializeObject(data);
            HttpContent httpContent = new StringContent(json, Encoding.UTF8, "application/json");
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", applicationID);
            httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Sender", senderId);
            var data_byte = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            // The declared length is the UTF-8 byte count of the same JSON text that went into the
            // StringContent.
            httpContent.Headers.ContentLength = data_byte.Length;

            var httpResponseMessage = await httpClient.PostAsync(uRL, httpContent);
            // Throws HttpRequestException on any non-2xx status, so the method only reaches the
            // code below after a success response.
            httpResponseMessage.EnsureSuccessStatusCode();

            bool res = false;
            if (httpResponseMessage != null)
            {
                // The response text is read but not used. The method returns true whenever the
                // request succeeds.
                var responseText = httpResponseMessage.Content.ReadAsStringAsync().Result.ToString();
                res = true;
            }

            return res;
        }
    }
}

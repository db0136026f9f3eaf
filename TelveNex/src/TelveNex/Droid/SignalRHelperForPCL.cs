/*
 * Deserializes a raw JSON payload into a SessionRequestObject and checks its action type and
 * response status. For the listed session-request actions, or an accepted or declined response, it
 * stops the incoming-call activity for that session and the incoming-call foreground-service
 * notification.
 */
using BraroVan.Models;
using BraroVan.Helpers.Interface;
using Newtonsoft.Json;
using TelveNex.Droid.BLL;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.SignalRHelperForPCL))]
namespace TelveNex.Droid
{
    public class SignalRHelperForPCL : ISignalRHelper
    {
        public void OnDataReceived(string dataWoBundle)
        {
            try
            {
                SessionRequestObject obSessionRequest = new SessionRequestObject();
                // Malformed JSON throws here and goes to the catch, so nothing is stopped.
                obSessionRequest = JsonConvert.DeserializeObject<SessionRequestObject>(dataWoBundle);

                // Any one of the four action types, or either of the two response statuses, is
                // enough; every other message is left alone.
                if (obSessionRequest.SessionRequestObjectActionType == SessionRequestObjectActionType.Type19ThatActionTakenOnSessionRequestByRecipient || obSessionRequest.SessionRequestObjectActionType == SessionRequestObjectActionType.Type32ThatActionTakenOnSessionRequestByRecipient || obSessionRequest.SessionRequestObjectActionType == SessionRequestObjectActionType.Type12ThatSessionRequestSent || obSessionRequest.SessionRequestObjectActionType == SessionRequestObjectActionType.Type09ThatActionTakenOnSessionRequestByInitiator || obSessionRequest.SessionRequestResponse == SessionRequestResponseStatus.Declined || obSessionRequest.SessionRequestResponse == SessionRequestResponseStatus.Accepted)
                {
                    // Convert.ToInt64 accepts a numeric or numeric-string SessionId; a null value
                    // yields 0.
                    long sessionId = Convert.ToInt64(obSessionRequest.SessionId);
                    clsSessionRequestDroid wcl = new clsSessionRequestDroid();
                    wcl.StopIncomingCallActivity(sessionId);
                    wcl.StopIncomingCallNotificationForegroundService();

                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}

/*
 * Turns incoming session-request messages into Android call-style alerts and removes those alerts
 * again. OnMessageReceived drops a repeat of the last new request id, then checks whether the
 * device is idle (API 23+) or not interactive (API 20–22). In that state it either posts a ringing
 * notification with Accept and Decline actions or, for end and answer messages, clears the alert,
 * stops IncomingCallNotificationService and finishes IncomingCallSpecialActivity. Every other case
 * goes to RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity, which starts that service,
 * schedules a 45-second stop alarm, launches the activity and reports receipt to the server. The
 * static application context and the last-handled id are shared by every instance.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Net;
using AndroidX.Core.App;
using Android.Content;
using Android.Media;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using BraroVan.Models;
using BraroVan.Statics;
using Xamarin.Forms;
using BraroVan.BLL;
using TelveNex.Droid;
using TelveNex.Droid.Processes.IncomingCall;
using TelveNex.Droid.Services.ForegroundService;
using System.IO;
using BraroVan.Services;
using Permission = Android.Content.PM.Permission;
using resource = TelveNex.Droid.Resource;

namespace TelveNex.Droid.BLL
{
    public class clsSessionRequestDroid
    {
        /// <summary>
        /// Application-wide context shared by every instance; the system services, service starts
        /// and stops below go through it.
        /// </summary>
        private static Android.Content.Context context = global::Android.App.Application.Context;
        /// <summary>
        /// Id of the last new request let through, kept for the process lifetime; only one id is
        /// remembered.
        /// </summary>
        private static long SessionIdHandled = 0;

        public static long NotificationIdRemoved = 0;

        /// <summary>
        /// customDataWoBundle is used only on the idle paths, and the incoming _testDoze is
        /// replaced by an empty string before the normal path runs.
        /// </summary>
        public void OnMessageReceived(SessionRequestObject sro, string customDataWoBundle, string _testDoze)
        {
            if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NewSessionRequestFromDashboard)
            {
                // Only consecutive repeats are dropped: ids 5, 5 drop the second, but 5, 6, 5 lets
                // the last through. Convert.ToInt64 turns a null id into 0, which matches the
                // starting value while no id has been handled yet, so that message is dropped. A
                // non-numeric id throws.
                if (Convert.ToInt64(sro.SessionId) == SessionIdHandled)//To avoid Double Messages
                {
                    return;
                }
                else
                {
                    SessionIdHandled = Convert.ToInt64(sro.SessionId);
                }
            }

            bool IsAppInForeground = false;

            IsAppInForeground = false;

            // Both power states are read up front; idle mode decides on API 23+, interactivity on
            // API 20 to 22, and IsInteractive is also passed on to the normal path.
            PowerManager pm = (PowerManager)context.GetSystemService(Context.PowerService);
            bool IsInteractive = pm.IsInteractive;
            bool IsDeviceIdle = pm.IsDeviceIdleMode;

            string _idle = "";

            //Check if device is Idle first
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                // In idle mode a new request only gets a notification posted directly through
                // NotificationManager, with no foreground service, alarm, activity or server
                // receipt.
                if (IsDeviceIdle)
                {
                    if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NewSessionRequestFromDashboard)
                    {
                        _idle = "cls_Idle_NoUserId";
                        ShowNotificationForIncomingRequest(sro, customDataWoBundle, _idle); //Simply does notificationmanager.notify which works in Doze mode
                        return;
                    }
                    // End and answer messages remove whatever alert exists. The int id must match
                    // the one ShowNotificationForIncomingRequest posted under tag
                    // "SessionRequest", and an id above Int32.MaxValue makes Convert.ToInt32
                    // throw. Other message types fall through to the normal path.
                    if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionAbortedByInitiator ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionTimeOutAlertFromServer ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NotAvailableForCommFromServer ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NotFoundForTRansactionFromServer ||
                        sro.SessionRequestResponse == SessionRequestResponseStatus.Accepted ||
                        sro.SessionRequestResponse == SessionRequestResponseStatus.Declined)
                    {
                        ClearNotification("SessionRequest", Convert.ToInt32(sro.SessionId));
                        StopIncomingCallNotificationForegroundService();
                        StopIncomingCallActivity(Convert.ToInt64(sro.SessionId));
                        return;
                    }
                }

            }
            else if ((int)Android.OS.Build.VERSION.SdkInt >= 20)//KITKAT_WATCH == 20, JELLY_BEAN == 16, MASHMALLOW == 23
            {
                // On API 20 to 22 a non-interactive screen triggers the same two outcomes as idle
                // mode does above; below API 20 neither check runs.
                if (!IsInteractive)
                {
                    if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NewSessionRequestFromDashboard)
                    {
                        _idle = "cls_NotInt_NoUserId";
                        ShowNotificationForIncomingRequest(sro, customDataWoBundle, _idle);
                        return;
                    }
                    if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionAbortedByInitiator ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionTimeOutAlertFromServer ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NotAvailableForCommFromServer ||
                        sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NotFoundForTRansactionFromServer ||
                        sro.SessionRequestResponse == SessionRequestResponseStatus.Accepted ||
                        sro.SessionRequestResponse == SessionRequestResponseStatus.Declined)
                    {
                        ClearNotification("SessionRequest", Convert.ToInt32(sro.SessionId));
                        StopIncomingCallNotificationForegroundService();
                        StopIncomingCallActivity(Convert.ToInt64(sro.SessionId));
                        return;
                    }
                }

            }

            // From here on _testDoze is empty and IsAppInForeground is false. A new request
            // addressed to the logged-in member therefore always takes the branch that starts the
            // service, sets the alarm, launches the activity and sends the receipt.
            _testDoze = "";

            if ((int)Android.OS.Build.VERSION.SdkInt >= 29)
            {
                RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity(sro, IsAppInForeground, IsInteractive, _testDoze);
            }
            else
            {
                RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity(sro, IsAppInForeground, IsInteractive, _testDoze);
            }
        }

        /// <summary>
        /// Handles one message after the power checks. New requests addressed to the logged-in
        /// member raise the call UI, end and answer messages tear it down, and anything else does
        /// nothing. Being async void, it cannot be awaited by callers.
        /// </summary>
        public async void RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity(SessionRequestObject obj, bool IsAppInForeground, bool IsInteractive, string _testDoze)
        {
            // This serialized copy of obj is what the service and the activity receive as
            // customDataWoBundle.
            string dataWoBundle = JsonConvert.SerializeObject(obj);
            //Handling code starts here ###########################################################################################

            string LoggedInMemberId = "";
            if (AppObject.member != null)
            {
                if (AppObject.member.Id != null && AppObject.member.Id != "")
                {
                    LoggedInMemberId = AppObject.member.Id;
                }
            }

            // A new request for another user matches neither branch unless it already carries an
            // Accepted or Declined response, so it is ignored.
            if (obj.ContactUserId == LoggedInMemberId && obj.SessionRequestObjectActionType == SessionRequestObjectActionType.NewSessionRequestFromDashboard)//Handled because InGroup Messages should not come here
            {//CODE FOR ACTIVITY / CALL /INCOMING VOICE ETC

                // The session id serves as both the notification id and the alarm's notificationId
                // extra; a non-numeric id throws here.
                long notificationid = Convert.ToInt64(obj.SessionId);
                ObservableCollection<PhoneOb> phList = new ObservableCollection<PhoneOb>();
                string phoneListAsString = "";
                // Phone numbers are read only for online calls; any failure leaves
                // phoneListAsString empty and the request goes on.
                if (obj.SessionCommMode == SessionCommMode.OnlineCall)//PhoneCall
                {
                    try
                    {
                        clsMember obClsMem = new clsMember();
                        phList = await obClsMem.ReadUserPhoneNos();
                        phoneListAsString = JsonConvert.SerializeObject(phList);
                    }
                    catch (Exception ex)
                    {

                    }
                }

                // Wall-clock milliseconds; the stop alarm fires at timestamp + 45000, so 1,000,000
                // gives 1,045,000.
                long timestamp = Java.Lang.JavaSystem.CurrentTimeMillis();

                if (IsAppInForeground)
                {
                    StartIncomingCallNotificationForegroundService(dataWoBundle, notificationid, phoneListAsString, timestamp);
                    Set45SecAlarmToStopIncomingRequest(notificationid, timestamp, false); //Should be aborted at TCP level in destination instead of here to ;
                    SendIncomingRequestReceiptToServerViaWebApi(obj);
                    return;
                }
                else
                {
                    // A null, "0" or empty value gives the full call UI plus the server receipt.
                    // "1" gives the service and alarm only, with no activity and no receipt. Any
                    // other value does nothing.
                    if (_testDoze == null || _testDoze == "0" || _testDoze == "")
                    {
                        StartIncomingCallNotificationForegroundService(dataWoBundle, notificationid, phoneListAsString, timestamp);
                        Set45SecAlarmToStopIncomingRequest(notificationid, timestamp, false); //Should be aborted at TCP level in destination instead of here to ;

                        StartIncomingCallSpecialActivity(dataWoBundle, notificationid, phoneListAsString, timestamp);
                        SendIncomingRequestReceiptToServerViaWebApi(obj);
                        return;
                    }
                    else if (_testDoze == "1")
                    {
                        StartIncomingCallNotificationForegroundService(dataWoBundle, notificationid, phoneListAsString, timestamp);
                        Set45SecAlarmToStopIncomingRequest(notificationid, timestamp, false); //Should be aborted at TCP level in destination instead of here to ;
                    }
                }
            }
            else if (obj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionAbortedByInitiator ||//Not Handled because InGroup Messages can come here
                    obj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionTimeOutAlertFromServer ||
                    obj.SessionRequestObjectActionType == SessionRequestObjectActionType.NotAvailableForCommFromServer ||
                    obj.SessionRequestObjectActionType == SessionRequestObjectActionType.NotFoundForTRansactionFromServer ||
                    obj.SessionRequestResponse == SessionRequestResponseStatus.Accepted ||
                    obj.SessionRequestResponse == SessionRequestResponseStatus.Declined)
            {
                // long.TryParse leaves 0 for a non-numeric id, so such messages, and ids of 0 or
                // less, change nothing.
                if (obj.SessionId != null)
                {
                    long lngsessionid = 0;
                    long.TryParse(obj.SessionId, out lngsessionid);
                    if (lngsessionid > 0)
                    {
                        StopIncomingCallNotificationForegroundService();
                        long notificationid = lngsessionid;
                        StopIncomingCallActivity(notificationid);

                        // SessionEndedGracefullyByServer is not in the outer list, so it only
                        // reaches here when the message also carries an Accepted or Declined
                        // response.
                        if (obj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionAbortedByInitiator ||
                            obj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionEndedGracefullyByServer)
                        {
                            // The ended id is saved to preferences before the Forms app is asked
                            // to end the chat. If Application.Current is not a BraroVan.App, only
                            // the preference is written.
                            Xamarin.Essentials.Preferences.Set("SessionEnded", obj.SessionId);
                            var currentApp = Xamarin.Forms.Application.Current as BraroVan.App;
                            if (currentApp != null)
                            {
                                await currentApp.EndChatSessionAsPerFcmNotification(obj);
                            }
                        }
                    }
                }
            }

            //Handling code ends here ###########################################################################################
        }

        /// <summary>
        /// Decodes the JSON only to choose the title: EMail gives "Chat Request", OnlineCall gives
        /// "Phone Request" and any other mode an empty title. The text is the initiator's screen
        /// name. The id, timestamp, title, text and raw JSON travel as extras to
        /// IncomingCallNotificationService.
        /// </summary>
        public void StartIncomingCallNotificationForegroundService(string customDataWoBundle, long notificationId, string phoneListAsString, long createdOnTS)
        {
            SessionRequestObject sro = new SessionRequestObject();
            sro = JsonConvert.DeserializeObject<SessionRequestObject>(customDataWoBundle);

            string contentTitle = "";

            if (sro.SessionCommMode == SessionCommMode.EMail)
            {
                contentTitle = "Chat Request";
            }
            else if (sro.SessionCommMode == SessionCommMode.OnlineCall)
            {
                contentTitle = "Phone Request";
            }

            string contentText = sro.InitiatorScreenName;

            Intent i = new Intent(context, typeof(IncomingCallNotificationService));

            Bundle ContactSessionBundle = new Bundle();
            ContactSessionBundle.PutString("customDataWoBundle", customDataWoBundle);
            ContactSessionBundle.PutLong("notificationId", notificationId);
            ContactSessionBundle.PutLong("createdOnTS", createdOnTS);
            ContactSessionBundle.PutString("contentTitle", contentTitle);
            ContactSessionBundle.PutString("contentText", contentText);

            i.PutExtras(ContactSessionBundle);

            // From API 26 the service has to be started with StartForegroundService, and it must
            // then call StartForeground within a few seconds or the system stops the app.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                context.StartForegroundService(i);
            }
            else
            {
                context.StartService(i);
            }
        }

        public void StopIncomingCallNotificationForegroundService()
        {
            // Stopping by component needs no extras; if the service is not running, this has no
            // effect.
            Intent i = new Intent(context, typeof(IncomingCallNotificationService));
            context.StopService(i);
        }

        /// <summary>
        /// Opens the full-screen incoming-call activity with the JSON, id, phone list and timestamp
        /// as extras. Any exception is caught and dropped, so a failed start is silent.
        /// </summary>
        public void StartIncomingCallSpecialActivity(string customDataWoBundle, long notificationId, string phoneListAsString, long createdOnTS)
        {
            try
            {

                var intent = new Intent(context, typeof(IncomingCallSpecialActivity));

                intent.PutExtra("customParam", "Notification");
                intent.PutExtra("customDataWoBundle", customDataWoBundle);
                intent.PutExtra("notificationId", notificationId);
                intent.PutExtra("phonelist", phoneListAsString);
                intent.PutExtra("createdOnTS", createdOnTS);

                // NewTask is needed to start an activity from a non-Activity context; ClearTask
                // first clears any task already holding it.
                intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

                Android.App.Application.Context.StartActivity(intent); //https://stackoverflow.com/a/34038563/2432786

            }
            catch (Exception ex)
            {
                string s = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Schedules an implicit broadcast at createdOnTS + 45000 ms with request code 0 and no
        /// extras, so the receiver cannot tell which request it belongs to.
        /// </summary>
        public void Set45SecAlarmToStopIncomingRequestActivityOriginal(long createdOnTS)
        {
            AlarmManager am = (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);

            Intent myIntent = new Intent();
            myIntent.SetAction("com.bratevio.android.mza.incomingcallreceiver");
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 0, myIntent, 0);

            am.Set(AlarmType.RtcWakeup, createdOnTS + 45000, pendingIntent);
        }

        /// <summary>
        /// Schedules the IncomingCallNotificationReceiver broadcast with action
        /// "StopIncomingCallActivity" and the notification id, 45 s after createdOnTS. Request code
        /// 234 with UpdateCurrent yields the same PendingIntent each time, so a later alarm
        /// replaces an earlier one and only the newest id is delivered.
        /// </summary>
        public void Set45SecAlarmToStopIncomingRequest(long notificationId, long createdOnTS, bool IsDeviceIdle = false)
        {
            AlarmManager am = (AlarmManager)Android.App.Application.Context.GetSystemService(Context.AlarmService);
            Intent myIntent = new Intent(Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));

            Bundle ContactSessionBundle = new Bundle();
            ContactSessionBundle.PutLong("notificationId", notificationId);
            myIntent.PutExtras(ContactSessionBundle);

            myIntent.SetAction("StopIncomingCallActivity");
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(Android.App.Application.Context, 234, myIntent, PendingIntentFlags.UpdateCurrent);

            // SetExactAndAllowWhileIdle fires on time during Doze, while plain Set is inexact and
            // may be deferred while idle. Every caller in this class passes false.
            if (IsDeviceIdle)
            {
                am.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, createdOnTS + 45000, pendingIntent);
            }
            else
                am.Set(AlarmType.RtcWakeup, createdOnTS + 45000, pendingIntent);

        }

        private async void SendIncomingRequestReceiptToServerViaSignalR(SessionRequestObject sro)
        {
            string leadingtext = "@sessd:";
            if (sro.SessionRequestObjectActionType == SessionRequestObjectActionType.NewSessionRequestFromDashboard)
            {
                sro.InviteRequestStatus = SessionInviteRequestStatus.Delivered;
                sro.SessionRequestObjectActionType = SessionRequestObjectActionType.SessionStatusUpdateToServer;
                BraroVan.Statics.SignalRCore.Current.SendData(leadingtext + JsonConvert.SerializeObject(sro));
            }
        }

        /// <summary>
        /// Delegates the delivery receipt to clsSessionRequest.SendIncomingRequestReceiptToServer
        /// with the object as passed.
        /// </summary>
        public async void SendIncomingRequestReceiptToServerViaWebApi(SessionRequestObject sro)//In Case app is offline and user has opened the app using pendingintent, then app needs to call this code
        {
            clsSessionRequest obClsSessionRequest = new clsSessionRequest();
            obClsSessionRequest.SendIncomingRequestReceiptToServer(sro);
        }

        /// <summary>
        /// Same as SendIncomingRequestReceiptToServerViaWebApi, but takes the request as JSON and
        /// deserializes it first.
        /// </summary>
        public async void SendIncomingRequestReceiptToServerViaWebApiN(string sessionReqObjAsJson)//In Case app is offline and user has opened the app using pendingintent, then app needs to call this code
        {
            SessionRequestObject sro = new SessionRequestObject();
            sro = JsonConvert.DeserializeObject<SessionRequestObject>(sessionReqObjAsJson);

            clsSessionRequest obClsSessionRequest = new clsSessionRequest();
            obClsSessionRequest.SendIncomingRequestReceiptToServer(sro);
        }

        /// <summary>
        /// Finishes the incoming-call activity through its static instance
        /// IncomingCallSpecialActivity.fa and clears the reference, so a second call does nothing;
        /// errors are ignored.
        /// </summary>
        public void StopIncomingCallActivity(long notificationId)
        {
            try
            {
                if (IncomingCallSpecialActivity.fa != null)
                {
                    IncomingCallSpecialActivity.fa.Finish();
                    IncomingCallSpecialActivity.fa = null;
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void RaiseMissedCallNotification()
        {
        }

        /// <summary>
        /// Posts the ringing call notification for idle or non-interactive states, tagged
        /// "SessionRequest" with the session id as its int id. The body intent goes to
        /// IncomingCallNotificationReceiver, and so do the Accept and Decline actions. Any
        /// exception is swallowed, so nothing is shown on failure.
        /// </summary>
        private void ShowNotificationForIncomingRequest(SessionRequestObject sro, string customDataWoBundle, string dummyString)
        {
            try
            {
                string tagName = "SessionRequest";


                string vChannel_Id = "VoipChannel";

                long notificationId = Convert.ToInt64(sro.SessionId);

                string _phonelist = "";
                long timestamp = Java.Lang.JavaSystem.CurrentTimeMillis();


                // Create an Intent for the main application
                Intent i = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                i.PutExtra("customParam", "Notification");
                i.PutExtra("customDataWoBundle", customDataWoBundle);
                i.PutExtra("notificationId", notificationId);
                i.PutExtra("phonelist", _phonelist);
                i.PutExtra("createdOnTS", timestamp);
                i.PutExtra("customAction", "OnClickOrDeleteIncomingCallNotification");
                i.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);

                // Uses request code 234 and the same receiver class as the 45-second alarm, but
                // this intent has no action, so the two PendingIntents stay distinct.
                PendingIntent deletePendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 234, i, PendingIntentFlags.UpdateCurrent);

                ObservableCollection<PhoneOb> phList = new ObservableCollection<PhoneOb>();
                if (sro.SessionCommMode == SessionCommMode.OnlineCall && !string.IsNullOrEmpty(_phonelist))
                {
                    phList = new ObservableCollection<PhoneOb>(JsonConvert.DeserializeObject<PhoneOb[]>(_phonelist));
                    sro.ContactPhone = phList[0];
                }
                sro.SessionRequestResponse = SessionRequestResponseStatus.Accepted;
                string sessreqobjaccepted = JsonConvert.SerializeObject(sro);

                var VoiceHttpRespAcceptServerIntent = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                VoiceHttpRespAcceptServerIntent.PutExtra("customDataWoBundle", customDataWoBundle);
                VoiceHttpRespAcceptServerIntent.PutExtra("notificationId", notificationId);
                VoiceHttpRespAcceptServerIntent.PutExtra("customAction", "Accept");
                VoiceHttpRespAcceptServerIntent.SetAction("Accept");
                PendingIntent AcceptCallPendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 235, VoiceHttpRespAcceptServerIntent, PendingIntentFlags.UpdateCurrent);

                // Accept and Decline share request code 235 but differ by action, so each keeps
                // its own PendingIntent. Accept carries the JSON as received, while Decline
                // carries sro re-serialized with SessionRequestResponse set to Declined.
                sro.SessionRequestResponse = SessionRequestResponseStatus.Declined;
                sessreqobjaccepted = JsonConvert.SerializeObject(sro);
                var VoiceHttpRespDeclineServerIntent = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                VoiceHttpRespDeclineServerIntent.PutExtra("customDataWoBundle", sessreqobjaccepted);
                VoiceHttpRespDeclineServerIntent.PutExtra("notificationId", notificationId);
                VoiceHttpRespDeclineServerIntent.PutExtra("customAction", "Decline");
                VoiceHttpRespDeclineServerIntent.SetAction("Decline");
                PendingIntent DeclineCallPendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 235, VoiceHttpRespDeclineServerIntent, PendingIntentFlags.UpdateCurrent);

                Android.Net.Uri vBeepNotifyUri = Android.Media.RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
                int smallIconRes = 0;
                // Icon2 is used from API 21, Icon before that.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    smallIconRes = Resource.Mipmap.Icon2;
                }
                else
                {
                    smallIconRes = Resource.Mipmap.Icon;
                }

                NotificationManager notifManager = Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

                string contentTitle = "";

                if (sro.SessionCommMode == SessionCommMode.EMail)
                {
                    contentTitle = "Chat Request";
                }
                else if (sro.SessionCommMode == SessionCommMode.OnlineCall)
                {
                    contentTitle = "Phone Request";
                }

                string contentText = sro.InitiatorScreenName;

                NotificationCompat.Builder builder = null;
                builder = new NotificationCompat.Builder(global::Android.App.Application.Context, vChannel_Id)
                .SetSmallIcon(smallIconRes)
                .SetContentTitle(contentTitle)
                .SetContentText(contentText)
                .SetPriority((int)NotificationPriority.High)
                .SetCategory(Notification.CategoryCall)

                .AddAction(Resource.Drawable.accept, "Decline", DeclineCallPendingIntent)
                .AddAction(Resource.Drawable.accept, "Accept", AcceptCallPendingIntent)

                .SetAutoCancel(true)
                ;

                // The alert goes away after 45 s, in step with the stop alarm: through the
                // builder's timeout from API 26, and through a delayed Handler cancel on older
                // versions.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    builder.SetTimeoutAfter(45000);
                }
                else
                {
                    AttachHandlerToClearNotification(Convert.ToInt32(notificationId), 45000);
                }
                builder.SetSound(vBeepNotifyUri);
                // The same broadcast serves as the full-screen intent and as the delete intent, so
                // the receiver gets customAction "OnClickOrDeleteIncomingCallNotification" in both
                // cases.
                builder.SetFullScreenIntent(deletePendingIntent, true);

                builder.SetDeleteIntent(deletePendingIntent);

                #region NotificationChannel

                Notification channelNotification;

                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    // From API 26 the channel's importance, sound and vibration decide how the
                    // alert rings; creating a channel whose id already exists does not change its
                    // sound or vibration.
                    NotificationChannel vChannel = new NotificationChannel(vChannel_Id, "Title", NotificationImportance.High);

                    // Configure the notification channel.
                    vChannel.EnableLights(true);
                    vChannel.EnableVibration(true);
                    // The pattern is a start delay followed by alternating on and off durations in
                    // ms: wait 100, vibrate 200, pause 300, vibrate 400, and so on.
                    vChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                    vChannel.SetSound(vBeepNotifyUri, new AudioAttributes.Builder()
                        .SetContentType(AudioContentType.Sonification)
                        .SetLegacyStreamType(Android.Media.Stream.Ring)
                        .SetUsage(AudioUsageKind.NotificationRingtone)
                        .Build());

                    vChannel.LockscreenVisibility = NotificationVisibility.Public;

                    if (notifManager != null)
                    {
                        builder.SetChannelId(vChannel_Id);
                        notifManager.CreateNotificationChannel(vChannel);
                    }
                }
                channelNotification = null;
                if (builder != null)
                {
                    channelNotification = builder.Build();
                }


                // The tag plus the int id is the key that ClearNotification and
                // AttachHandlerToClearNotification cancel by; an id outside Int32 range throws and
                // is caught below.
                notifManager.Notify(tagName, Convert.ToInt32(notificationId), channelNotification);
                #endregion
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Cancels the "SessionRequest" notification with this id after timeout ms on the main
        /// looper. If the notification is already gone, Cancel has no effect, and the callback is
        /// lost if the process dies first.
        /// </summary>
        private void AttachHandlerToClearNotification(int notificationId, long timeout)
        {
            NotificationManager notifManager = Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            Android.OS.Handler handler = new Android.OS.Handler(Looper.MainLooper);
            Java.Lang.Runnable ra = new Java.Lang.Runnable(() =>
            {
                string tagName = "SessionRequest";
                notifManager.Cancel(tagName, notificationId);
            });
            handler.PostDelayed(ra, timeout);
        }

        /// <summary>
        /// Both tag and id must match the posted notification; an untagged notification with the
        /// same id is not removed.
        /// </summary>
        public void ClearNotification(string tag, int notificationId)
        {
            //https://stackoverflow.com/questions/37364484/how-to-cancel-notification-using-notification-id-in-android
            NotificationManager notifManager = Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;
            notifManager.Cancel(tag, notificationId);
        }
    }
}

/*
 * Receives Firebase Cloud Messaging traffic for the app. New tokens are passed to clsFirebase.
 * Data messages about session requests become incoming-call notifications, a foreground service, a
 * full-screen activity and a stop alarm, or the teardown of these when the request is cancelled,
 * ignored or declined. OnMessageReceived holds a screen-waking wake lock for its whole run and
 * releases it in finally, so acquireWakeLock and releaseWakeLock share the wakeLock field. The
 * "tstd" data key picks a fixed path; otherwise the "cdata" JSON is parsed into obCMNotification
 * and then into a SessionRequestObject, and the route depends on Doze or screen state by API level
 * and on whether the Xamarin.Forms app is in the foreground.
 */
using System;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Firebase.Messaging;
using AndroidX.Core.App;
using Android.Util;
using ObmeNix.Droid.Services;
using BraroVan.Models;
using Android.Net;
using BraroVan.Statics;
using Xamarin.Essentials;
using Android.Widget;
using BraroVan.BLL;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using TelveNex.Droid.BLL;
using TelveNex.Droid.Processes.IncomingCall;
using AndroidX.Work;

namespace TelveNex.Droid
{
    /// <summary>
    /// Exported = false keeps other apps from starting this service, and the MESSAGING_EVENT filter
    /// lets the Firebase library deliver message and token events to it.
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // Captured once when the type is initialised; used for the wake lock, the package name and
        // the package info, while other code here calls Application.Context directly.
        private static Context context = global::Android.App.Application.Context;

        public const int FCMNotificationChannelId = 9002;

        // Held only during one OnMessageReceived call; acquireWakeLock replaces it and
        // releaseWakeLock sets it to null, so a second release is skipped.
        PowerManager.WakeLock wakeLock;

        // Called by Firebase when the registration token is created or rotated; the send is async
        // void, so this returns before the server call completes and exceptions from it do not
        // reach here.
        public override void OnNewToken(string token)
        {
            SendRegistrationToServer(token);
        }
        async void SendRegistrationToServer(string token)
        {
            // Fills the shared local database path when it is null or empty, so clsFirebase, which
            // runs next, finds a path even if the service starts before one has been set.
            if (AppObject.LocalDBFullPathWithFileName == null || AppObject.LocalDBFullPathWithFileName == "")
            {
                FileHelper fileHelperObj = new FileHelper();
                AppObject.LocalDBFullPathWithFileName = fileHelperObj.GetLocalFilePath(AppObject.localDBFileName);
            }

            BraroVan.BLL.clsFirebase clsFirebaseObj = new BraroVan.BLL.clsFirebase();
            await clsFirebaseObj.OnFirebaseTokenReceived(token);
        }
        // Entry point for each FCM message. The wake lock is taken before anything else and
        // released in finally on every path, including the early returns and caught exceptions.
        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                acquireWakeLock(context);
                
                var notificationRm = message.GetNotification();

                // Messages carrying a notification payload stop here; only data-only messages
                // reach the session-request handling below.
                if (notificationRm != null)
                {
                    return;
                }

                if (message.Data != null)
                {
                    string messageAFCM = "";
                    string titleAFCM = "";
                    string bodyAFCM = "";
                    string typAFCM = "";

                    // TryGetValue sets the out variable to null when a key is absent, so a missing
                    // "tstd" falls to the final else branch and a missing "cdata" is caught by its
                    // null-or-empty check.
                    message.Data.TryGetValue("message", out messageAFCM);
                    message.Data.TryGetValue("title", out titleAFCM);
                    message.Data.TryGetValue("body", out bodyAFCM);
                    message.Data.TryGetValue("tstd", out typAFCM);
                    string cdata = "";
                    message.Data.TryGetValue("cdata", out cdata);
                    // Read only by the Doze and interactivity checks below, which each handle a
                    // null result.
                    PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                    // Type "5": the nested JSON is parsed and only the incoming-request
                    // notification is posted, with no foreground service, alarm or server receipt.
                    if (typAFCM == "5")
                    {
                        obCMNotification CMNotification = new obCMNotification();
                        CMNotification = Newtonsoft.Json.JsonConvert.DeserializeObject<obCMNotification>(cdata);
                        SessionRequestObject SessionRequestObj = new SessionRequestObject();
                        // CustomCMData is itself a JSON string, so the session request is
                        // deserialized in a second step from the outer object.
                        SessionRequestObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionRequestObject>(CMNotification.CustomCMData);
                        ShowNotificationForIncomingRequest(SessionRequestObj, CMNotification.CustomCMData, "testDoze 5");
                    }
                    else if (typAFCM == "6")
                    {
                        // Type "6": starts the foreground service and the incoming-call activity
                        // and sets the stop alarm without checking Doze, screen or foreground
                        // state, and sends no receipt.
                        obCMNotification CMNotification = new obCMNotification();
                        CMNotification = Newtonsoft.Json.JsonConvert.DeserializeObject<obCMNotification>(cdata);
                        SessionRequestObject SessionRequestObj = new SessionRequestObject();
                        SessionRequestObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionRequestObject>(CMNotification.CustomCMData);
                        string customDataWoBundle = CMNotification.CustomCMData;
                        // The session id doubles as the notification id; Convert.ToInt64 throws on
                        // a value it cannot convert, and the outer catch absorbs that.
                        long notificationId = Convert.ToInt64(SessionRequestObj.SessionId);
                        string dummyString = "";
                        // One millisecond timestamp is passed to all three calls so the service,
                        // activity and alarm share a creation time.
                        long createdOnTS = Java.Lang.JavaSystem.CurrentTimeMillis();
                        clsSessionRequestDroid clsSessionRequestDroidObj = new clsSessionRequestDroid();
                        bool isAllowed = true;
                        // The JSON goes in the first argument and an empty string in the third,
                        // the same order the main SessionRequest path below uses.
                        clsSessionRequestDroidObj.StartIncomingCallNotificationForegroundService(customDataWoBundle, notificationId, dummyString, createdOnTS);
                        clsSessionRequestDroidObj.StartIncomingCallSpecialActivity(customDataWoBundle, notificationId, dummyString, createdOnTS);
                        clsSessionRequestDroidObj.Set45SecAlarmToStopIncomingRequest(notificationId, createdOnTS,isAllowed);
                    }
                    else
                    {
                        // Every other message needs a non-empty cdata. Its CustomCMDataType then
                        // chooses between session requests and ApplinkCM messages.
                        if (cdata != null && cdata != "")
                        {
                            obCMNotification CMNotification = new obCMNotification();
                            CMNotification = Newtonsoft.Json.JsonConvert.DeserializeObject<obCMNotification>(cdata);
                            if (CMNotification.CustomCMDataType == CustomCMDataType.SessionRequest)
                            {
                                SessionRequestObject SessionRequestObj = new SessionRequestObject();
                                SessionRequestObj = Newtonsoft.Json.JsonConvert.DeserializeObject<SessionRequestObject>(CMNotification.CustomCMData);
                                string dummyString = "";
                                // flag records whether the Doze or screen-off handling below has
                                // already dealt with the message; while it stays false, the
                                // general handling further down runs.
                                bool flag = false;
                                // From API 23 (M) the Doze state decides. From API 20 to 22 screen
                                // interactivity decides. Below API 20 neither check runs and flag
                                // stays false.
                                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                                {
                                    bool isDeviceInIdle = false;

                                    // A missing PowerManager counts as idle, so the reduced Doze
                                    // handling is used.
                                    if (pm != null)
                                    {
                                        isDeviceInIdle = pm.IsDeviceIdleMode;
                                    }
                                    else
                                    {
                                        isDeviceInIdle = true;
                                    }
                                    // In Doze a new request gets only the notification, with no
                                    // foreground service or activity. Cancel-type actions and
                                    // Ignored or Declined responses clear the tray, stop the
                                    // service and activity and raise a missed-call notification.
                                    // Any other action leaves flag false.
                                    if (isDeviceInIdle)
                                    {
                                        /* suppose app has been killed in Doze state,then during attempted communication the app must be relaunched*/

                                        if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionRequest)
                                        {
                                            ShowNotificationForIncomingRequest(SessionRequestObj, CMNotification.CustomCMData, dummyString);
                                            flag = true;
                                        }
                                        else if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelSessionRequest
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelledViaHubTimer
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.ClearAllIncomingRequestNotification
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CustomerCanceledViaFiveMinTimer
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Ignored
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Declined)
                                        {
                                            /*RaiseLocalNotification doesn't work as inside doze app has been killed and will not be relaunced here due to 
                                             * unnecessary CPU load*/
                                            clsSessionRequestDroid clsSessionRequestDroidObj = new clsSessionRequestDroid();

                                            /*Clear Notification Tray*/
                                            clsSessionRequestDroidObj.ClearNotification("SessionRequest", System.Convert.ToInt32(SessionRequestObj.SessionId));

                                            clsSessionRequestDroidObj.StopIncomingCallNotificationForegroundService();
                                            clsSessionRequestDroidObj.RaiseMissedCallNotification();

                                            /*Stop IncomingCallSpecial Page if it is opened*/
                                            clsSessionRequestDroidObj.StopIncomingCallActivity(Convert.ToInt64(SessionRequestObj.SessionId));
                                            flag = true;
                                        }
                                    }
                                }
                                else if (Build.VERSION.SdkInt >= BuildVersionCodes.KitkatWatch)
                                {
                                    bool isPhoneInActiveUsage = false;

                                    // A missing PowerManager counts as not interactive here, so
                                    // the screen-off handling is used, matching the idle default
                                    // above.
                                    if (pm != null)
                                    {
                                        isPhoneInActiveUsage = pm.IsInteractive;
                                    }
                                    else
                                    {
                                        isPhoneInActiveUsage = false;
                                    }
                                    // Example: on API 21 with the screen off, a SessionRequest
                                    // posts only the notification and sets flag. With the screen
                                    // on, flag stays false and the full path below starts the
                                    // service and activity.
                                    if (isPhoneInActiveUsage == false)
                                    {
                                        if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionRequest)
                                        {
                                            ShowNotificationForIncomingRequest(SessionRequestObj, CMNotification.CustomCMData, dummyString);
                                            flag = true;
                                        }
                                        else if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelSessionRequest
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelledViaHubTimer
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.ClearAllIncomingRequestNotification
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CustomerCanceledViaFiveMinTimer
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Ignored
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Declined)
                                        {
                                            clsSessionRequestDroid clsSessionRequestDroidObj = new clsSessionRequestDroid();

                                            /*Clear Notification Tray*/
                                            clsSessionRequestDroidObj.ClearNotification("SessionRequest", System.Convert.ToInt32(SessionRequestObj.SessionId));

                                            clsSessionRequestDroidObj.StopIncomingCallNotificationForegroundService();
                                            clsSessionRequestDroidObj.RaiseMissedCallNotification();

                                            /*Stop IncomingCallSpecial Page if it is opened*/
                                            clsSessionRequestDroidObj.StopIncomingCallActivity(Convert.ToInt64(SessionRequestObj.SessionId));
                                            flag = true;
                                        }
                                    }
                                }

                                // Reached when no Doze or screen-off case applied, for example on
                                // API 30 with the device awake, or when the action matched none of
                                // the listed cases.
                                if (flag == false)
                                {
                                    // The app counts as foreground only when the current
                                    // Xamarin.Forms application is BraroVan.App and
                                    // IsAppWentToBg() returns false; every other case counts as
                                    // background.
                                    bool isAppForground = false;
                                    if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current is BraroVan.App)
                                    {
                                        BraroVan.App appObject = (BraroVan.App)global::Xamarin.Forms.Application.Current;
                                        if (appObject == null)
                                        {
                                            isAppForground = false;
                                        }
                                        /*IsAppWentToBg == true then isAppForground=false */
                                        else if (appObject != null && appObject.IsAppWentToBg() == false)
                                        {
                                            /* IsAppWentToBg return false then isAppForground=true*/
                                            isAppForground = true;
                                        }
                                    }

                                    if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.SessionRequest)
                                    {
                                        // dummyString now carries the request JSON and
                                        // customDataWoBundle1 the empty string, so the argument
                                        // positions match the type "6" branch.
                                        dummyString = CMNotification.CustomCMData;
                                        long notificationId = Convert.ToInt64(SessionRequestObj.SessionId);
                                        string customDataWoBundle1 = "";
                                        bool isAllowed = true;
                                        long createdOnTS = Java.Lang.JavaSystem.CurrentTimeMillis();
                                        clsSessionRequestDroid clsSessionRequestDroidObj = new clsSessionRequestDroid();
                                        // The foreground service starts in every case here, while
                                        // the full-screen activity below starts only when the app
                                        // is not in the foreground.
                                        clsSessionRequestDroidObj.StartIncomingCallNotificationForegroundService(dummyString, notificationId, customDataWoBundle1, createdOnTS);

                                        if (isAppForground == false)
                                        {
                                            clsSessionRequestDroidObj.StartIncomingCallSpecialActivity(dummyString, notificationId, customDataWoBundle1, createdOnTS);
                                        }
                                        // Uses the same notificationId and createdOnTS as the
                                        // service and activity, so the alarm is tied to this
                                        // request.
                                        clsSessionRequestDroidObj.Set45SecAlarmToStopIncomingRequest(notificationId, createdOnTS,isAllowed);

                                        /*Send Request Received Status to Server*/
                                        clsSessionRequestDroidObj.SendIncomingRequestReceiptToServerViaWebApiN(dummyString);
                                    }
                                    else if (SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelSessionRequest
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CancelledViaHubTimer
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.ClearAllIncomingRequestNotification
                                            || SessionRequestObj.SessionRequestObjectActionType == SessionRequestObjectActionType.CustomerCanceledViaFiveMinTimer
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Ignored
                                            || SessionRequestObj.SessionRequestResponse == SessionRequestResponseStatus.Declined)

                                    {
                                        // Steps run in order: clear the tray, stop the service,
                                        // raise the missed-call notification, stop the activity.
                                        // Convert.ToInt32 throws OverflowException for a session
                                        // id outside the int range, which sends control to the
                                        // outer catch before any step runs.
                                        clsSessionRequestDroid clsSessionRequestDroidObj = new clsSessionRequestDroid();

                                        /*Clear Notification Tray,it will also clear notification of foreground service*/
                                        clsSessionRequestDroidObj.ClearNotification("SessionRequest", System.Convert.ToInt32(SessionRequestObj.SessionId));

                                        /*Force stop foreground service,it will also clear notification of foreground service*/
                                        clsSessionRequestDroidObj.StopIncomingCallNotificationForegroundService();

                                        clsSessionRequestDroidObj.RaiseMissedCallNotification();

                                        /*Stop IncomingCallSpecial Page if it is opened*/
                                        clsSessionRequestDroidObj.StopIncomingCallActivity(Convert.ToInt64(SessionRequestObj.SessionId));
                                    }

                                }
                            }
                            else if (CMNotification.CustomCMDataType == CustomCMDataType.ApplinkCM)
                            {
                                bool isApplinkCMEnabled = false;

                                if (isApplinkCMEnabled == false)
                                {
                                    return;
                                }

                                string versionName = context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
                                long versionCode = 0;

                                // LongVersionCode exists from API 28 (P); older versions expose
                                // only the int VersionCode, which is widened to long.
                                if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
                                {
                                    versionCode = context.PackageManager.GetPackageInfo(context.PackageName, 0).LongVersionCode;
                                }
                                else
                                {
                                    versionCode = System.Convert.ToInt64(context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode);
                                }

                                long minVersionCode = 500093;
                                if (versionCode < minVersionCode)
                                {
                                    return;
                                }

                                CMNotification = new obCMNotification();
                                CMNotification = Newtonsoft.Json.JsonConvert.DeserializeObject<obCMNotification>(cdata);

                                if (CMNotification.CMNotificationReceiveAction == CMNotificationReceiveAction.NotificationReceiveAction)
                                {
                                    clsCMNotification clsCMNotificationObj = new clsCMNotification();
                                    clsCMNotificationObj.UpdateCMNotificationReceivedByApp(CMNotification);
                                }

                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text is kept only in a local. The message is otherwise dropped,
                // and finally still releases the wake lock.
                var errorMessage = ex.Message.ToString();
            }
            finally
            {
                releaseWakeLock();
            }
        }
        // Releases any lock left from an earlier call before creating a new one, so this instance
        // holds at most one. Full with AcquireCausesWakeup turns the screen on at acquire, and
        // OnAfterRelease keeps it on briefly after release. Acquire has no timeout, so the lock
        // lasts until releaseWakeLock.
        public void acquireWakeLock(Context context)
        {
            if (wakeLock != null)
            {
                wakeLock.Release();
            }

            PowerManager pm = (PowerManager)context.GetSystemService(Context.PowerService);
            wakeLock = pm.NewWakeLock(WakeLockFlags.Full | WakeLockFlags.AcquireCausesWakeup | WakeLockFlags.OnAfterRelease, "WakeLock");
            wakeLock.Acquire();
        }
        // Setting the field to null after release lets repeat calls, and the next acquireWakeLock,
        // skip a lock no longer held.
        public void releaseWakeLock()
        {
            if (wakeLock != null)
            {
                wakeLock.Release();
                wakeLock = null;
            }
        }

        // Builds the same incoming-request notification as ShowNotificationForIncomingRequest,
        // plus a RemoteViews layout with a title and a close button. It uses ic_launcher on every
        // API level and as the icon of both action buttons.
        private void ShowNotificationForIncomingRequestInLockedState(SessionRequestObject sro, string customDataWoBundle, string dummyString)
        {
            try
            {
                string tag = "SessionRequest";

                string CHANNEL_ID = "VoipChannel";

                long notificationIdWrtSro = Convert.ToInt64(sro.SessionId);
                long isOnlyAlertCallState = Java.Lang.JavaSystem.CurrentTimeMillis();
                Bundle bundleData = new Bundle();
                bundleData.PutString("customDataWoBundle", customDataWoBundle);
                bundleData.PutLong("notificationId", notificationIdWrtSro);
                bundleData.PutLong("createdOnTS", isOnlyAlertCallState);

                Intent intetToDeleteNotification = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intetToDeleteNotification.PutExtras(bundleData);
                intetToDeleteNotification.SetAction("OnClickOrDeleteIncomingCallNotification");
                PendingIntent pendingIntentToDeleteNotification = PendingIntent.GetBroadcast(Application.Context, 234, intetToDeleteNotification, PendingIntentFlags.UpdateCurrent);

                Intent intentToClickAccept = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intentToClickAccept.PutExtras(bundleData);
                intentToClickAccept.SetAction("Accept");
                PendingIntent pendingIntentToAccept = PendingIntent.GetBroadcast(Application.Context, 235, intentToClickAccept, PendingIntentFlags.UpdateCurrent);

                Intent intentToClickDecline = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intentToClickDecline.PutExtras(bundleData);
                intentToClickDecline.SetAction("Decline");
                PendingIntent pendingIntentToDecline = PendingIntent.GetBroadcast(Application.Context, 235, intentToClickDecline, PendingIntentFlags.UpdateCurrent);

                string packageName = context.PackageName;
                // The custom layout gets a fixed title; the close button is wired below to the
                // same broadcast as dismissing the notification.
                RemoteViews customView = new RemoteViews(packageName, Resource.Layout.TempNotificationLayout);
                customView.SetTextViewText(Resource.Id.notification_title, "Incoming chat Request");

                Android.Net.Uri alarmSound = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
                int iconId = Resource.Mipmap.ic_launcher;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    iconId = Resource.Mipmap.ic_launcher;
                }
                else
                {
                    iconId = Resource.Mipmap.ic_launcher;
                }
                Android.App.NotificationManager notifManager = Application.Context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;

                string notificationTitle = "";
                if (sro.SessionCommMode == SessionCommMode.Chat)
                {
                    notificationTitle = "Chat Request";
                }
                else if (sro.SessionCommMode == SessionCommMode.Voice)
                {
                    notificationTitle = "Phone Request";
                }

                string notificationContent = sro.InitiatorScreenName;

                NotificationCompat.Builder builder = null;
                builder = new NotificationCompat.Builder(Application.Context, CHANNEL_ID);
                builder.SetSmallIcon(iconId);
                builder.SetContentTitle(notificationTitle);
                builder.SetContentText(notificationContent);
                builder.SetPriority(1);
                builder.SetCategory("call");

                builder.AddAction(Resource.Mipmap.ic_launcher, "Decline", pendingIntentToDecline);
                builder.AddAction(Resource.Mipmap.ic_launcher, "Accept", pendingIntentToAccept);

                builder.SetAutoCancel(true);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    builder.SetTimeoutAfter(45000);
                }
                else
                {
                    AttachHandlerToClearNotification(Convert.ToInt32(notificationIdWrtSro), 45000);
                }

                builder.SetSound(alarmSound);
                builder.SetFullScreenIntent(pendingIntentToDeleteNotification, true);
                builder.SetDeleteIntent(pendingIntentToDeleteNotification);

                // Tapping the layout's close button sends the same
                // OnClickOrDeleteIncomingCallNotification broadcast as swiping the notification
                // away.
                customView.SetOnClickPendingIntent(Resource.Id.notification_close_button, pendingIntentToDeleteNotification);
                builder.SetContent(customView);


                Android.App.Notification notification;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "Title", NotificationImportance.High);
                    channel.EnableLights(true);
                    channel.EnableVibration(true);
                    channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                    channel.SetSound(alarmSound, new AudioAttributes.Builder()
                    .SetContentType(AudioContentType.Sonification)
                    .SetLegacyStreamType(Stream.Ring)
                    .SetUsage(AudioUsageKind.NotificationRingtone)
                    .Build());

                    /*Note::This is to avoid SecurityException: "Failed to calculate whether notification was user visible",But is Deprecated in API level 29*/
                    channel.LockscreenVisibility = NotificationVisibility.Public;

                    if (notifManager != null)
                    {
                        builder.SetChannelId(CHANNEL_ID);
                        notifManager.CreateNotificationChannel(channel);
                    }
                }
                notification = null;
                if (builder != null)
                {
                    notification = builder.Build();
                }

                notifManager.Notify(tag, Convert.ToInt32(notificationIdWrtSro), notification);
            }
            catch(Exception ex)
            {
                
            }
        }

        // Posts a high-priority call-category notification for a session request with Accept and
        // Decline actions. Each action is a broadcast to IncomingCallNotificationReceiver carrying
        // the request JSON, session id and creation time. It is posted under tag "SessionRequest"
        // with the session id as id, and is removed after 45 seconds by SetTimeoutAfter on API 26+
        // or by AttachHandlerToClearNotification below that.
        private void ShowNotificationForIncomingRequest(SessionRequestObject sro, string customDataWoBundle, string dummyString)
        {
            try
            {
                string tag = "SessionRequest";

                string CHANNEL_ID = "VoipChannel";

                // Example: session id 1234 gives notification id 1234. It is narrowed to int at
                // Notify, and clearing it elsewhere must pass tag "SessionRequest" and 1234.
                long notificationIdWrtSro = Convert.ToInt64(sro.SessionId);
                // Current time in milliseconds, stored under "createdOnTS" for the receiver.
                long isOnlyAlertCallState = Java.Lang.JavaSystem.CurrentTimeMillis();
                Bundle bundleData = new Bundle();
                bundleData.PutString("customDataWoBundle", customDataWoBundle);
                bundleData.PutLong("notificationId", notificationIdWrtSro);
                bundleData.PutLong("createdOnTS", isOnlyAlertCallState);

                Intent intetToDeleteNotification = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intetToDeleteNotification.PutExtras(bundleData);
                intetToDeleteNotification.SetAction("OnClickOrDeleteIncomingCallNotification");
                // The action string and request code 234 set this PendingIntent apart from the
                // others. UpdateCurrent replaces the extras of an existing matching PendingIntent
                // with this request's bundle.
                PendingIntent pendingIntentToDeleteNotification = PendingIntent.GetBroadcast(Application.Context, 234, intetToDeleteNotification, PendingIntentFlags.UpdateCurrent);

                Intent intentToClickAccept = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intentToClickAccept.PutExtras(bundleData);
                intentToClickAccept.SetAction("Accept");
                PendingIntent pendingIntentToAccept = PendingIntent.GetBroadcast(Application.Context, 235, intentToClickAccept, PendingIntentFlags.UpdateCurrent);

                Intent intentToClickDecline = new Intent(Application.Context, typeof(IncomingCallNotificationReceiver));
                intentToClickDecline.PutExtras(bundleData);
                intentToClickDecline.SetAction("Decline");
                PendingIntent pendingIntentToDecline = PendingIntent.GetBroadcast(Application.Context, 235, intentToClickDecline, PendingIntentFlags.UpdateCurrent);

                Android.Net.Uri alarmSound = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
                int iconId = Resource.Mipmap.ic_launcher;
                // Lollipop and later use the appicon mipmap as the small icon; earlier versions
                // use ic_launcher.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    iconId = Resource.Mipmap.appicon;
                }
                else
                {
                    iconId = Resource.Mipmap.ic_launcher;
                }
                Android.App.NotificationManager notifManager = Application.Context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;

                string notificationTitle = "";
                // The title is "Chat Request" or "Phone Request" by communication mode and stays
                // empty for any other mode; the text is the initiator's screen name.
                if (sro.SessionCommMode == SessionCommMode.Chat)
                {
                    notificationTitle = "Chat Request";
                }
                else if (sro.SessionCommMode == SessionCommMode.Voice)
                {
                    notificationTitle = "Phone Request";
                }

                string notificationContent = sro.InitiatorScreenName;

                NotificationCompat.Builder builder = null;
                builder = new NotificationCompat.Builder(Application.Context, CHANNEL_ID);
                builder.SetSmallIcon(iconId);
                builder.SetContentTitle(notificationTitle);
                builder.SetContentText(notificationContent);
                // 1 is NotificationCompat's high priority. It governs how the request is shown
                // before API 26; from API 26 the channel importance decides.
                builder.SetPriority(1);
                builder.SetCategory("call");

                // Icon 0 gives the action buttons no icon.
                builder.AddAction(0, "Decline", pendingIntentToDecline);
                builder.AddAction(0, "Accept", pendingIntentToAccept);
                builder.SetAutoCancel(true);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    builder.SetTimeoutAfter(45000);
                }
                else
                {
                    AttachHandlerToClearNotification(Convert.ToInt32(notificationIdWrtSro), 45000);
                }

                builder.SetSound(alarmSound);
                // The full-screen intent and the delete intent send the same broadcast, so the
                // receiver handles a full-screen launch and a dismissal through one action.
                builder.SetFullScreenIntent(pendingIntentToDeleteNotification, true);

                builder.SetDeleteIntent(pendingIntentToDeleteNotification);

                Android.App.Notification notification;

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // Android keeps a channel's sound, vibration and importance as first created,
                    // and later creation with the same id does not change them. Edits here only
                    // take effect where "VoipChannel" does not yet exist.
                    NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "Title", NotificationImportance.High);
                    channel.EnableLights(true);
                    channel.EnableVibration(true);
                    // Durations in milliseconds alternating off and on, starting with a 100 ms
                    // delay.
                    channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                    channel.SetSound(alarmSound, new AudioAttributes.Builder()
                    .SetContentType(AudioContentType.Sonification)
                    .SetLegacyStreamType(Stream.Ring)
                    .SetUsage(AudioUsageKind.NotificationRingtone)
                    .Build());

                    /*Note::This is to avoid SecurityException: "Failed to calculate whether notification was user visible",But is Deprecated in API level 29*/
                    channel.LockscreenVisibility = NotificationVisibility.Public;

                    if (notifManager != null)
                    {
                        builder.SetChannelId(CHANNEL_ID);
                        notifManager.CreateNotificationChannel(channel);
                    }
                }
                notification = null;
                if (builder != null)
                {
                    notification = builder.Build();
                }

                // Notify with the same tag and id replaces a notification already shown, so a
                // repeat message for one session updates the existing entry instead of adding a
                // second.
                notifManager.Notify(tag, Convert.ToInt32(notificationIdWrtSro), notification);
            }
            catch (Exception ex)
            {
                var message = ex.Message.ToString();
            }
        }
        // Used below API 26, where SetTimeoutAfter is unavailable. After timeout milliseconds it
        // cancels tag "SessionRequest" with the given id. If the notification is already gone,
        // Cancel does nothing.
        private void AttachHandlerToClearNotification(int notificationId, long timeout)
        {
            Android.App.NotificationManager notifManager =
            Application.Context.GetSystemService(
            Context.NotificationService) as Android.App.NotificationManager;

            // The delayed cancel is queued on the application's main looper, not tied to this
            // service call, and it fires only while the process is still alive.
            var handler = new Handler(global::Android.App.Application.Context.MainLooper);

            var runnable = new Java.Lang.Runnable(() =>
            {
                string tag = "SessionRequest";
                notifManager.Cancel(tag, notificationId);
            });
            handler.PostDelayed(runnable, timeout);
        }
        // Cancels by the same tag and id pair used to post. Passing "SessionRequest" and the
        // session id removes an incoming-request notification.
        public void ClearNotification(string tag, int notificationId)
        {
            Android.App.NotificationManager notifManager = Application.Context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;
            notifManager.Cancel(tag, notificationId);
        }
        // Creates a high-importance channel with the given id, lights, the ringtone sound and the
        // same vibration pattern as the inline creation above, but without setting lockscreen
        // visibility. Below API 26 it does nothing.
        private void createChannel(string CHANNEL_ID)
        {
            Android.App.NotificationManager notifManager =
            Application.Context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // Create the NotificationChannel, but only on API 26+ because
                // the NotificationChannel class is new and not in the support library
                NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "Title", NotificationImportance.High);
                channel.EnableLights(true);
                channel.EnableVibration(true);
                channel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                Android.Net.Uri alarmSound = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);
                channel.SetSound(alarmSound, new AudioAttributes.Builder()
                .SetContentType(AudioContentType.Sonification)
                .SetLegacyStreamType(Stream.Ring)
                .SetUsage(AudioUsageKind.NotificationRingtone)
                .Build());

                if (notifManager != null)
                {
                    notifManager.CreateNotificationChannel(channel);
                }
            }
        }

        // Reports locked when the keyguard is showing, and also when the keyguard service is
        // unavailable, so callers get the locked answer in both cases.
        private bool IsPhoneScreenLocked()
        {
            KeyguardManager myKM = null;
            if (Application.Context.GetSystemService(Context.KeyguardService) != null)
            {
                myKM = (KeyguardManager)Application.Context.GetSystemService(Context.KeyguardService);
            }

            if (myKM == null)
            {
                return true;
            }

            if (myKM.IsKeyguardLocked)
            {
                return true;
            }
            return false;
        }
    }
}

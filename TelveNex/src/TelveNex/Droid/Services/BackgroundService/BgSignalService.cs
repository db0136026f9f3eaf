/*
 * Runs as a started Android service that keeps a SignalR connection alive in the background and
 * reschedules itself through exact wake-up alarms. Each start command checks the network and
 * connection state and sets hearBeatRateInMin to 1, 2, 10 or 15 minutes. It asks SignalRCore to
 * reconnect when needed, schedules an alarm that broadcasts to BgBroadcastReceiver after that many
 * minutes, and releases the wake lock the receiver took. The receiver then starts this service
 * again, closing the loop. While running, the service also handles SignalRCore session messages
 * and connection-state changes; OnDestroy unhooks these and broadcasts so the receiver can restart
 * it.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;

using Xamarin.Forms;
using Firebase.Messaging;
using AndroidX.Core.App;
using BraroVan.Statics;
using BraroVan.Models;
using Java.Lang;
using Newtonsoft.Json;

namespace TelveNex.Droid.Services.BackgroundService
{
    [Service(Label = "BgSignalService", Enabled = true, Exported = false)]
    public class BgSignalService : Android.App.Service
    {
        static Context context = global::Android.App.Application.Context;
        /// <summary>
        /// Set in OnCreate and cleared in OnDestroy, so IsServiceCreated can tell whether a live
        /// instance exists.
        /// </summary>
        static BgSignalService mInstance = null;
        private bool isStarted;
        /// <summary>
        /// Minutes until the next alarm; SendBgDataToServer sets it again on every call before
        /// scheduling.
        /// </summary>
        private int hearBeatRateInMin;
        /// <summary>
        /// Static check that needs no service reference; it returns true only between an instance's
        /// OnCreate and OnDestroy.
        /// </summary>
        public static bool IsServiceCreated()
        {
            try
            {
                // If instance is null then the service is not running
                return mInstance != null && mInstance.ping();
            }
            catch (NullPointerException)
            {
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private bool ping()
        {
            return true;
        }

        /// <summary>
        /// isStarted is false on each new instance, so the first start command of that instance
        /// subscribes to the SignalRCore events.
        /// </summary>
        public override void OnCreate()
        {
            base.OnCreate();
            mInstance = this;
            isStarted = false;
            hearBeatRateInMin = 10;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Subscribing happens once per instance; removing each handler before adding it leaves
            // exactly one subscription even if one remained from before.
            if (!isStarted)
            {
                isStarted = true;

                SignalRCore.Current.OnDataReceived -= RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity;
                SignalRCore.Current.OnDataReceived += RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity;

                SignalRCore.Current.OnConnectionStateChanged -= OnConnectionStateChanged;
                SignalRCore.Current.OnConnectionStateChanged += OnConnectionStateChanged;
            }


            string customParam = intent.GetStringExtra("customParam");
            // A missing or empty customParam falls back to "BgSignalService".
            if (customParam == null || customParam == "")
            {
                customParam = "BgSignalService";
            }

            bool isIntentFrmMngToClearAppNotification = true;

            SendBgDataToServer(customParam);

            // RedeliverIntent asks the system to restart the service after killing its process and
            // to deliver this intent again.
            return StartCommandResult.RedeliverIntent;
        }

        /// <summary>
        /// On "disconnected" (any letter case) the rate drops to 1 minute with network and 2
        /// without, and a broadcast to BgBroadcastReceiver starts a new start command at once
        /// instead of waiting for the alarm; any other non-empty state sets 10 minutes.
        /// </summary>
        private void OnConnectionStateChanged(string currentstate)
        {

            if (currentstate != null && currentstate != "")
            {
                if (currentstate.ToLower() == "disconnected")
                {
                    if (AppObject.IsConnected)
                    {
                        hearBeatRateInMin = 1;
                    }
                    else
                    {
                        hearBeatRateInMin = 2;
                    }
                    Intent intent = new Intent(this, typeof(BgBroadcastReceiver));
                    intent.SetAction("com.bratevio.android.BgBroadcastReceiver");
                    SendBroadcast(intent);
                }
                else
                {
                    hearBeatRateInMin = 10;
                }

            }

        }

        private void OnCrossConnectivityChanged()
        {
        }




        public void RegisterDozeBroadcastReceiver()
        {
        }

        /// <summary>
        /// Sends the background signal data through clsBgSignalService first, then schedules the
        /// next alarm a fixed 1 minute (60000 ms) ahead and releases the receiver's wake lock.
        /// </summary>
        public async void SendBgDataToServerTestTest(string customParam)
        {
            try
            {
                var BLLBgSignalService = new BraroVan.BLL.clsBgSignalService();
                await BLLBgSignalService.SendBgSignalDataToServer(customParam);
                
                long currenttime = JavaSystem.CurrentTimeMillis();

                AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
                Intent alarmIntent = new Intent(context, typeof(BgBroadcastReceiver));
                alarmIntent.SetAction("com.bratevio.android.BgBroadcastReceiver");
                global::Android.App.PendingIntent pendingIntent = global::Android.App.PendingIntent.GetBroadcast(global::Android.App.Application.Context, 0, alarmIntent, PendingIntentFlags.Immutable);

                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 23)
                {
                    alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, currenttime + (((60000) * 1)), pendingIntent);
                }
                else if ((int)global::Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    alarmManager.SetExact(AlarmType.RtcWakeup, currenttime + (((60000) * 1)), pendingIntent);
                }
                else
                {
                    alarmManager.Set(AlarmType.RtcWakeup, currenttime + (((60000) * 1)), pendingIntent);
                }


                releaseTheLock();
            }
            catch (System.Exception ex)
            {

            }



        }

        /// <summary>
        /// Picks the next interval from the connection state: without network it is 2 minutes; with
        /// network and SignalR neither connected nor connecting it is 1 minute plus one reconnect
        /// step; when connected it is 15; when still connecting it is 10.
        /// </summary>
        public void SendBgDataToServer(string customParam)
        {
            try
            {
                if (AppObject.IsConnected)
                {
                    if (SignalRCore.Current.IsConnectedOrConnecting == false)
                    {
                        hearBeatRateInMin = 1;
                        string fullFilePath = "";
                        // When no database path is known yet, the sqlite file path is built from
                        // localDBFileName and handed to the reconnect step; otherwise an empty
                        // path is passed.
                        if (AppObject.LocalDBFullPathWithFileName == null || AppObject.LocalDBFullPathWithFileName == "")
                        {
                            //for sqlite-net
                            var fileHelper = new ObmeNix.Droid.Services.FileHelper();
                            fullFilePath = fileHelper.GetLocalFilePath(AppObject.localDBFileName);

                            SignalRCore.Current.CheckSignalRConnectionStatusOneStep(fullFilePath, "ByService");
                        }
                        else
                        {
                            SignalRCore.Current.CheckSignalRConnectionStatusOneStep("", "ByService");
                        }

                    }
                    else if (SignalRCore.Current.IsConnected)
                    {
                        hearBeatRateInMin = 15;
                    }
                    else
                    {
                        hearBeatRateInMin = 10;
                    }
                }
                else
                {
                    hearBeatRateInMin = 2;
                }


                // Example: with hearBeatRateInMin = 15 the alarm fires at the current time plus
                // 900000 ms.
                long currenttime = JavaSystem.CurrentTimeMillis();

                AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
                Intent alarmIntent = new Intent(context, typeof(BgBroadcastReceiver));
                alarmIntent.SetAction("com.bratevio.android.BgBroadcastReceiver");
                // The same action and request code 0 give the same PendingIntent on every call, so
                // AlarmManager replaces the pending alarm instead of adding another.
                global::Android.App.PendingIntent pendingIntent = global::Android.App.PendingIntent.GetBroadcast(global::Android.App.Application.Context, 0, alarmIntent, PendingIntentFlags.Immutable);

                // API 23+ uses SetExactAndAllowWhileIdle so the alarm can fire during Doze; API
                // 19–22 use SetExact; older versions use Set, which was exact on those versions.
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 23)
                {
                    alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, currenttime + (((60000) * hearBeatRateInMin)), pendingIntent);
                }
                else if ((int)global::Android.OS.Build.VERSION.SdkInt >= 19)
                {
                    alarmManager.SetExact(AlarmType.RtcWakeup, currenttime + (((60000) * hearBeatRateInMin)), pendingIntent);
                }
                else
                {
                    alarmManager.Set(AlarmType.RtcWakeup, currenttime + (((60000) * hearBeatRateInMin)), pendingIntent);
                }
                // Releasing here, after the alarm is set, ends the wake period that
                // BgBroadcastReceiver started.
                releaseTheLock();
            }
            catch (System.Exception ex)
            {
                var mss = ex.Message.ToString();
            }
        }



        /// <summary>
        /// Releases the lock acquired by BgBroadcastReceiver and clears the field; a null lock is
        /// skipped, and exceptions from Release are caught so the caller continues.
        /// </summary>
        internal static void releaseTheLock()
        {
            try
            {
                if (BgBroadcastReceiver._wakeLock != null)
                {
                    BgBroadcastReceiver._wakeLock.Release();
                    BgBroadcastReceiver._wakeLock = null;
                }
            }
            catch (System.Exception ex)
            {
                var mss = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Unsubscribes so a destroyed instance no longer handles SignalRCore events, then
        /// broadcasts BgSignalServiceDestroyed so BgBroadcastReceiver starts the service again.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();            
            mInstance = null;
            SignalRCore.Current.OnDataReceived -= RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity;
            SignalRCore.Current.OnConnectionStateChanged -= OnConnectionStateChanged;
            Intent intent = new Intent(this, typeof(BgBroadcastReceiver));
            intent.SetAction("com.bratevio.android.BgSignalServiceDestroyed");
            SendBroadcast(intent);
        }


        private async void RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity(string data)
        {
            string recvdmsg = "";
            if (data.StartsWith("@sessd:"))
            {
                string typ = "@sessd:";
                recvdmsg = data.Substring(typ.Length);
            }
            else
            {
                return;
            }

            SessionRequestObject currentSessionRequestObject = null;
            currentSessionRequestObject = JsonConvert.DeserializeObject<SessionRequestObject>(recvdmsg);


            // While this is true, the branch below is skipped and OnMessageReceived alone handles
            // the message.
            bool consideAndroid11NewChange = true;

            TelveNex.Droid.BLL.clsSessionRequestDroid ii = new TelveNex.Droid.BLL.clsSessionRequestDroid();
            ii.OnMessageReceived(currentSessionRequestObject, recvdmsg, "");

            if (!consideAndroid11NewChange)
            {
                BraroVan.App xamAppMain = (BraroVan.App)Xamarin.Forms.Application.Current;
                bool isAppInBackground = false;
                if (xamAppMain != null && xamAppMain.IsAppWentToBg() == false)
                {
                    isAppInBackground = true;
                }
                PowerManager pm = (PowerManager)GetSystemService(Context.PowerService);
                bool _isScreenOn = pm.IsInteractive; // false if screen off
                bool _isDeviceInDozeMode = pm.IsDeviceIdleMode;

                TelveNex.Droid.BLL.clsSessionRequestDroid objBLLSessReq = new TelveNex.Droid.BLL.clsSessionRequestDroid();
                objBLLSessReq.RaiseLocalNotificationWhenAppInBGOrNoAppWithActivity(currentSessionRequestObject, isAppInBackground, _isScreenOn, "");
            }
        }




    }
}

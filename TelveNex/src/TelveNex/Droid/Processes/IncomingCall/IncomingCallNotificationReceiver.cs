using Android.App;
using Android.Content;
using Android.OS;
using System;
using Android.Media;
using BraroVan;
using System.Text;
using Android.Graphics;
using BraroVan.BLL;
using Xamarin.Essentials;
using TelveNex.Droid.Services.Permissions;
using Android.Provider;
using TelveNex.Droid.BLL;
using BraroVan.Helpers;

namespace TelveNex.Droid.Processes.IncomingCall
{
    [BroadcastReceiver(Exported = false)]
    public class IncomingCallNotificationReceiver : BroadcastReceiver
    {
        /// <summary>
        /// OnReceive
        /// </summary>
        /// <param name="context"></param>
        /// <param name="intent"></param>
        public override void OnReceive(Context context, Intent intent)
        {
            #region Action to handle

            if (intent.Action == "OnClickOrDeleteIncomingCallNotification")
            {
                this.OnClickOrDeleteIncomingCallNotification(intent);
            }
            else if (intent.Action == "OnClickNotificationInFGService")
            {
                this.OnClickNotificationInFGService(intent);
            }
            else if (intent.Action == "StopIncomingCallActivity")
            {
                this.StopIncomingCallActivity(intent);
            }
            else if (intent.Action == "Decline")
            {
                this.DeclineIncomingChatOrCallRequest(intent);
            }
            else if (intent.Action == "Accept")
            {
                this.AcceptIncomingChatOrCallRequest(intent);
            }

            #endregion
        }

        /// <summary>
        /// OnClickOrDeleteIncomingCallNotification
        /// </summary>
        /// <param name="intent"></param>
        private void OnClickOrDeleteIncomingCallNotification(Intent intent)
        {
            #region Read from intent and calculate

            //Data from intent
            Bundle bundle = intent.Extras;
            string msgData = bundle.GetString("customDataWoBundle").ToString();
            long notificationId = bundle.GetLong("notificationId", 0);
            long createdOnTS = bundle.GetLong("createdOnTS", 0);
            String k2 = "";

            //Calculate, if its within 45 seconds only we should take action
            long now = Java.Lang.JavaSystem.CurrentTimeMillis();
            long diffMs = now - createdOnTS;

            if (notificationId > 0 && createdOnTS > 0 && now > 0 && diffMs < (1000 * 45))
            {
                //Do nothing
            }
            else
            {
                return;
            }

            #endregion

            #region Decide to show popup or not - consider Battery Saver or Doze mode etc.

            //---------------------Check if device is in doze mode---------------------
            //Considering foreground and background app status is not an authentic way to
            // decide to show a special/full screen activity
            //So, we need to check whether Do not disturb mode is on. If its off, then go ahead and show
            // the special/full screen activity
            PowerManager powerManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService) as PowerManager;

            bool isInDozeMode = false;
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                if (powerManager == null)
                {
                    isInDozeMode = true;
                }
                else
                {
                    isInDozeMode = powerManager.IsDeviceIdleMode;
                }
            }
            else if ((int)Android.OS.Build.VERSION.SdkInt >= 20)
            {
                bool isPowerSaveMode = false;
                if (powerManager != null)
                {
                    isPowerSaveMode = powerManager.IsInteractive;
                }
                else
                {
                    isPowerSaveMode = false;
                }

                if (isPowerSaveMode)
                {
                    isInDozeMode = false;
                }
                else
                {
                    //device is in battery saver mode and not handling interactive/user touch
                    isInDozeMode = true;
                }
            }
            isInDozeMode = false;

            #endregion

            #region Start Foreground service only

            //Start foreground service - without any delay
            clsSessionRequestDroid clsSessionRequestDroid = new clsSessionRequestDroid();
            clsSessionRequestDroid.StartIncomingCallNotificationForegroundService(msgData, notificationId, k2, createdOnTS);

            #endregion

            #region Show Special/Fullscreen activity - if its not in doze mode or Do not disturb mode

            //Start special/full screen activity using PendingIntent.getActivity()
            //Since Android 12, we can't user startActivity() directly
            bool IsSystemAlertWindowPermissionGranted = false;
            SystemAlertWindowPermission systemAlertWindowPermission = new SystemAlertWindowPermission();
            IsSystemAlertWindowPermissionGranted = systemAlertWindowPermission.IsSystemAlertWindowPermissionGranted();
            if (IsSystemAlertWindowPermissionGranted == true)
            {
                clsSessionRequestDroid.StartIncomingCallSpecialActivity(msgData, notificationId, k2, createdOnTS);
            }
            #endregion

            #region Set alarm

            // Set alarm to clear incoming call intent, if user does not touch/interact within 45 seconds
            clsSessionRequestDroid.Set45SecAlarmToStopIncomingRequest(notificationId, createdOnTS, isInDozeMode);

            #endregion

            //Call webapi to let the inviter know the receiver has received the request
            clsSessionRequestDroid.SendIncomingRequestReceiptToServerViaWebApiN(msgData);
        }

        /// <summary>
        /// OnClickNotificationInFGService
        /// </summary>
        /// <param name="intent"></param>
        private void OnClickNotificationInFGService(Intent intent)
        {
            #region Read from intent and calculate

            //Data from intent
            Bundle bundle = intent.Extras;
            string msgData = bundle.GetString("customDataWoBundle").ToString();
            long notificationId = bundle.GetLong("notificationId", 0);
            long createdOnTS = bundle.GetLong("createdOnTS", 0);
            String k2 = "";

            //Calculate, if its within 45 seconds only we should take action
            long now = Java.Lang.JavaSystem.CurrentTimeMillis();
            long diffMs = now - createdOnTS;

            if (notificationId > 0 && createdOnTS > 0 && now > 0 && diffMs < (1000 * 45))
            {
                //Do nothing
            }
            else
            {
                return;
            }

            #endregion

            #region Decide to show popup or not - consider Battery Saver or Doze mode etc.

            //---------------------Check if device is in doze mode---------------------
            //Considering foreground and background app status is not an authentic way to
            // decide to show a special/full screen activity
            //So, we need to check whether Do not disturb mode is on. If its off, then go ahead and show
            // the special/full screen activity
            PowerManager powerManager = Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService) as PowerManager;
            bool isInDozeMode = powerManager.IsDeviceIdleMode;

            #endregion

            #region Start Foreground service only

            //Start foreground service - without any delay
            clsSessionRequestDroid clsSessionRequestDroid = new clsSessionRequestDroid();
            clsSessionRequestDroid.StartIncomingCallNotificationForegroundService(msgData, notificationId, k2, createdOnTS);

            #endregion

            #region Show Special/Fullscreen activity - if its not in doze mode or Do not disturb mode

            //Show full screen activity only when it is not already shown
            if (IncomingCallSpecialActivity.HandledSessionId != notificationId)
            {
                clsSessionRequestDroid.StartIncomingCallSpecialActivity(msgData, notificationId, k2, createdOnTS);
            }

            #endregion

            // Set alarm to clear incoming call intent, if user does not touch/interact within 45 seconds
            clsSessionRequestDroid.Set45SecAlarmToStopIncomingRequest(notificationId, createdOnTS, isInDozeMode);
        }

        /// <summary>
        /// StopIncomingCallActivity
        /// </summary>
        /// <param name="intent"></param>
        private void StopIncomingCallActivity(Intent intent)
        {
            //Data from intent
            Bundle bundle = intent.Extras;
            long notificationId = bundle.GetLong("notificationId", 0);

            clsSessionRequestDroid clsSessionRequestDroid = new clsSessionRequestDroid();
            clsSessionRequestDroid.ClearNotification("SessionRequest", System.Convert.ToInt32(notificationId));
            clsSessionRequestDroid.StopIncomingCallNotificationForegroundService();
            clsSessionRequestDroid.RaiseMissedCallNotification();

            clsSessionRequestDroid.StopIncomingCallActivity(notificationId);
        }

        /// <summary>
        /// DeclineIncomingChatOrCallRequest
        /// </summary>
        /// <param name="intent"></param>
        private void DeclineIncomingChatOrCallRequest(Intent intent)
        {
            #region Read values from intent

            Bundle bundle = intent.Extras;
            string msgData = bundle.GetString("customDataWoBundle").ToString();
            long notificationId = bundle.GetLong("notificationId", 0);
            long createdOnTS = bundle.GetLong("createdOnTS", 0);
            String k2 = "";
            long requestId = bundle.GetLong("notificationId", 0);

            #endregion

            #region Cancel local notification

            clsSessionRequestDroid clsSessionRequestDroid = new clsSessionRequestDroid();
            clsSessionRequestDroid.ClearNotification("SessionRequest", System.Convert.ToInt32(requestId));
            clsSessionRequestDroid.StopIncomingCallActivity(notificationId);
            clsSessionRequestDroid.StopIncomingCallNotificationForegroundService();

            #endregion

            //--------------------------Call decline api--------------------
            clsSessionRequest clsSessionRequest = new clsSessionRequest();
            var intParamA = "@sessd:" + msgData;
            clsSessionRequest.DeclineInviteRequest(intParamA);
        }

        /// <summary>
        /// AcceptIncomingChatOrCallRequest
        /// </summary>
        /// <param name="intent"></param>
        private void AcceptIncomingChatOrCallRequest(Intent intent)
        {
            string msgData = "";
            #region Read values from intent

            Bundle bundle = intent.Extras;
            if (intent.HasExtra("customDataWoBundle"))
            {
                msgData = bundle.GetString("customDataWoBundle").ToString();
            }
            long notificationId = bundle.GetLong("notificationId", 0);
            long createdOnTS = bundle.GetLong("createdOnTS", 0);
            String k2 = "";
            long requestId = bundle.GetLong("notificationId", 0);

            #endregion

            #region Cancel local notification

            //Cancel local notification
            clsSessionRequestDroid clsSessionRequestDroid = new clsSessionRequestDroid();
            clsSessionRequestDroid.ClearNotification("SessionRequest", System.Convert.ToInt32(requestId));
            clsSessionRequestDroid.StopIncomingCallActivity(requestId); // it notifiies special activity for auto close
            clsSessionRequestDroid.StopIncomingCallNotificationForegroundService();

            #endregion

            #region Set parameters for Android 12 and before

            var intParamC = "@sessd:" + msgData;
            var intParamD = intent.Action;

            string intParamA = intParamD;
            string intParamB = intParamC;

            #endregion

            #region Start MainActivity and do further process

            bool IsAppWentToBg = false;
            App obj = App.Current as App;
            if (obj != null)
            {
                IsAppWentToBg = obj.IsAppWentToBg();
            }
            else
            {
                IsAppWentToBg = true;
            }

            if (IsAppWentToBg == false)//If app is in foreground
            {
                bool IsMainActivityOpen = false;
                if (MainActivity.myfa != null)
                {
                    IsMainActivityOpen = true;
                }

                if (IsMainActivityOpen == true)
                {
                    obj.CallInviteRequestViewModelFunctions(intParamA, intParamB, false, true);
                }
                else
                {
                    Intent mainActivityIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                    //intent is for Android 12 and before
                    mainActivityIntent.PutExtra("customParam", intParamA);
                    mainActivityIntent.PutExtra("customDataWBundle", intParamB);

                    mainActivityIntent.PutExtra("notificationId", requestId);
                    mainActivityIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    Android.App.Application.Context.StartActivity(mainActivityIntent);
                }
            }
            else//if its in background
            {
                Intent mainActivityIntent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                //intent is for Android 12 and before
                mainActivityIntent.PutExtra("customParam", intParamA);
                mainActivityIntent.PutExtra("customDataWBundle", intParamB);

                mainActivityIntent.PutExtra("notificationId", requestId);
                mainActivityIntent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                Android.App.Application.Context.StartActivity(mainActivityIntent);
            }

            #endregion
        }
    }
}

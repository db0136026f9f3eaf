/*
 * Shows an incoming session request as a dialog that can appear over the lock screen. OnCreate
 * reads the launching intent's extras, turns the request JSON into a SessionRequestObject, fills
 * the texts and, for phone requests, offers up to three contact numbers as radio buttons. Decline
 * broadcasts the request JSON as received, with action "Decline", to
 * IncomingCallNotificationReceiver; Accept stores the chosen phone and Accepted in the request,
 * serializes it again and broadcasts it with action "Accept". Both broadcasts carry the same
 * notificationId and createdOnTS. An exception while OnCreate builds the screen finishes the
 * activity.
 */
using System;
using System.Collections.ObjectModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using BraroVan.Models;

namespace TelveNex.Droid
{
    /// <summary>
    /// SingleTask with an empty TaskAffinity and ExcludeFromRecents gives the dialog its own task,
    /// kept out of the recents list; it is locked to portrait, and orientation or screen-size
    /// changes go to OnConfigurationChanged without recreating it.
    /// </summary>
    [Activity(Theme = "@style/NoActionBar", Label = "Bratevio", TaskAffinity = "", ExcludeFromRecents = true, LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]

    public class IncomingCallSpecialActivity : Activity
    {
        /// <summary>
        /// Set to this instance in OnCreate, so it points to the most recently created dialog.
        /// </summary>
        public static Activity fa;
        /// <summary>
        /// Holds the notificationId of the last request shown; 0 until OnCreate runs, and also 0
        /// when the intent lacks that extra.
        /// </summary>
        public static long HandledSessionId = 0;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try { 
                // GetLongExtra gives 0 for a missing extra; these ids are passed back unchanged in
                // both the Decline and Accept broadcasts.
                var notificationId= Intent.GetLongExtra("notificationId", 0);
                var createdOnTS = Intent.GetLongExtra("createdOnTS", 0);
                // Missing JSON makes DeserializeObject throw on null, and the catch then finishes
                // the activity before anything is shown.
                var customDataWoBundle= Intent.GetStringExtra("customDataWoBundle");
                // A JSON array of PhoneOb, read only when the request is a phone request.
                var phonelist = Intent.GetStringExtra("phonelist");

                long _notificationId = notificationId;
                IncomingCallSpecialActivity.HandledSessionId = _notificationId;
                fa = this;
                #region my pelneren
                // Every id looked up below must exist in this layout; a missing one gives null,
                // and the first use throws into the catch, closing the dialog.
                SetContentView(Resource.Layout.other_confirmofferdialog);
                SessionRequestObject sessionreqobj = JsonConvert.DeserializeObject<SessionRequestObject>(customDataWoBundle);

                var advpic = FindViewById<ImageView>((Resource.Id.rowFollower_image));
                advpic.SetImageResource(Resource.Drawable.vppic2);
                var title_text = FindViewById<TextView>(Resource.Id.title);
                var subtitle_text = "";
                var tel = "";
                var t1 = FindViewById<TextView>(Resource.Id.t1);
                var t2 = FindViewById<TextView>(Resource.Id.t2);
                var t3 = FindViewById<TextView>(Resource.Id.t3);
                var t4 = FindViewById<TextView>(Resource.Id.t4);
                var ratefrequency = "";
                // PerMinute equals Per_Minute, so aliases such as Minute, ByMinute or PayPerMinute
                // match too; per-question and other charge types leave t3 empty.
                if (sessionreqobj.SessionChargeType == SessionChargeType.PerMinute)
                {
                    ratefrequency = "per minute";
                }
                else if (sessionreqobj.SessionChargeType == SessionChargeType.PerSession)
                {
                    ratefrequency = "per session";
                }
                t1.Text = sessionreqobj.InitiatorScreenName;
                // Example: fees that print as 500 and 6 give "Rs 500($ 6)", with no space before
                // the bracket.
                t2.Text = "Rs " + sessionreqobj.SessionFeesINR.ToString() + "($ " + sessionreqobj.SessionFeesUSD.ToString() +")";
                t3.Text = ratefrequency;
                // The request label goes into the t5 view; Messaging, Call and the other Chat or
                // Phone aliases match as well, and an Email request leaves the label as the layout
                // sets it.
                var t4_str = FindViewById<TextView>(Resource.Id.t5);
                if (sessionreqobj.SessionCommMode == SessionCommMode.Chat)
                {
                    t4_str.Text = "Chat Request";
                }
                else if (sessionreqobj.SessionCommMode == SessionCommMode.Phone)
                {
                    t4_str.Text = "Phone Request";
                }
                var radio_a = FindViewById<RadioButton>(Resource.Id.radio_a);
                var radio_b = FindViewById<RadioButton>(Resource.Id.radio_b);
                var radio_c = FindViewById<RadioButton>(Resource.Id.radio_c);
                ((TextView)radio_a).SetTextColor(Color.Black);
                ((TextView)radio_b).SetTextColor(Color.Black);
                ((TextView)radio_c).SetTextColor(Color.Black);
                // The label and all three buttons start hidden; only a usable phone list below
                // shows them.
                var textview_callmeon = FindViewById<TextView>(Resource.Id.t_ForContactNo);
                ((View)radio_a).Visibility = ViewStates.Gone;
                ((View)radio_b).Visibility = ViewStates.Gone;
                ((View)radio_c).Visibility = ViewStates.Gone;
                ((View)textview_callmeon).Visibility = ViewStates.Gone;
                textview_callmeon.Text = "Call me on:";
                // Starts empty so Accept has a list to index; for non-phone requests it stays
                // empty and Accept never reads it.
                ObservableCollection<PhoneOb> listPhonesObj = new ObservableCollection<PhoneOb>();
                if (sessionreqobj.SessionCommMode == SessionCommMode.Phone)
                {
                    // A missing or empty phone list leaves the label and every button hidden.
                    if (phonelist != null && phonelist != "")
                    {
                        listPhonesObj = new ObservableCollection<PhoneOb>(JsonConvert.DeserializeObject<PhoneOb[]>(phonelist));
                        // At most the first three numbers are offered; any beyond the third are
                        // ignored.
                        if (listPhonesObj.Count > 2)
                        {
                            // All shown numbers must be non-empty or none is shown. Example:
                            // numbers A, B and "" leave everything hidden, so this code checks no
                            // button and Accept keeps the ContactPhone that came in the JSON.
                            if (listPhonesObj[0].PhoneNo != "" && listPhonesObj[1].PhoneNo != "" && listPhonesObj[2].PhoneNo != "")
                            {
                                ((View)textview_callmeon).Visibility = ViewStates.Visible;
                                ((View)radio_a).Visibility = ViewStates.Visible;
                                ((View)radio_b).Visibility = ViewStates.Visible;
                                ((View)radio_c).Visibility = ViewStates.Visible;

                                ((TextView)radio_a).Text = listPhonesObj[0].PhoneNo;
                                ((TextView)radio_b).Text = listPhonesObj[1].PhoneNo;
                                ((TextView)radio_c).Text = listPhonesObj[2].PhoneNo;
                                ((CompoundButton)radio_a).Checked = true;
                            }


                        }
                        else if (listPhonesObj.Count == 2)
                        {
                            // Two numbers fill radio_a and radio_b; radio_c stays hidden.
                            if (listPhonesObj[0].PhoneNo != "" && listPhonesObj[1].PhoneNo != "")
                            {
                                ((View)textview_callmeon).Visibility = ViewStates.Visible;
                                ((View)radio_a).Visibility = ViewStates.Visible;
                                ((View)radio_b).Visibility = ViewStates.Visible;

                                ((TextView)radio_a).Text = listPhonesObj[0].PhoneNo;
                                ((TextView)radio_b).Text = listPhonesObj[1].PhoneNo;
                                ((CompoundButton)radio_a).Checked = true;
                            }
                        }
                        else if (listPhonesObj.Count == 1)
                        {
                            // One number fills radio_a alone and checks it.
                            if (listPhonesObj[0].PhoneNo != "")
                            {
                                ((View)textview_callmeon).Visibility = ViewStates.Visible;
                                ((View)radio_a).Visibility = ViewStates.Visible;

                                ((TextView)radio_a).Text = listPhonesObj[0].PhoneNo;
                                ((CompoundButton)radio_a).Checked = true;
                            }
                        }
                    }
                                     
                }


                // Decline sends back the original JSON untouched; the dialog does not finish
                // itself here.
                var buttondecline = (Button)FindViewById(Resource.Id.btn_close);
                buttondecline.Click += delegate
                {
                    // The intent names the receiver class, so only
                    // IncomingCallNotificationReceiver gets this broadcast.
                    var incomingCallNotificationServ = new Intent(Android.App.Application.Context, typeof(TelveNex.Droid.Processes.IncomingCall.IncomingCallNotificationReceiver));
                    var i_bundle = new Bundle();
                    i_bundle.PutString("customDataWoBundle", customDataWoBundle);
                    i_bundle.PutLong("notificationId", notificationId);
                    i_bundle.PutLong("createdOnTS", createdOnTS);
                    incomingCallNotificationServ.PutExtras(i_bundle);
                    incomingCallNotificationServ.SetAction("Decline");
                    SendBroadcast(incomingCallNotificationServ);
                };
                var buttonaccept = (Button)FindViewById(Resource.Id.btn_accept);
                // Accept reads the buttons when tapped, so it sends whichever number the user left
                // checked.
                buttonaccept.Click += delegate
                {
                    if (sessionreqobj.SessionCommMode == SessionCommMode.Phone)
                    {
                        // Buttons are tested in the order a, b, c, and the first one checked picks
                        // the phone at the same index of listPhonesObj.
                        if (((CompoundButton)radio_a).Checked==true)
                        {
                            sessionreqobj.ContactPhone = listPhonesObj[0];
                        } else if(((CompoundButton)radio_b).Checked == true)
                        {
                            sessionreqobj.ContactPhone = listPhonesObj[1];
                        } else if (((CompoundButton)radio_c).Checked == true)
                        {
                            sessionreqobj.ContactPhone = listPhonesObj[2];
                        }
                    }
                    // Accepted is set for every mode; ContactPhone changes only for phone
                    // requests.
                    sessionreqobj.SessionRequestResponse = SessionRequestResponseStatus.Accepted;
                    // The receiver gets the chosen phone inside the request JSON itself, not as a
                    // separate extra.
                    var strSessionObject = JsonConvert.SerializeObject(sessionreqobj);
                    var i_bundle = new Bundle();
                    i_bundle.PutString("customDataWoBundle", strSessionObject);
                    i_bundle.PutLong("notificationId", notificationId);
                    i_bundle.PutLong("createdOnTS", createdOnTS);
                    var incomingCallNotificationServ = new Intent(Android.App.Application.Context, typeof(TelveNex.Droid.Processes.IncomingCall.IncomingCallNotificationReceiver));
                    incomingCallNotificationServ.PutExtras(i_bundle);
                    incomingCallNotificationServ.SetAction("Accept");
                    SendBroadcast(incomingCallNotificationServ);
                };
                #endregion

            } catch (Exception ex) { string trace = ex.Message == null ? "null" : ex.Message.ToString(); Finish(); }
        }

        /// <summary>
        /// Only calls the base; nothing here depends on resuming.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Passes straight to the base; no state is saved on pause.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Runs once the window exists, which the lock-screen and screen-on settings need.
        /// </summary>
        public override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // API 27 added SetTurnScreenOn and SetShowWhenLocked; older versions use window flags,
            // which also dismiss the keyguard and make the window fullscreen.
            if ((int)Build.VERSION.SdkInt >= 27)
            {
                // New flags
                SetTurnScreenOn(true);
                SetShowWhenLocked(true);
            }
            else
            {
                // Old flags
                Window.AddFlags(WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.DismissKeyguard | WindowManagerFlags.TurnScreenOn | WindowManagerFlags.Fullscreen);
            }
        }
        /// <summary>
        /// Called instead of recreation for the configuration changes declared in the attribute;
        /// the screen keeps its state because only the base runs.
        /// </summary>
        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
        }

        /// <summary>
        /// Fixes the requested orientation to the one given; Square or Undefined leave it as it is.
        /// </summary>
        void LockRotation(Android.Content.Res.Orientation orientation)
        {
            switch (orientation)
            {
                case Android.Content.Res.Orientation.Landscape:
                    {
                        RequestedOrientation = ScreenOrientation.Landscape;
                    }
                    break;
                case Android.Content.Res.Orientation.Portrait:
                    {
                        RequestedOrientation = ScreenOrientation.Portrait;
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts MainActivity through this activity, using the application context for the intent.
        /// </summary>
        async void SimulateStartup()
        {
            StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
        }
    }
}

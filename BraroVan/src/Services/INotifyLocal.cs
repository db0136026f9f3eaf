/*
 * Declares notification display: immediate or timed notifications keyed by an int id that Cancel
 * takes, full-screen variants, and handlers for received data and the Firebase token.
 */
using System;

namespace BraroVan.Services
{
    public interface INotifyLocal
    {
        void MyLocalNotification(string title, string text, DateTime time);

        /// <summary>
        /// id defaults to 0, so Show(title, body) uses id 0, which is the id Cancel(0) targets.
        /// </summary>
        void Show(string title, string body, int id = 0);

        void Show(string title, string body, int id, DateTime notifyTime);

        void Cancel(int id);


        #region NEW PUSH NOTIFICATION SERVICES
        void CreateNotification(string title, string desc, string customParam);

        void CreateNotificationFullScreen(string title, string desc, string customParam);

        void CreateNotificationFullScreenNew(long when, string data, int id, string tag);


        void HandleDataReceived(string data);


        void SetFirebaseTokenToAppObject();

        #endregion

    }
}

/*
 * Holds a user's ids, screen name and type alongside several enum fields that together describe
 * their online state.
 */
using System;

namespace BraroVan.Models
{
    public class obUserOnlineStatus : BaseModel
    {
        public obUserOnlineStatus()
        {
            // Five enum fields start at None; FCMSentToAppCheckOk is not set, so it keeps the
            // enum's zero value, and OnlineByMsngrOn starts at DateTime.MinValue.
            this.OnlineByMsngr = OnlineByMsngr.None;
            this.OnlineStatusByEvent = OnlineStatusByEvent.None;
            this.UserOnlineStatusUpdateType = UserOnlineStatusUpdateType.None;
            this.ConnectedViaSignal = ConnectedViaSignal.None;
            this.FCMUpdatedByApp = FCMUpdatedByApp.None;
            UserType = 0;
        }
        /// <summary>
        /// UserId and MsngrId are long here but string in OnlineStatusObject, so moving values
        /// between the two needs conversion.
        /// </summary>
        public long UserId { get; set; }
        public long MsngrId { get; set; }
        public string ScreenName { get; set; }
        public byte UserType { get; set; }
        public OnlineByMsngr OnlineByMsngr { get; set; }
        public DateTime OnlineByMsngrOn { get; set; }
        public ConnectedViaSignal ConnectedViaSignal { get; set; }
        public FCMSentToAppCheckOk FCMSentToAppCheckOk { get; set; }
        public FCMUpdatedByApp FCMUpdatedByApp { get; set; }
        public OnlineStatusByEvent OnlineStatusByEvent { get; set; }
        public UserOnlineStatusUpdateType UserOnlineStatusUpdateType { get; set; }
    }
}

/*
 * Chat payload models for Newtonsoft.Json. Each property maps to a short JSON key through
 * JsonProperty, so the wire names differ from the C# names. ChatMsg carries one message and its
 * delivery flags. It also raises PropertyChanged when either delivery flag is assigned, so a bound
 * view can update its delivered marks. ChatRequest carries the terms of a requested session, with
 * fees and durations held as strings.
 */
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class ChatMsg : BaseModel, System.ComponentModel.INotifyPropertyChanged
    {
        [JsonProperty("msgid")]
        public string MessageId { get; set; }

        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("sessid")]
        public string SessionId { get; set; }

        [JsonProperty("obyd")]
        public string ObjectById { get; set; }

        [JsonProperty("opis")]
        public string OtherPersonImgURLSmall { get; set; }

        [JsonProperty("fuid")]
        public string FromUserId { get; set; }

        [JsonProperty("fsnm")]
        public string FromScreenName { get; set; }

        [JsonProperty("tuid")]
        public string ToUserId { get; set; }

        [JsonProperty("un")]
        public string UniqueNumberOnClient { get; set; }

        /// <summary>
        /// Backing field for ReceivedByServer, so the setter can raise a change notification.
        /// </summary>
        private bool receivedByServer;
        [JsonProperty("rbs")]
        public bool ReceivedByServer
        {
            get { return receivedByServer; }
            // Raises PropertyChanged on every assignment, even when the value does not change.
            // Setting it to true twice notifies listeners twice.
            set
            {
                receivedByServer = value;
                this.OnPropertyChanged("ReceivedByServer");
            }
        }
        private bool receivedByOtherUser;
        [JsonProperty("ro")]
        public bool ReceivedByOtherUser
        {
            get { return receivedByOtherUser; }
            // Notifies on every assignment, the same way ReceivedByServer does.
            set
            {
                receivedByOtherUser = value;
                this.OnPropertyChanged("ReceivedByOtherUser");
            }
        }

        [JsonProperty("cmat")]
        public ChatMessageActionType ChatMessageActionType { get; set; }

        [JsonProperty("cms")]
        public ChatMessageStatus ChatMessageStatus { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. Otherwise it passes this object and the given
        /// name to the handlers, so callers must pass the exact property name that a binding
        /// listens for.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;

            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Session request model. It keeps fees, currency and duration as strings, so any parsing
    /// happens wherever these values are used.
    /// </summary>
    public class ChatRequest : BaseModel
    {
        [JsonProperty("msg")]
        public string Message { get; set; }

        [JsonProperty("uid")]
        public string FromUserId { get; set; }

        [JsonProperty("snm")]
        public string FromScreenName { get; set; }

        [JsonProperty("cuid")]
        public string ToUserId { get; set; }

        [JsonProperty("sessid")]
        public string SessionId { get; set; }

        [JsonProperty("comm_mode")]
        public string SessionCommMode { get; set; }

        [JsonProperty("charge_type")]
        public string SessionChargeType { get; set; }

        [JsonProperty("charge_type_display")]
        public string SessionChargeTypeDisplay { get; set; }

        /// <summary>
        /// Fees are kept as separate INR and USD strings, and ContactPrimaryCurrency is kept next
        /// to them.
        /// </summary>
        [JsonProperty("sess_fees_inr")]
        public string SessionFeesINR { get; set; }

        [JsonProperty("sess_fees_usd")]
        public string SessionFeesUSD { get; set; }

        [JsonProperty("contact_curr")]
        public string ContactPrimaryCurrency { get; set; }

        [JsonProperty("pre_duration")]
        public string PredefinedDuration { get; set; }
    }
}

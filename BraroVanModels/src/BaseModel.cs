using System;

namespace BraroVan.Models
{
    /// <summary>
    /// These are the common fields of most server objects. Only ReturnStatus ("rs") and MessengerId
    /// ("msng") carry short keys. Id, dates, Version, messages, SiteId and MessengerType go out
    /// under their full property names.
    /// </summary>
    public class BaseModel
    {
        public BaseModel()
        {
            // MessengerType is the only base member given a non-default starting value.
            MessengerType = MessengerType.None;
        }
        public string Id { get; set; }
        public DateTime? CreatedOn { get; set; }
        
        public DateTime? UpdatedOn { get; set; }
        
        public bool Deleted { get; set; }
        public byte[] Version { get; set; }
        public String ExMsg { get; set; }
        public String ErrMsg { get; set; }
        public String SiteId { get; set; }
        /// <summary>
        /// ReturnStatus
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "rs")]
        public ReturnStatus ReturnStatus { get; set; }
        /// <summary>
        /// Messenger Id for messenger to work. alleVia User Id while Initial Registration. Helps to regain new messenger id in case of user changed mobile
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "msng")]
        public string MessengerId { get; set; }

        /// <summary>
        /// check the Messenger type for sending push notifications.
        /// </summary>
        public MessengerType MessengerType { get; set; }
    }
}

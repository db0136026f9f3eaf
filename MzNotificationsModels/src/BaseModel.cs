/*
 * Base class for most notification models, holding id, audit times, deleted flag, version bytes,
 * error texts, site and return status, plus a send-rate holder that obAddNotification uses.
 */
using System;
using Newtonsoft.Json;

namespace MzNotificationsModels
{
    public class obSendSpeedInfo
    {
        public obSendSpeedInfo()
        {
            this.SendSpeedPerHour = 0;
        }

        public int SendSpeedPerHour { get; set; }
        public DateTime? StartSendingfrom { get; set; }

    }

    public class BaseModel
    {
        public Int64 Id { get; set; }

        public DateTime? CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public DateTime? CurrentDate { get; set; }


        public bool Deleted { get; set; }
        public Byte[] Version { get; set; }
        public string ExMsg { get; set; }
        public string ErrMsg { get; set; }


        public Site Site { get; set; }

        /// <summary>
        /// Newtonsoft.Json reads and writes this property under the key "rs", whatever the property
        /// is called.
        /// </summary>
        [JsonProperty("rs")]
        public ReturnStatus ReturnStatus { get; set; }

    }




  
}

using System;
using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// Local database row: this device's messenger as the server registered it (MsngrId and
    /// Guid, sent as "MsngrId-Guid") with the device and app details it was registered with.
    /// IsUpdatedinWDB is true once the web database holds these details.
    /// </summary>
    public class Messenger
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public long MsngrId { get; set; }

        public string Guid { get; set; }

        public DateTime? CreatedOn { get; set; }

        public string DeviceId { get; set; }

        public byte MessengerType { get; set; }

        public string AppVersion { get; set; }

        public string AppBuild { get; set; }

        public string OSVersion { get; set; }

        public string OSVersionNo { get; set; }

        public bool IsUpdatedinWDB { get; set; }
    }
}

using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// Local database row: a push token of this device. TokenProvider is a Models.TokenProvider
    /// as a byte; the *TSDay fields are day numbers (days since DateTime.MinValue), 0 meaning
    /// not set. IsUpdatedInDB belongs to the older AddFirebaseToken path, IsUpdatedInWDB to
    /// AddCMTokenProcess.
    /// </summary>
    public class Firebase
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public long MsngrId { get; set; }

        public string Token { get; set; }

        public long TokenCreationTime { get; set; }

        public bool IsUpdatedInDB { get; set; }

        public string DeviceId { get; set; }

        public byte TokenProvider { get; set; }

        public long TokenCreationTSDay { get; set; }

        public bool IsUpdatedInWDB { get; set; }

        public long UpdatedInWDBOnTSDay { get; set; }
    }
}

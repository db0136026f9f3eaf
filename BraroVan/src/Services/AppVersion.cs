using System;
using SQLite;

namespace BraroVan.Services
{
    /// <summary>
    /// Local database row: the server's version answer (Models.AppVersionObjectXAM) for the
    /// installed build. C* is the current (installed) version, L* the latest: V version, VC
    /// version code, CON created on, APBT published type (as text), NSF not supported from.
    /// </summary>
    public class AppVersion
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string CV { get; set; }

        public string CVC { get; set; }

        public DateTime? CCON { get; set; }

        public string CAPBT { get; set; }

        public DateTime? CNSF { get; set; }

        public string LV { get; set; }

        public string LVC { get; set; }

        public DateTime? LCON { get; set; }

        public string LAPBT { get; set; }
    }
}

using System;
using System.Linq;

namespace BraroVan.Models
{
    /// <summary>
    /// This is the server-side pairing of the installed build with the newest one. Its shared keys
    /// match AppVersionObjectXAM. On top of those it adds assembly versions (cav, lav), file
    /// versions (cfv and lfc, keyed exactly as written) and the latest app url (laurl). It also
    /// inherits BaseModel's rs and msng keys. Version numbers are strings, so any comparison has to
    /// parse them; compared as text, "10" sorts before "9". The dates are nullable, so an
    /// unsupported-from date that was never sent reads as null, not DateTime.MinValue.
    /// </summary>
    public class obAppVersion : BaseModel
    {
        /// <summary>
        /// current assembly version of the app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cav")]
        public string CurrentAssemblyVersion { get; set; }

        /// <summary>
        /// current file version of the app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cfv")]
        public string CurrentFileVersion { get; set; }

        /// <summary>
        /// current version of the app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cv")]
        public string CurrentVersion { get; set; }

        /// <summary>
        /// current version code of the app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cvc")]
        public string CurrentVersionCode { get; set; }

        /// <summary>
        /// Type of the current app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "capt")]
        public AppType CurrentAppType { get; set; }
        /// <summary>
        /// Name of the current app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "capn")]
        public AppName CurrentAppName { get; set; }

        /// <summary>
        /// Current app module type
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "capmt")]
        public AppModuleType CurrentAppModuleType { get; set; }

        /// <summary>
        /// current created on dates
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ccon")]
        public Nullable<DateTime> CurrentCreatedOn { get; set; }

        /// <summary>
        /// Current app published type
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "capbt")]
        public AppPublishedType CurrentAppPublishedType { get; set; }

        /// <summary>
        /// Current not supported from dates
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cnsf")]
        public Nullable<DateTime> CurrentNotSupportedFrom { get; set; }

        /// <summary>
        /// Latest assembly version
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lav")]
        public string LatestAssemblyVersion { get; set; }

        /// <summary>
        /// Latest file version 
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lfc")]
        public string LatestFileVersion { get; set; }

        /// <summary>
        /// Latest version
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lv")]
        public string LatestVersion { get; set; }

        /// <summary>
        /// Latest version code of the app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lvc")]
        public string LatestVersionCode { get; set; }

        /// <summary>
        /// Type of the latest app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lapt")]
        public AppType LatestAppType { get; set; }
        /// <summary>
        /// nmae of the latest app
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lapn")]
        public AppName LatestAppName { get; set; }

        /// <summary>
        /// Latest app module type
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lapmt")]
        public AppModuleType LatestAppModuleType { get; set; }

        /// <summary>
        /// latest created on dates
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lcon")]
        public Nullable<DateTime> LatestCreatedOn { get; set; }

        /// <summary>
        /// latest app published type
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lapbt")]
        public AppPublishedType LatestAppPublishedType { get; set; }

        /// <summary>
        /// latest app url
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "laurl")]
        public string LatestAppUrl { get; set; }

        /// <summary>
        /// latest not supported from dates
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "lnsf")]
        public Nullable<DateTime> LatestNotSupportedFrom { get; set; }

        /// <summary>
        /// The base constructor sets MessengerType to None. All other members keep their defaults:
        /// strings and dates null, enums at zero.
        /// </summary>
        public obAppVersion() : base() { }


    }
}

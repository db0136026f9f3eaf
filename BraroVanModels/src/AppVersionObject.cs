using System;
using System.Linq;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// This class does not derive from BaseModel. It has no Id, status or messenger fields and sets
    /// no defaults: every string, including the plsa array, starts null, and each enum starts at
    /// its zero value. The JSON keys equal the property names, so renaming a property without its
    /// attribute keeps the wire format.
    /// </summary>
    public class AppVersionObject
    {        
        /// <summary>
        /// current version of the app
        /// </summary>
        [JsonProperty(PropertyName = "ci")]
        public string ci { get; set; }

        /// <summary>
        /// current version of the app
        /// </summary>
        [JsonProperty(PropertyName = "cv")]
        public string cv { get; set; }

        /// <summary>
        /// VersionTrackingUrl
        /// </summary>
        [JsonProperty(PropertyName = "vtu")]
        public string vtu { get; set; }

        /// <summary>
        /// Type of the current app
        /// </summary>
        [JsonProperty(PropertyName = "apt")]
        public AppType apt { get; set; }

        /// <summary>
        /// Name of the current app
        /// </summary>
        [JsonProperty(PropertyName = "apn")]
        public AppName apn { get; set; }

        /// <summary>
        /// Current app module type
        /// </summary>
        [JsonProperty(PropertyName = "apmt")]
        public AppModuleType apmt { get; set; }

        /// <summary>
        /// Publishing url
        /// </summary>
        [JsonProperty(PropertyName = "pburi")]
        public string pburi { get; set; }

        /// <summary>
        /// private link
        /// </summary>
        [JsonProperty(PropertyName = "pl")]
        public string pl { get; set; }

        /// <summary>
        /// private link short
        /// </summary>
        [JsonProperty(PropertyName = "pls")]
        public string pls { get; set; }

        /// <summary>
        /// Private link short additional
        /// </summary>
        [JsonProperty(PropertyName = "plsa")]
        public string[] plsa { get; set; }

    }

    /// <summary>
    /// This class pairs the installed build with the newest one under the same keys obAppVersion
    /// uses: cv, cvc, capt, capn, capmt, ccon, capbt, cnsf, lv, lvc, lapt, lapn, lapmt, lcon,
    /// lapbt, lnsf. Because the keys match, one payload fills either class. A key changed in only
    /// one class stops that field from reaching the other, because Json.NET skips unknown keys by
    /// default. This class has no assembly or file versions, no latest app url and no BaseModel
    /// fields. Versions and version codes are strings. The created-on and not-supported-from dates
    /// are nullable, so null means "not sent" rather than a date.
    /// </summary>
    public class AppVersionObjectXAM
    {
        /// <summary>
        /// current version of the app
        /// </summary>
        [JsonProperty(PropertyName = "cv")]
        public string CurrentVersion { get; set; }

        /// <summary>
        /// current version code of the app
        /// </summary>
        [JsonProperty(PropertyName = "cvc")]
        public string CurrentVersionCode { get; set; }

        /// <summary>
        /// Type of the current app
        /// </summary>
        [JsonProperty(PropertyName = "capt")]
        public AppType CurrentAppType  { get; set; }
        /// <summary>
        /// Name of the current app
        /// </summary>
        [JsonProperty(PropertyName = "capn")]
        public AppName CurrentAppName { get; set; }

        /// <summary>
        /// Current app module type
        /// </summary>
        [JsonProperty(PropertyName = "capmt")]
        public AppModuleType CurrentAppModuleType { get; set; }

        /// <summary>
        /// current created on dates
        /// </summary>
        [JsonProperty(PropertyName = "ccon")]
        public Nullable<DateTime> CurrentCreatedOn { get; set; }

        /// <summary>
        /// Current app published type
        /// </summary>
        [JsonProperty(PropertyName = "capbt")]
        public AppPublishedType CurrentAppPublishedType { get; set; }

        /// <summary>
        /// Current not supported from dates
        /// </summary>
        [JsonProperty(PropertyName = "cnsf")]
        public Nullable<DateTime> CurrentNotSupportedFrom { get; set; }

        /// <summary>
        /// Latest version
        /// </summary>
        [JsonProperty(PropertyName = "lv")]
        public string LatestVersion { get; set; }

        /// <summary>
        /// Latest version code of the app
        /// </summary>
        [JsonProperty(PropertyName = "lvc")]
        public string LatestVersionCode { get; set; }

        /// <summary>
        /// Type of the latest app
        /// </summary>
        [JsonProperty(PropertyName = "lapt")]
        public AppType LatestAppType { get; set; }
        /// <summary>
        /// nmae of the latest app
        /// </summary>
        [JsonProperty(PropertyName = "lapn")]
        public AppName LatestAppName { get; set; }

        /// <summary>
        /// Latest app module type
        /// </summary>
        [JsonProperty(PropertyName = "lapmt")]
        public AppModuleType LatestAppModuleType { get; set; }

        /// <summary>
        /// latest created on dates
        /// </summary>
        [JsonProperty(PropertyName = "lcon")]
        public Nullable<DateTime> LatestCreatedOn { get; set; }

        /// <summary>
        /// latest app published type
        /// </summary>
        [JsonProperty(PropertyName = "lapbt")]
        public AppPublishedType LatestAppPublishedType { get; set; }

        /// <summary>
        /// latest not supported from dates
        /// </summary>
        [JsonProperty(PropertyName = "lnsf")]
        public Nullable<DateTime> LatestNotSupportedFrom { get; set; }
    }
}

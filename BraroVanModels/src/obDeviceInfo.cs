/*
 * Describes a user's device, operating system and app build for JSON exchange, using one- or
 * two-letter keys. Platform, Idiom and IsDevice are plain bytes rather than enums, so their codes
 * travel as numbers.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class obDeviceInfo : BaseModel
	{
		public obDeviceInfo ()
		{
		}

		[JsonProperty("uid")]
		public string UserId { get; set; }

		[JsonProperty("guid")]
		public string Guid { get; set; }

		[JsonProperty("ai")]
		public string AppId { get; set; }

		[JsonProperty("di")]
		public string DeviceId { get; set; }

		[JsonProperty("mf")]
		public string Manufacturer { get; set; }

		[JsonProperty("dn")]
		public string DeviceName { get; set; }

		[JsonProperty("m")]
		public string Model { get; set; }

		[JsonProperty("p")]
		public byte Platform { get; set; }

		[JsonProperty("v")]
		public string Version { get; set; }

		[JsonProperty("vn")]
		public string VersionNumber { get; set; }

		[JsonProperty("av")]
		public string AppVersion { get; set; }

		[JsonProperty("ab")]
		public string AppBuild { get; set; }

		/// <summary>
		/// The key "id" belongs to Idiom, not to an identifier; DeviceId uses "di".
		/// </summary>
		[JsonProperty("id")]
		public byte Idiom { get; set; }

		[JsonProperty("isd")]
		public byte IsDevice { get; set; }

		[JsonProperty("mt")]
		public MessengerType? MessengerType { get; set; }
	}
}

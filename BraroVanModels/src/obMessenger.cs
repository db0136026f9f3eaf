/*
 * Holds a UserId, a CompName and a Guid as plain strings, serialized under their property names.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class obMessenger : BaseModel
	{
		public obMessenger ()
		{
		}

		public string UserId { get; set; }

		public string CompName { get; set; }

		public string Guid { get; set; }
	}
}

/*
 * Carries a mailbox summary for a user under short JSON keys; the unread thread count arrives as a
 * string and CurrentDate may be null.
 */
using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class MBInfoOth : BaseModel
	{
		public MBInfoOth ()
		{
		}


		[JsonProperty("uid")]
		public string UserId { get; set; }

		[JsonProperty("cumbd")]
		public string CountUnreadMailBoxThreads { get; set; }

		[JsonProperty("mbid")]
		public string MailBoxId { get; set; }

		[JsonProperty("iprr")]
		public bool IsPRReplied { get; set; }

		[JsonProperty("cdt")]
		public DateTime? CurrentDate { get; set; }
	}
}

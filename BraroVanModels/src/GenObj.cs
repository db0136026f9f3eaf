/*
 * Carries a string payload with two row counters: RowsDone as an int and RowsToBeDone as a byte,
 * which holds only 0 through 255.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class GenObj : BaseModel
	{

		public GenObj ()
		{
		}

		
		public string Data { get; set; }

		public int RowsDone { get; set; }

		public byte RowsToBeDone { get; set; }
	}
}

/*
 * Wraps a single string in data, serialized under that lowercase name.
 */
namespace BraroVan.Models
{
    public class obString : BaseModel
    {
        public obString()
        {

        }



        public string data
        {
            get;
            set;
        }
    }
}

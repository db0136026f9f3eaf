/*
 * Plain holder of SMTP-related settings, with no logic of its own.
 */
namespace BraroVan.Models
{
    public class obSMTP : BaseModel
    {
        public string Host { get; set; }
        public string Key { get; set; }
        public bool IsHmail { get; set; }
        public string LastName { get; set; }
        public string AwsConfigSet { get; set; }
    }
}
